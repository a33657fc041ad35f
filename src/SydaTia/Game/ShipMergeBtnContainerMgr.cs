/*
 * Singleton that owns every merge slot in the scene, keyed by slot index in a SortedDictionary.
 * Because of that sorting, searches for a free slot always return the lowest free index. At Start
 * it rebuilds the slots from saved ship data by spawning buttons and calling Fill, and then hides
 * all hints. It also serves the slots and buttons with UI raycast tests for slot hover and the
 * garbage area, drag hints across all slots, and a spawn path that puts a bought ship into the
 * first free slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Ixberex;

namespace SydaTia.Game
{
    public class ShipMergeBtnContainerMgr : TMonoSingleton<ShipMergeBtnContainerMgr>
    {
        [HideInInspector]
        public RectTransform m_trsRectSelf;

        //选取的物体
        private GameObject m_obj;

        //使用SortedDictionary关键值存储
        public SortedDictionary<int, ShipMergeBtnContainer> m_ShipMergeBtnContainerDic = new SortedDictionary<int, ShipMergeBtnContainer>();
        
        /// <summary>
        /// Registers every ShipMergeBtnContainer in the scene by its m_Index. Two slots with the
        /// same index make Add throw an ArgumentException.
        /// </summary>
        private void Awake()
        {
            m_trsRectSelf = transform.GetComponent<RectTransform>();
            var allContainers = FindObjectsOfType<ShipMergeBtnContainer>();
            foreach (var container in allContainers)
            {
                m_ShipMergeBtnContainerDic.Add(container.m_Index,container);
            }
        }
        private void Start()
        {
            InitShipMerge2Container();
        }

        //初始化 存储数据中杯子里的物体
        private void InitShipMerge2Container()
        {
            //获取存储数据中的信息 放在界面中    
            var r_shipInUseData =  GameDataMgr.S.GetShipInUseData();
            int shipInMergeContainerId = 0;
            for (int i = 0;i < r_shipInUseData.m_ShipInMergeContainerList.Count; i++)
            {
                shipInMergeContainerId = r_shipInUseData.m_ShipInMergeContainerList[i].m_ContainerIndex;
                if (!m_ShipMergeBtnContainerDic.ContainsKey(shipInMergeContainerId))
                {
                    Log.e("字典中并不存在这样的下位为{0}的对应按钮船只 = " + shipInMergeContainerId);
                    continue;
                }
                if (m_ShipMergeBtnContainerDic[shipInMergeContainerId].IsFilled)
                {
                    Log.e("TempKey =" + shipInMergeContainerId + " 已经填充了按钮");
                    continue;
                }
                var shipMergeBtn = SpawnMergedBtn(r_shipInUseData.m_ShipInMergeContainerList[i].m_ShipId);
                m_ShipMergeBtnContainerDic[shipInMergeContainerId].Fill(shipMergeBtn);              
            }
            //初始化关闭滴壶提示
            SetShipMergeTiShiActive(-1, -1,false);
        }

        public ShipMergeBtnContainer GetContainerByIndex(int index)
        {
            if (m_ShipMergeBtnContainerDic.ContainsKey(index))
            {
                return m_ShipMergeBtnContainerDic[index];
            }
            return null;
        }

        public Transform GetContainerTrsByIndex(int index)
        {
            if (m_ShipMergeBtnContainerDic.ContainsKey(index))
            {
                return m_ShipMergeBtnContainerDic[index].transform;
            }
            Log.e("m_ShipMergeBtnContainerDic.ContainsKey(index)==null");
            return null;
        }

        /// <summary>
        /// Releases and recycles the buttons of all filled slots.
        /// </summary>
        public void ClearShipMergeBtnInContainer()
        {
            foreach(KeyValuePair<int,ShipMergeBtnContainer> keyAndValue in m_ShipMergeBtnContainerDic)
            {
                if (keyAndValue.Value.IsFilled)
                {
                    keyAndValue.Value.Release();
                }
            }
        }

        /// <summary>
        /// With isActive false every hint is hidden. With isActive true, hints show only on filled
        /// slots holding the same shipId, never on the source slot, and never when shipId is the
        /// last ID of the current world. For example, dragging 1003 from slot 2 while slots 0 and 5
        /// hold 1003 lights slots 0 and 5. Passing -1, -1 with false clears everything.
        /// </summary>
        public void SetShipMergeTiShiActive(int shipId,int containerIndex, bool isActive)
        {
            int curWorldIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex; //获取当前场景下的最大船只Id
            int lastShipId = TDShipTable.GetLastShipIdInWorld(curWorldIndex); 
            

            foreach (KeyValuePair<int, ShipMergeBtnContainer> keyAndValue in m_ShipMergeBtnContainerDic)
            {
                if (isActive)
                {
                    if (keyAndValue.Value.IsFilled)
                    {
                        //除去已经满级的船只
                        if (keyAndValue.Value.ShipMergeBtn.ShipID == shipId && keyAndValue.Value.m_Index != containerIndex && shipId != lastShipId)
                        {
                            
                            keyAndValue.Value.SetTiShiActive(true);
                        }
                        else
                        {
                            keyAndValue.Value.SetTiShiActive(false);
                        }
                    }
                    else
                    {
                        keyAndValue.Value.SetTiShiActive(false);
                    }
                }
                else
                {
                    keyAndValue.Value.SetTiShiActive(false);
                }
            }       
        }
        public void SetAsLastSibling()
        {
            m_trsRectSelf.SetAsLastSibling();
        }

        //获取第一个未装填的容器
        public ShipMergeBtnContainer GetFirstContainerNotFilled()
        {
            foreach (KeyValuePair<int, ShipMergeBtnContainer> keyAndValue in m_ShipMergeBtnContainerDic)
            {
                if (!keyAndValue.Value.IsFilled)
                {
                    return keyAndValue.Value;
                }
            }
            return null;
        }
        #region 召唤物体
        //召唤合并物体
        public ShipMergeBtn SpawnMergedBtn(int shipId)
        {
            if(shipId > TDShipTable.GetMaxShipId())
            {
                //防止数组越界.
                Log.e(" //todo 提示不能再进行合并了 ");
                return null;
            }
            m_obj = TSingleton<UILoader>.S.SpawnMergeBtn();
            if (m_obj==null)
            {
                Log.e("m_obj ==null  shipIndex  = " + shipId);
            }
            ShipMergeBtn shipMergeBtn = m_obj.GetComponent<ShipMergeBtn>();
            if (shipMergeBtn == null)
            {
                Log.e("该预知物体上未挂在  ShipMergeBtn 脚本类 ");
            }

            shipMergeBtn.ShipID = shipId;
            shipMergeBtn.SetShipShowPro();
            return shipMergeBtn;
        }

        //生成出的物体是否是第一次合并该和该物体 即该图鉴已经启用
        public bool IsFirstMergeSimilarShip(int newShipId)
        {
            var curMaxShipIdInWorld = GameDataMgr.S.GetShipBoughtData().GetUnlockedShipIdInWorld();   
            //合并的物体id 小于最大存储的船只Id时都不是第一次合并  合并的胡提示动画为普通动画
            if (curMaxShipIdInWorld < newShipId)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 检测相关
        //检测UGUI上位置是否有杯子存储
        public ShipMergeBtnContainer GetHoverMergeBtnContainer(Vector2 pos)
        {
            //1.检测当前的UGUI上是否是有杯子
            UnityEngine.EventSystems.EventSystem eventSystem = UnityEngine.EventSystems.EventSystem.current;
            PointerEventData eventData = new PointerEventData(eventSystem);

            eventData.position = pos;
            List<RaycastResult> results = new List<RaycastResult>();
            results.Clear();
            eventSystem.RaycastAll(eventData, results);
            for (int i = 0;i < results.Count;i++)
            {
                ShipMergeBtnContainer container = results[i].gameObject.GetComponent<ShipMergeBtnContainer>();
                if (container != null)
                {
                    return container;
                }
            }
            return null;
        }

        //判断物体是否在垃圾桶中，拖动到垃圾桶中 移除舍弃物体 
        public bool IsInGarbageContent(Vector2 pos)
        {
            //1.检测当前的UGUI上是否是有杯子
            UnityEngine.EventSystems.EventSystem eventSystem = UnityEngine.EventSystems.EventSystem.current;
            PointerEventData eventData = new PointerEventData(eventSystem);

            eventData.position = pos;
            List<RaycastResult> results = new List<RaycastResult>();
            results.Clear();
            eventSystem.RaycastAll(eventData, results);
            for (int i = 0; i < results.Count; i++)
            {
                if (results[i].gameObject.name=="GarbageSkeleton")
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region 容器判断

        //判断杯子中是否有位置
        public int JudgeIsCanPutShip()
        {
            foreach (KeyValuePair<int, ShipMergeBtnContainer> keyAndValue in m_ShipMergeBtnContainerDic)
            {
                if (!keyAndValue.Value.IsFilled)
                {
                    return keyAndValue.Value.m_Index;
                }
            }
            return -1;
        }
        #endregion
        /// <summary>
        /// containerIndex is -1 when all slots are full; then a tip is shown and false is returned.
        /// Otherwise CreatShip fills the slot with no merge effect pending, and the new button is
        /// created hidden.
        /// </summary>
        public bool JudgeAndSpawnShipInContainer(int shipId, out int containerIndex)
        {
            containerIndex = JudgeIsCanPutShip();
            if (containerIndex < 0)
            {
                TSingleton<ShipTipsPanelMgr>.S.ShowShipTipsPanel(150, new Vector3(0f, -250f, 0f), (byte)TipsType.ShipFullContain);
                return false;
            }
            m_ShipMergeBtnContainerDic[containerIndex].CreatShip(shipId);
            m_ShipMergeBtnContainerDic[containerIndex].ShipMergeBtn.gameObject.SetActive(false);
            return true;
        }

        /// <summary>
        /// Unknown indices count as not filled instead of throwing.
        /// </summary>
        public bool IsContainerFilled(int index)
        {
            if (IsIndexOutOfRange(index))
            {
                return false;
            }

            var container = m_ShipMergeBtnContainerDic[index];
            return container.IsFilled;
        }

        /// <summary>
        /// True unless some key equals index.
        /// </summary>
        private bool IsIndexOutOfRange(int index)
        {
          
            bool isOutOfRange = true;
            foreach(var key in m_ShipMergeBtnContainerDic.Keys)
            {
                if(key.Equals(index))
                {
                    isOutOfRange = false;
                }
            }
            return isOutOfRange;
        }
    }
}
