/*
 * Tracks ship purchases and, for each world, the highest ship id reached so far. Each purchase is
 * tallied by (newGameIndex, shipIndex) in an all-purchases list and, when paid with gold, also in
 * a gold-only list; both lists are searched linearly and the first match is used. The unlocked-id
 * array has one slot per world, addressed by the current m_NewGameIndex minus one, and
 * OnShipMerged only ever raises the current world's slot.
 */
using System.Collections.Generic;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
    /// <summary>
    /// 整数用EInt类型
    /// </summary>
    public class ShipBoughtData : DataDirtyHandler
    {
        /// <summary>
        /// One slot per world. World index 1 uses slot 0, so any index outside 1 to 3 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int[] m_ShipUnlockedIndexInWorld = new int[3];
        public List<ShipBoughtDataItem> m_ShipBoughtByGoldItems = new List<ShipBoughtDataItem>();
        public List<ShipBoughtDataItem> m_TotalShipBoughtItems = new List<ShipBoughtDataItem>();

        public void SetDefaultValue()
        {
            Log.w("=====bought set default=====");
            // Starting value for each world's slot; OnShipMerged raises these later.
            m_ShipUnlockedIndexInWorld[0] = 1001;
            m_ShipUnlockedIndexInWorld[1] = 1009;
            m_ShipUnlockedIndexInWorld[2] = 1018;

            SetDataDirty();
        }

        public int GetUnlockedShipIdInWorld()
        {
            // Reads the current world's slot through the 1-based new-game index.
            return m_ShipUnlockedIndexInWorld[GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex - 1];
        }

        public int GetUnlockedShipIdInWorldByIndex(int index)
        {
            // The index is 1-based like m_NewGameIndex, so 2 reads slot 1.
            Log.w(m_ShipUnlockedIndexInWorld[index - 1]);
            return m_ShipUnlockedIndexInWorld[index - 1];
        }

        public int GetTotalShipCount()
        {
            int totalShipBought = 0;
            // Sums over every world and ship, including purchases not paid with gold.
            foreach (ShipBoughtDataItem item in m_TotalShipBoughtItems)
            {
                totalShipBought += item.shipBoughtCount;
            }
            return totalShipBought;
        }

        public ShipBoughtDataItem GetShipBoughtByGoldData(int newGameIndex, int shipIndex)
        {
            foreach (ShipBoughtDataItem item in m_ShipBoughtByGoldItems)
            {
                if (item.newGameIndex == newGameIndex && item.shipIndex == shipIndex)
                {
                    return item;
                }
            }

            return null;
        }

        public ShipBoughtDataItem GetTotalShipBoughtData(int newGameIndex, int shipIndex)
        {
            foreach (ShipBoughtDataItem item in m_TotalShipBoughtItems)
            {
                if (item.newGameIndex == newGameIndex && item.shipIndex == shipIndex)
                {
                    return item;
                }
            }

            return null;
        }

        public void NewShipBought(int newGameIndex, int shipIndex, int boughtCount, bool isBoughtByGold)
        {
            // The total list is updated for every purchase and the gold list below only when
            // isBoughtByGold, so a gold purchase raises both tallies by the same amount.
            ShipBoughtDataItem shipBoughtData = GetTotalShipBoughtData(newGameIndex, shipIndex);
            if (shipBoughtData == null)
            {
                // New items start at 0 before the count is added, so a first purchase of 2 records
                // 2.
                shipBoughtData = new ShipBoughtDataItem(newGameIndex, shipIndex);
                shipBoughtData.AddBoughtCount(boughtCount);
                m_TotalShipBoughtItems.Add(shipBoughtData);
            }
            else
            {
                shipBoughtData.AddBoughtCount(boughtCount);
            }

            if (isBoughtByGold)
            {
                ShipBoughtDataItem shipBoughtByGoldData = GetShipBoughtByGoldData(newGameIndex, shipIndex);
                if (shipBoughtByGoldData == null)
                {
                    shipBoughtByGoldData = new ShipBoughtDataItem(newGameIndex, shipIndex);
                    shipBoughtByGoldData.AddBoughtCount(boughtCount);
                    m_ShipBoughtByGoldItems.Add(shipBoughtByGoldData);
                }
                else
                {
                    shipBoughtByGoldData.AddBoughtCount(boughtCount);
                }
            }

            SetDataDirty();
        }

        public void OnShipMerged(int mergedShipIndex)
        {
            Log.w("=====merge=====" + mergedShipIndex + "====unlockedid=====" + GetUnlockedShipIdInWorld());
            // A higher id counts as further progress. Merging 1012 while the slot holds 1010
            // stores 1012; merging a lower or equal id leaves the slot unchanged.
            if (mergedShipIndex > GetUnlockedShipIdInWorld())
            {
                Log.w("======change unlockedID======");
                m_ShipUnlockedIndexInWorld[GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex - 1] = mergedShipIndex;
                SetDataDirty();
            }
        }

        /// <summary>
        /// One purchase tally for a world and ship index pair; the count clamps at zero on negative
        /// deltas.
        /// </summary>
        public class ShipBoughtDataItem
        {
            public EInt newGameIndex;
            public EInt shipIndex;
            public EInt shipBoughtCount;

            public ShipBoughtDataItem() { }

            public ShipBoughtDataItem(int newGameIndex, int shipIndex)
            {
                this.newGameIndex = newGameIndex;
                this.shipIndex = shipIndex;
                this.shipBoughtCount = 0;
            }

            public void AddBoughtCount(int deltaCount)
            {
                shipBoughtCount += deltaCount;
                if (shipBoughtCount < 0)
                {
                    shipBoughtCount = 0;
                }
            }
        }
    }
}
