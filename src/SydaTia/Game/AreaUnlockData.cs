/*
 * Tracks which harbors are unlocked, the current world index and an unlock ratio, and marks the
 * data dirty after each change. SetDefaultValue and OnNewWorldUnlocked reset the ratio and merge
 * the current world's initial harbors from TDHarborTable. OnHarborUnlocked adds one harbor and
 * raises the ratio.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Ixberex;

namespace SydaTia.Game
{
	[Serializable]
	public class AreaUnlockData : DataDirtyHandler 
	{
		public int m_UnlockAddRatio = 0; 
		public int m_NewGameIndex = 1;
		public List<EInt> m_UnlockedHarborList = new List<EInt>();

		private int m_MaxWorldIndex = 3;
		public int m_InitUnlockAddRatio = 100;

		public int MaxWorldIndex
		{
			get { return m_MaxWorldIndex; }
		}

		public void SetDefaultValue()
		{
			m_NewGameIndex = 1;
			m_UnlockAddRatio = m_InitUnlockAddRatio;
			m_UnlockedHarborList.Clear();

			RefreshUnlockedHarbor();
		}

		public bool IsHarborInGuideUnlocked()
		{
			foreach (var item in m_UnlockedHarborList)
			{
				if (item.GetValue() == 1003)
				{
					return true;
				}
			}

			return false;
		}

		public void OnHarborUnlocked(int harborId)
		{
			if (!m_UnlockedHarborList.Contains(harborId))
			{
				m_UnlockedHarborList.Add(harborId);
			}

			// Each call adds 10, even when the harbor was already in the list.
			m_UnlockAddRatio += 10;

			SetDataDirty();
		}

		void RefreshUnlockedHarbor()
		{
			//当所有世界解锁后，不再增加
			if (m_NewGameIndex > m_MaxWorldIndex)
			{
				return;
			}
			// Runs once, for the current world index only. Harbors from earlier worlds stay in the
			// list because nothing here clears it.
			for (int i = m_NewGameIndex; i < m_NewGameIndex + 1; i++)
			{
				List<int> harborIdList = TDHarborTable.GetInitUnlockedHarborIdList(i);
				foreach (var item in harborIdList)
				{
					if (!m_UnlockedHarborList.Contains(item))
					{
						m_UnlockedHarborList.Add(item);
					}
				}
			}
			SetDataDirty();
        }

		public int GetUnlockTotalSum()
		{
			return m_UnlockedHarborList.Count;
		}

		public void OnNewWorldUnlocked()
		{
			++m_NewGameIndex;
			// Clamps to m_MaxWorldIndex: with a max of 3, a further call leaves the index at 3 and
			// merges world 3's harbors again.
			if (m_NewGameIndex > m_MaxWorldIndex)
			{
				m_NewGameIndex = m_MaxWorldIndex;
			}

			m_UnlockAddRatio = m_InitUnlockAddRatio;
			RefreshUnlockedHarbor();
			SetDataDirty();
		}
	}
}
