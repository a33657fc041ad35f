/*
 * Keeps the list of ShipControllers in the world, hands out ship uids, and sums damage and income
 * from that list using TDShipTable and the current world index from GameDataMgr. Init must run
 * before GetShipUid, because it seeds the uid counter from the saved ships in the world. Callers
 * such as WorldController's remove-ship event add ships to the list and remove them. Income gets
 * extra scale from talents, unlocked harbors and the player's tool scale.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class ShipsMgr : TMonoSingleton<ShipsMgr>
    {
        private List<ShipController> m_ShipList = new List<ShipController>();

        /// <summary>
        /// Static, so the counter is shared by all callers and is not touched by Clear.
        /// </summary>
        private static int s_CurMaxId = 0;

        public void Init()
        {
            var shipInUseData = GameDataMgr.S.GetShipInUseData();
            var shipInWorldInUse = shipInUseData.m_ShipInWorldList;
            // Starts at 0, so with no saved ships the counter is seeded to 1.
            var max = 0;
            foreach (var item in shipInWorldInUse)
            {
                if (item.m_ShipUid > max)
                {
                    max = item.m_ShipUid;
                }
            }

            // This holds only when max equals int.MaxValue; the counter then restarts at 1 instead
            // of overflowing on the +1.
            if (max >= int.MaxValue)
            {
                max = 0;
            }
            // Example: saved uids 3 and 7 give s_CurMaxId 8, so the first GetShipUid call returns
            // 9.
            s_CurMaxId = max + 1;
        }

        public void Clear()
        {
            m_ShipList.Clear();
        }

        public List<ShipController> ShipList
        {
            get
            {
                return m_ShipList;
            }
        }

        public void AddShip(ShipController ship)
        {
            // A ship already in the list is not added again, and its index and uid are logged as
            // an error.
            if (!m_ShipList.Contains(ship))
            {
                m_ShipList.Add(ship);
            }
            else
            {
                Log.e("m_ShipList ship" + ship.ShipIndex +"  uiid = " + ship.Uid);
            }
        }

        public void RemoveShip(ShipController ship)
        {
            if (m_ShipList.Contains(ship))
            {
                m_ShipList.Remove(ship);
            }
        }

        public ShipController GetShip(int shipUid)
        {
            // Linear search by uid; on a miss, every listed ship's uid and index is logged before
            // null is returned.
            foreach (var ship in m_ShipList)
            {
                if (ship.Uid == shipUid)
                {
                    return ship;
                }
            }
            for (int i = 0; i < m_ShipList.Count; i++)
            {
                Log.e("Uid  = " + m_ShipList[i].Uid + "  ShipIndex="+ m_ShipList[i].ShipIndex);
            }
            return null;
        }

        public ShipController GetSelectedShip(int index)
        {
            return m_ShipList[0];
        }

        public static int GetShipUid()
        {
            // Increments first and then wraps: when the counter reaches int.MaxValue it is set to
            // 0, and 0 is returned.
            s_CurMaxId++;

            if (s_CurMaxId >= int.MaxValue)
            {
                s_CurMaxId = 0;
            }
            
            return s_CurMaxId;
        }

        public int GetShipDamage()
        {
            if (m_ShipList.Count <= 0)
            {
                return 0;
            }

            // Damage comes only from the ship with the highest ShipIndex, looked up for the
            // current world.
            var maxIndex = -1;
            foreach (var ship in m_ShipList)
            {
                if (ship.ShipIndex>maxIndex)
                {
                    maxIndex = ship.ShipIndex;
                }
            }

            var worldIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            var maxDamage = TDShipTable.GetShipDamageInWorld(worldIndex, maxIndex);
            return maxDamage;
        }

        public int GetTotalIncomePerSec()
        {
            var worldIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;

            int income = 0;
            foreach (var ship in m_ShipList)
            {
                var shipIncome = TDShipTable.GetShipIncomeInWorld(worldIndex, ship.ShipIndex);
                income += shipIncome;
            }

            // Example: ships earning 100 and 50 with an extra scale of 0.3 give (int)(150 * 1.3) =
            // 195, with the fraction truncated.
            var rate = 1 + GetExtraIncomeScale();
            return (int)(income * rate);
        }

        public int GetAllShipIncomePerSec()
        {
            var income = GetTotalIncomePerSec();

            int mergeShipIncome = 0;
            var worldIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            var shipMergeList = GameDataMgr.S.GetShipInUseData().m_ShipInMergeContainerList;
            // Ships in the merge container add their plain table income without the extra scale.
            foreach (var ship in shipMergeList)
            {
                var shipIncome = TDShipTable.GetShipIncomeInWorld(worldIndex, ship.m_ShipId);
                mergeShipIncome += shipIncome;
            }
            return income + mergeShipIncome;
        }

        public float GetExtraIncomeScale()
        {
            var talentScale = GameDataMgr.S.GetTalentData().GetBoatIncomeScale();
            var harborCount = TMonoSingleton<HarborMgr>.S.GetHarborUnlockedCountWithoutInitHarbor();
            // Each unlocked harbor, not counting the initial one, adds 10%; talent 0.2, three
            // harbors and tool scale 0 give 0.5.
            var addRate = 0.1f * harborCount;
            var toolScale = GameDataMgr.S.GetPlayerInfoData().GetIncomeScale();
            Log.w("=========income tool scale========="+ toolScale);
            return talentScale + addRate + toolScale;
        }
    }
}
