/*
 * Singleton that owns the scene's Harbor list and drives unlocking. Init registers for
 * OnHarborUnlocked, locks every harbor, then unlocks and shows without animation those whose ids
 * are saved as unlocked. It then hides the unlock tip and schedules a check. Each check, one frame
 * later, shows the tip on the first locked harbor in list order. If none is locked, it sends
 * OnAllHarborInThisWorldUnlocked with the current world index. An OnHarborUnlocked event plays
 * that harbor's reveal animation and schedules another check.
 */
using Ixberex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class HarborMgr : TMonoSingleton<HarborMgr>
    {
        #region Public Variables

        /// <summary>
        /// List order is the unlock order: the next harbor offered is always the first locked one.
        /// </summary>
        public List<Harbor> m_HarborList = new List<Harbor>();
        #endregion

        #region Private Variables
        AreaUnlockData m_AreaUnlockData;

        #endregion

        #region Public Functions
        public void Init()
        {
            RegisterEvent();

            m_AreaUnlockData = GameDataMgr.S.GetAreaUnlockedData();
            InitHarbors();

            TMonoSingleton<HarborUnlockTip>.S.Hide();
            StartCoroutine(CheckNewHarborToUnlock());
        }
        
        public void Clear()
        {
            m_HarborList.Clear();
        }

        public void ShipReachHarbor(ShipController ship)
        {
        }

        public Harbor GetHarborByIndex(int index)
        {
            // Valid indexes run from 0 to Count - 1; outside that range it logs and returns null
            // rather than throwing.
            if (index < 0 || index > m_HarborList.Count - 1)
            {
                Log.e("Harbor index is out of range");
                return null;
            }

            return m_HarborList[index];
        }

        public List<Harbor> GetUnlockedHarborList()
        {
            // Builds a new list on each call, in m_HarborList order, so callers may change it
            // freely.
            List<Harbor> harborList = new List<Harbor>();
            foreach (var harbor in m_HarborList)
            {
                if (harbor.IsUnlocked == true)
                {
                    harborList.Add(harbor);
                }
            }

            return harborList;
        }
        #endregion

        #region Private Functions
        private void InitHarbors()
        {
            // 先设定所有岛屿为未解锁，再把已解锁的岛屿解锁
            foreach (var harbor in m_HarborList)
            {
                // Locking first means harbors whose ids are not saved end up locked, whatever
                // state they had before.
                harbor.SetLocked();
            }

            foreach (int harborId in m_AreaUnlockData.m_UnlockedHarborList)
            {
                foreach (var harbor in m_HarborList)
                {
                    // Every harbor with a matching id is unlocked, and a saved id with no match is
                    // skipped.
                    if (harbor.m_HarborId == harborId)
                    {
                        // 展示已经解锁后的地形
                        harbor.ShowHarbor();
                        harbor.SetUnlocked();
                    }
                }
            }
        }
        #endregion

        #region Event
        private void RegisterEvent()
        {
            TSingleton<EventSystem>.S.Register((int)EventID.OnHarborUnlocked, HandleEvent);
        }

        private void UnregisterEvent()
        {
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnHarborUnlocked, HandleEvent);
        }

        private void OnDestroy()
        {
            // Removes the handler registered in Init, so the event system stops calling this
            // manager once it is destroyed.
            UnregisterEvent();
        }

        private void HandleEvent(int eventId, params object[] param)
        {
            if (eventId == (int)EventID.OnHarborUnlocked)
            {
                // The event must carry exactly one argument, the harbor id as a boxed int, which
                // the cast below unboxes.
                if (param == null || param.Length != 1)
                {
                    Log.e("Handle msg OnHarborUnlocked, but param pattern wrong!");
                    return;
                }

                int harborId = (int)param[0];
                Harbor harbor = GetHarbor(harborId);
                HideFakeMapAndShowRealMap(harbor);
                StartCoroutine(CheckNewHarborToUnlock());
            }
        }
        #endregion

        #region Private Methods
        private void HideFakeMapAndShowRealMap(Harbor harbor)
        {
            harbor.ShowHarbor(true);
        }

        IEnumerator CheckNewHarborToUnlock()
        {
            // Waiting one frame means unlock states are read on the next frame, not in the middle
            // of Init or event handling.
            yield return null;

            var goldCount = GameDataMgr.S.GetPlayerInfoData().GetGoldCount();

            var toUnlockHarbor = GetNextToUnlockHarbor();

            if (toUnlockHarbor != null)
            {
                TMonoSingleton<HarborUnlockTip>.S.Show(toUnlockHarbor.GetUnlockTipPos(), toUnlockHarbor);
            }

            // An empty list counts as all unlocked, and the event is sent again on every check
            // while all harbors are unlocked.
            var isAllHarborUnlocked = IsAllHarborUnlocked();
            if (isAllHarborUnlocked)
            {
                int worldId = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
                TSingleton<EventSystem>.S.Send(EventID.OnAllHarborInThisWorldUnlocked, worldId);
            }
        }

        Harbor GetHarbor(int harborId)
        {
            for (int i = 0; i < m_HarborList.Count; i++)
            {
                if (m_HarborList[i].m_HarborId == harborId)
                {
                    return m_HarborList[i];
                }
            }
            return null;
        }

        Harbor GetNextToUnlockHarbor()
        {
            for (int i = 0; i < m_HarborList.Count; i++)
            {
                if (!m_HarborList[i].IsUnlocked)
                {
                    return m_HarborList[i];
                }
            }

            return null;
        }

        public bool IsAllHarborUnlocked()
        {
            foreach (var harbor in m_HarborList)
            {
                if (!harbor.IsUnlocked)
                {
                    return false;
                }
            }
            return true;
        }

        public int GetAllHarborCount()
        {
            return m_HarborList.Count;
        }

        public int GetHarborUnlockedCount()
        {
            int count = 0;
            foreach (var harbor in m_HarborList)
            {
                if (harbor.IsUnlocked)
                {
                    count++;
                }
            }
            return count;
        }

        // 不包括默认初始港口数量
        public int GetHarborUnlockedCountWithoutInitHarbor()
        {
            int count = 0;
            foreach (var harbor in m_HarborList)
            {
                if (harbor.IsUnlocked)
                {
                    count++;
                }
            }
            // Subtracts two and floors at zero: 5 unlocked gives 3, and 1 unlocked gives 0.
            count = count - 2;
            count = Mathf.Max(0, count);
            return count;
        }
        #endregion
    }
}
