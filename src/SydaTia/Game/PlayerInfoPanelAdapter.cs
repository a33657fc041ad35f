/*
 * Hosts the player info panel with three toggle-driven tabs for player stats, ships and settings,
 * plus a head icon component that shows the image for the current new-game index. OnUIInit caches
 * the ship data and new-game index and wires the close button and toggles. It then initialises all
 * three tabs and turns on the first toggle. Each toggle handler plays the tab-switch sound and
 * opens its tab when turned on, and closes the tab when turned off. PlayerInfoTab calls back into
 * ShowTitle to set the title.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Ixberex;

namespace SydaTia.Game
{
	/// <summary>
	/// Player head icon.
	/// </summary>
	public class PlayerHeadIcon : MonoBehaviour
	{
		public List<Image> m_HeadIconList = new List<Image>();

		/// <summary>
		/// 显示与当前周目对应的头像
		/// </summary>
		public void ShowHeadIcon(int newGameIndex)
		{
			// The index is 1-based: newGameIndex 2 activates the image at i = 1 and hides the
			// rest, while 0 or a value past the list hides every image.
			for (int i = 0; i < m_HeadIconList.Count; i++)
			{
				if (i + 1 == newGameIndex)
				{
					m_HeadIconList[i].gameObject.SetActive(true);
				}
				else
				{
					m_HeadIconList[i].gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Player info panel.
	/// </summary>
	public class PlayerInfoPanel : AbstractPanel
	{
		[SerializeField]
		private Button m_CloseButton;
		[SerializeField]
		private Text m_Title;
		[SerializeField]
		private Toggle[] m_Toggles;
		[SerializeField]
		private PlayerInfoTab m_PlayerInfoTab;
		[SerializeField]
		private ShipInfoTab m_ShipInfoTab;
		[SerializeField]
		private SetTab m_SetTab;

		private ShipBoughtData m_ShipBoughtData;
		public ShipBoughtData ShipBoughtData { get { return m_ShipBoughtData; } }

		/// <summary>
		/// Starts at 1 and is refreshed from the area-unlock data at init and on every open.
		/// </summary>
		private int m_NewGameIndex = 1;
		public int NewGameIndex { get { return m_NewGameIndex; } }

		protected override void OnUIInit()
		{
			base.OnUIInit();

			InitData();

			InitWidgets();

			m_PlayerInfoTab.Init();

			m_ShipInfoTab.Init();

			m_SetTab.Init();

			// Set after the tabs are initialised, so the stats handler reaches a ready tab.
			m_Toggles[0].isOn = true;
		}

        private void OnPlayerInfoToggleClick(bool isOn)
        {
            if(isOn)
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_TABSWITCH, string.Empty));
                m_PlayerInfoTab.OnTabOpen();
            }
            else
            {
                m_PlayerInfoTab.OnTabClose();
            }
        }

        private void OnShipInfoToggleClick(bool isOn)
        {
            if(isOn)
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_TABSWITCH, string.Empty));
                m_ShipInfoTab.OnTabOpen();
            }
            else
            {
                m_ShipInfoTab.OnTabClose();
            }
        }

		private void OnSetTabClick(bool isOn)
		{
			if (isOn)
			{
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_TABSWITCH, string.Empty));
                m_SetTab.OnTabOpen();
			}
			else
			{
                m_SetTab.OnTabClose();
			}
		}

		protected override void OnOpen()
		{
			base.OnOpen();
			// Only the new-game index is re-read on open; the ship data reference stays the one
			// cached at init.
			ResetData();
		}

		private void InitData()
		{
			m_ShipBoughtData = GameDataMgr.S.GetShipBoughtData();
			m_NewGameIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
		}

		private void InitWidgets()
		{
			m_CloseButton.onClick.AddListener(() =>
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK, string.Empty));
				CloseSelfPanel();
			});

			// Toggles are bound by array position (0 stats, 1 ships, 2 settings), so the inspector
			// order has to match.
			m_Toggles[0].onValueChanged.AddListener(OnPlayerInfoToggleClick);
			m_Toggles[1].onValueChanged.AddListener(OnShipInfoToggleClick);
			m_Toggles[2].onValueChanged.AddListener(OnSetTabClick);

			ShowTitle(0);
		}

		private void ResetData()
		{
			m_NewGameIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
		}

		/// <summary>
		/// Index 0 is matched as a literal and the others against InfoType.SHIP and InfoType.SET;
		/// any other index leaves the title unchanged.
		/// </summary>
		public void ShowTitle(int index)
		{
			switch (index)
			{
				case 0:
					m_Title.GetComponent<AutoTranslation>().SetKey("PlayerInfoPanel_Title");
					break;
				case (int)InfoType.SHIP:
					m_Title.GetComponent<AutoTranslation>().SetKey("ShipHandbookPanel_Title");
					break;
				case (int)InfoType.SET:
					m_Title.GetComponent<AutoTranslation>().SetKey("SettingPanel_Title");
					break;
			}

		}
	}
}
