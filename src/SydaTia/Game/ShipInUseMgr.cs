/*
 * Keeps the strip of ships sailing in the world in step with game events. Each entry of
 * m_lstShipIDInUse is a two-element list [shipId, uuid]. OpenUIPanel rebuilds it from saved data,
 * and the spawn and remove events grow and shrink it. After each change it is sorted by ship id,
 * largest first, and its count is pushed to ShipUIListView. The list view calls OnCellRenderer for
 * each cell it shows, which binds the pair and stores the cell at the same index in m_lstShipItem.
 * A set of monster-held uuids drives each cell's monster icon. OnInit wires the renderer and
 * registers the handlers that OnDestroy removes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ixberex;

namespace SydaTia.Game
{
    public class ShipInUseMgr : TMonoSingleton<ShipInUseMgr>
    {

        [SerializeField]
        private ShipUIListView m_ShipUIListView;
        public RectTransform m_ShipUILstRectTrs;
        /// <summary>
        /// Taken from the list view in OnInit and used to move the list view to the front of its
        /// siblings.
        /// </summary>
        private RectTransform m_trsRectShipUIListView;

        [SerializeField]
        private ScrollRect m_ScrollRect;

        [SerializeField]
        private Text m_TxtBoatSumRetio;
        /// <summary>
        /// Cap on ships in the world; it is 5 only until DealWithBoatSumRetio reads it from the
        /// global config table.
        /// </summary>
        private int m_wShipMaxSumInWorld = 5;


        /// <summary>
        /// Kept in the same order as the list view's cells and as m_lstShipItem, so one index
        /// addresses all three.
        /// </summary>
        private List<List<int>> m_lstShipIDInUse = new List<List<int>>();//    第1个为shipId  第2个为UUId
        /// <summary>
        /// Cell components indexed like m_lstShipIDInUse; OnCellRenderer fills it, so it holds only
        /// cells the list view has rendered.
        /// </summary>
        public List<ShipItemInScroll> m_lstShipItem = new List<ShipItemInScroll>();
        /// <summary>
        /// Uuids of ships held by a monster; a uuid is never added twice, and each change refreshes
        /// every stored cell's monster icon.
        /// </summary>
        public List<int> m_lstShipTrapedUUID = new List<int>();

        [HideInInspector]
        public MainGamePanel m_cMainGamePanel;

        /// <summary>
        /// Scratch reference reused by OnCellRenderer; it holds only the last cell rendered.
        /// </summary>
        private ShipItemInScroll _cShipItem;
        public ShipInUseMgr()
        {
        }


        #region InitUI
        /// <summary>
        /// 出航界面初始化
        /// </summary>
        /// <param name="_cMainGamePanel"></param>
        public void OnInit(MainGamePanel _cMainGamePanel)
        {
            // The world cap is read first, so the "count / max" label starts with the configured
            // maximum.
            DealWithBoatSumRetio();
            m_cMainGamePanel = _cMainGamePanel;
            
            // Normalized position 1 is the right end of the horizontal scroll.
            m_ScrollRect.horizontalNormalizedPosition = 1;
            m_trsRectShipUIListView = m_ShipUIListView.transform.GetComponent<RectTransform>();
            // Each cell the list view shows is bound through OnCellRenderer.
            m_ShipUIListView.SetCellRenderer(OnCellRenderer);
            m_ShipUIListView.Init();
            // Handlers are registered once the list view is set up; OnDestroy removes the same
            // five.
            EventRegister();
        }




        /// <summary>
        /// Lets a dragged cell turn scrolling off and back on; the property is written only when it
        /// changes.
        /// </summary>
        public void SetScrollRectEnable(bool _bIsEnable)
        {
            if (m_ScrollRect.enabled != _bIsEnable)
            {
                m_ScrollRect.enabled = _bIsEnable;
            }
        }
        public void SetShipUIListView2LastSibling()
        {
            m_trsRectShipUIListView.SetAsLastSibling();
        }

        /// <summary>
        /// Empties all three lists and tells the list view it has zero entries. This also hides the
        /// "more" button and sets the label to "0 / max".
        /// </summary>
        public void ClearShipItemInScroll()
        {
            ClearShiplstInUse();
            SetScrollItemData(0);
        }
        /// <summary>
        /// Clears data only; the list view keeps its old cells until SetScrollItemData runs.
        /// </summary>
        public void ClearShiplstInUse()
        {
            m_lstShipItem.Clear();
            m_lstShipIDInUse.Clear();
            m_lstShipTrapedUUID.Clear();
        }

        #endregion




        #region 给船 加UI控制

        /// <summary>
        /// Returns the live list, not a copy, so a caller's changes alter the strip's data.
        /// </summary>
        public List<List<int>> GetLstInUse()
        {
            return m_lstShipIDInUse;
        }
       

        /// <summary>
        /// Marks a ship as held by a monster. A new uuid refreshes every cell's icon and plays the
        /// monster sound; a repeat is only logged. When the set is not empty, it is logged first,
        /// showing just its first uuid.
        /// </summary>
        private void AddUUID2Lst(int uuID)
        {
            if (m_lstShipTrapedUUID.Count > 0)
                Log.e("m_lstShipTrapedUUID.Count = " + m_lstShipTrapedUUID.Count + "  uuID= " + uuID + "  m_lstShipTrapedUUID[0] = " + m_lstShipTrapedUUID[0]);

            if (!m_lstShipTrapedUUID.Contains(uuID))
            {
                m_lstShipTrapedUUID.Add(uuID);
                SetMonsterTrappedIconShow();
                TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_MONSTERAPPEAR));               
            }
            else
            {
                Log.e("m_lstShipTrapedUUID 中已经存在这个uuid = " + uuID);
            }
        }
        /// <summary>
        /// Unmarks one ship; an unknown uuid is only logged and leaves the icons untouched.
        /// </summary>
        private void RemoveUUIDInLst(int uuID)
        {

            if (m_lstShipTrapedUUID.Contains(uuID))
            {
                m_lstShipTrapedUUID.Remove(uuID);
                SetMonsterTrappedIconShow();
            }
            else
            {
                Log.e("m_lstShipTrapedUUID 中不存在这个uuid = " + uuID);
            }
        }
        /// <summary>
        /// Drops every mark at once; HandleEvent calls it when any monster is killed or leaves.
        /// </summary>
        private void RemoveAllUUIDInLst()
        {
            m_lstShipTrapedUUID.Clear();
            SetMonsterTrappedIconShow();
        }

        public bool JudgeIsExistUUID(int uuid)
        {
            return m_lstShipTrapedUUID.Contains(uuid);
        }
        /// <summary>
        /// 船怪物图标显示
        /// </summary>
        private void SetMonsterTrappedIconShow()
        {
            // Only cells already rendered are in m_lstShipItem; a cell rendered later gets its
            // icon state in its own UpdateUI.
            foreach (ShipItemInScroll item in m_lstShipItem)
            {
                item.SetMonsterIconEnable(JudgeIsExistUUID(item.ShipUUId));
            }
        }

        #endregion

        #region Scroll 控制

        /// <summary>
        /// 打开界面处理
        /// </summary>
        public void OpenUIPanel()
        {
            // Clearing first also drops every monster mark and stored cell, so the strip starts
            // from the saved data alone.
            ClearShiplstInUse();
            ShipInUseData _ShipInUseData = GameDataMgr.S.GetShipInUseData();
            int wLength = _ShipInUseData.m_ShipInWorldList.Count;
            for (int i = 0; i < wLength; i++)
            {
                m_lstShipIDInUse.Add(new List<int>());
                // Index 0 holds the ship id and index 1 the uuid; OnCellRenderer and
                // GetCurIndexByIdAndUUId read them in that order.
                m_lstShipIDInUse[m_lstShipIDInUse.Count - 1].Add(_ShipInUseData.m_ShipInWorldList[i].m_ShipId);
                m_lstShipIDInUse[m_lstShipIDInUse.Count - 1].Add(_ShipInUseData.m_ShipInWorldList[i].m_ShipUid);
            }
            // Sorting happens before the count reaches the list view, so cells bind in sorted
            // order.
            ExecuteSortShipByID();
            SetScrollItemData(m_lstShipIDInUse.Count);
        }
        private void SetScrollItemData(int shipItemSum)
        {
            // DataChange runs first so the "more" button and its scroll boundary match the new
            // count before the list lays out.
            m_ShipUIListView.DataChange(shipItemSum);
            m_ShipUIListView.SetDataCount(shipItemSum);          
            // The label reads the list view's count, so it is refreshed after SetDataCount.
            ShowBoatSumRetio();
        }


        #region BoatRetio
        public void ShowBoatSumRetio()
        {
            // For example, 3 ships with a cap of 5 shows "3 / 5".
            m_TxtBoatSumRetio.text = m_ShipUIListView.GetDataCount() + " / " + m_wShipMaxSumInWorld;
        }
        /// <summary>
        /// 当前船航行数量拥有船的数量
        /// </summary>
        public void DealWithBoatSumRetio()
        {
            m_wShipMaxSumInWorld = TDGlobalConfigTable.GetCanPutMaxShipSumInWorld();
            ShowBoatSumRetio();
        }

        #endregion
        /// <summary>
        /// Counts from the list view, not from m_lstShipIDInUse. With a cap of 5, a count of 4
        /// allows one more ship and a count of 5 refuses it.
        /// </summary>
        public bool IsCanAddShip2World()
        {
            if (m_ShipUIListView.GetDataCount() < m_wShipMaxSumInWorld)
                return true;
            return false;
        }

        /// <summary>
        /// Called by the list view for each cell it shows. It renames the cell for its index and
        /// binds it to the [shipId, uuid] pair at that index. The component is stored at
        /// m_lstShipItem[index], replacing an earlier cell there or appending when index equals the
        /// count. An index that would leave a gap is logged and not stored.
        /// </summary>
        protected void OnCellRenderer(Transform root, int index)
        {
            root.name = "item" + index;
            if (index > m_lstShipIDInUse.Count)
            {
                Log.e("index = " + index + "   m_lstShipIDInUse.Count= " + m_lstShipIDInUse.Count);
                return;
            }

            _cShipItem = root.GetComponent<ShipItemInScroll>();
            _cShipItem.SetShipItemPro(m_lstShipIDInUse[index][0], m_lstShipIDInUse[index][1]);

            if (m_lstShipItem.Count - 1 >= index)
            {
                m_lstShipItem[index] = _cShipItem;
            }
            else if (m_lstShipItem.Count == index)
            {
                m_lstShipItem.Add(_cShipItem);
            }
            else
            {
                Log.e("m_lstShipItem.Count = " + m_lstShipItem.Count + " index= " + index);
            }
        }


        /// <summary>
        /// Bubble sort by ship id, largest first. Each pass walks from the end toward i and swaps
        /// both id and uuid; equal ids are never swapped, so their order holds. For ids [3, 5, 4],
        /// pass 0 gives [5, 3, 4] and pass 1 gives [5, 4, 3].
        /// </summary>
        private void ExecuteSortShipByID()
        {
            if (m_lstShipIDInUse.Count > 0)
            {
                for (int i = 0; i < m_lstShipIDInUse.Count - 1; i++)
                {
                    for (int j = m_lstShipIDInUse.Count - 2; j >= i; j--)
                    {
                        if (m_lstShipIDInUse[j][0] < m_lstShipIDInUse[j + 1][0])
                        {
                            int temp1 = m_lstShipIDInUse[j + 1][0];
                            int temp2 = m_lstShipIDInUse[j + 1][1];
                            m_lstShipIDInUse[j + 1][0] = m_lstShipIDInUse[j][0];
                            m_lstShipIDInUse[j + 1][1] = m_lstShipIDInUse[j][1];
                            m_lstShipIDInUse[j][0] = temp1;
                            m_lstShipIDInUse[j][1] = temp2;
                        }
                    }
                }
            }          
        }
        #endregion

        #region 事件


        /// <summary>
        /// Spawn and removal each have their own handler; the three monster events share
        /// HandleEvent.
        /// </summary>
        private void EventRegister()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnSpawnShipInWorld, DealWithSpawnShipInWorldEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnRemoveShipFromWorld, RecoverShipInWorldEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnShipAttackedByMonster, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnMonsterKilled, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnMonsterLeave, HandleEvent);           
        }




        /// <summary>
        /// param[0] is the ship id and param[1] its uuid. At the cap the event is logged and
        /// dropped, so the ship is not listed.
        /// </summary>
        private void DealWithSpawnShipInWorldEvent(int key, params object[] param)
        {
            if (!IsCanAddShip2World())
            {
                Log.e("不能再摆放船了   但是发了摆放船的消息事件");
                return;
            }

            m_lstShipIDInUse.Add(new List<int>());
            m_lstShipIDInUse[m_lstShipIDInUse.Count - 1].Add((int)param[0]);
            m_lstShipIDInUse[m_lstShipIDInUse.Count - 1].Add((int)param[1]);
            int wCurShipSumInWorld = m_ShipUIListView.GetDataCount();

            // A count that no longer matches the view is only logged; the new pair is still sorted
            // in and shown.
            if (m_lstShipIDInUse.Count != wCurShipSumInWorld + 1)
            {
                Log.e("m_lstShipIDInUse.Count = " + m_lstShipIDInUse.Count + "   _wCurShipSumInWorld = " + wCurShipSumInWorld);            
            }


            ExecuteSortShipByID();
            SetScrollItemData(m_lstShipIDInUse.Count);
        }

        /// <summary>
        /// Finds the exact id and uuid pair and removes it along with the cell stored at the same
        /// index. It then re-sorts, refreshes the view, and tells the saved ship data that the
        /// world and in-use ships changed.
        /// </summary>
        public void RecoverShipInWorldEvent(int key, params object[] param)
        {
            // A pair that is not in the strip (e.g. its spawn was dropped) removes nothing.
            int _Index = GetCurIndexByIdAndUUId((int)param[0], (int)param[1]);
            if (_Index < 0)
                return;
            m_lstShipIDInUse.RemoveAt(_Index);
            m_lstShipItem.RemoveAt(_Index);
            ExecuteSortShipByID();
            SetScrollItemData(m_lstShipIDInUse.Count);
            GameDataMgr.S.GetShipInUseData().OnShipInWorldChange();
            GameDataMgr.S.GetShipInUseData().OnShipInUseChanged();
        }
        #region Kdebug
        private void DealWithUUID()
        {
        }

        #endregion
        /// <summary>
        /// Returns the first index whose id and uuid both match, or -1 after logging. When a cell
        /// is stored at that index, its uuid is cross-checked, and a mismatch is only logged.
        /// </summary>
        private int GetCurIndexByIdAndUUId(int _wID, int uuId)
        {
            for (int i = 0; i < m_lstShipIDInUse.Count; i++)
            {
                if (m_lstShipIDInUse[i][0] == _wID && m_lstShipIDInUse[i][1] == uuId)
                {
                    if (m_lstShipItem.Count - 1 >= i)
                    {
                        if (m_lstShipItem[i].m_wShipUUId != uuId)
                            Log.e("_wID = " + _wID + " uuId = " + uuId + "    .m_wShipUUId = " + m_lstShipItem[i].m_wShipUUId + "ShipId= " + m_lstShipItem[i].ShipId);
                    }

                    return i;
                }
            }
            Log.e("_wID = " + _wID + " _Index= " + uuId);
            return -1;
        }



        /// <summary>
        /// The event id arrives as an int and is cast back to EventID; for an attack, param[0] is
        /// the ship's uuid. Killing or losing any monster clears every mark, not just one ship's.
        /// </summary>
        private void HandleEvent(int eventId, params object[] param)
        {
            switch ((EventID)eventId)
            {
                case EventID.OnShipAttackedByMonster:
                    AddUUID2Lst((int)param[0]);//第一个参数代表船UUId
                    break;
                case EventID.OnMonsterKilled:
                case EventID.OnMonsterLeave:
                    RemoveAllUUIDInLst();
                    break;
            }
        }

        /// <summary>
        /// Unregisters the same five handlers that EventRegister added, so a destroyed manager gets
        /// no further events.
        /// </summary>
        private void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnSpawnShipInWorld, DealWithSpawnShipInWorldEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnRemoveShipFromWorld, RecoverShipInWorldEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnShipAttackedByMonster, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMonsterKilled, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMonsterLeave, HandleEvent);
        }



        #endregion
    }
}
