/*
 * Holds two snapshots of the ships in play: ships sitting in merge containers and ships out in the
 * world. Each snapshot is rebuilt from scratch by reading a live manager and is then marked dirty.
 * The getters return the stored lists themselves, so any edit a caller makes changes the saved
 * data.
 */
using System.Collections.Generic;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
    public class ShipInUseData : DataDirtyHandler
    {
        public List<ShipInUseItem> m_ShipInMergeContainerList = new List<ShipInUseItem>();
        public List<ShipInUseItem> m_ShipInWorldList = new List<ShipInUseItem>();

        public void SetDefaultValue()
        {
            m_ShipInMergeContainerList.Clear();
            m_ShipInWorldList.Clear();
        }

        public List<ShipInUseItem> GetShipListInWorld()
        {
            return m_ShipInWorldList;
        }

        public List<ShipInUseItem> GetShipListInMergeContainer()
        {
            return m_ShipInMergeContainerList;
        }

        public void OnShipInUseChanged()
        {
            m_ShipInMergeContainerList.Clear();

            // A SortedDictionary enumerates by ascending key, so the snapshot follows container
            // key order; empty containers are skipped.
            SortedDictionary<int, ShipMergeBtnContainer> shipMergeBtnContainerDic = TMonoSingleton<ShipMergeBtnContainerMgr>.S.m_ShipMergeBtnContainerDic;
            foreach (ShipMergeBtnContainer item in shipMergeBtnContainerDic.Values)
            {
                if (item.IsFilled)
                {
                    ShipMergeBtn shipMergeBtn = item.ShipMergeBtn;
                    ShipInUseItem shipInUseItem = new ShipInUseItem(shipMergeBtn.ShipID, item.m_Index);
                    m_ShipInMergeContainerList.Add(shipInUseItem);
                }
            }
            SetDataDirty();
        }

        public void OnShipInWorldChange()
        {
            m_ShipInWorldList.Clear();
            // Each inner list is read as [ship id, ship uid] and must hold at least two entries;
            // ships in the world are given container index 0.
            List<List<int>> list = TMonoSingleton<ShipInUseMgr>.S.GetLstInUse();

            ShipInUseItem shipInUseItem = null;
            for (int i = 0; i < list.Count; ++i)
            {
                shipInUseItem = new ShipInUseItem(list[i][0], 0, list[i][1]);
                m_ShipInWorldList.Add(shipInUseItem);
            }

            SetDataDirty();
        }

        /// <summary>
        /// Clears both snapshots, the same way SetDefaultValue does.
        /// </summary>
        public void OnNewWorldUnlocked()
        {
            m_ShipInMergeContainerList.Clear();
            m_ShipInWorldList.Clear();
        }

        /// <summary>
        /// The two-argument constructor leaves m_ShipUid at 0; it is used for container ships,
        /// which carry no uid.
        /// </summary>
        public class ShipInUseItem
        {
            public int m_ShipId;
            public int m_ContainerIndex;
            public int m_ShipUid;

            public ShipInUseItem() { }

            public ShipInUseItem(int shipId, int containerIndex)
            {
                m_ShipId = shipId;
                m_ContainerIndex = containerIndex;
            }

            public ShipInUseItem(int shipId, int containerIndex, int shipUid)
            {
                m_ShipId = shipId;
                m_ContainerIndex = containerIndex;
                m_ShipUid = shipUid;
            }
        }
    }
}
