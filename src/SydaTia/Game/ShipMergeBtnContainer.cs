/*
 * Manages one numbered slot in the merge bar and decides where a dropped ship ends up. Fill places
 * a button at the slot, links it back through Container and OriginPos, and marks it as the world's
 * top ship when it matches the last ID. HandleMerge checks in a fixed order: water in the 3D
 * scene, then another slot, then the garbage area, and otherwise it sends the button home. Merging
 * two equal ships starts a merge effect, and the effect calls CreatShip back through a delegate to
 * put the next ship ID into this slot. Release unlinks the slot and can recycle the button, and
 * every path that empties a slot goes through it.
 */
using Ixberex;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class ShipMergeBtnContainer : MonoBehaviour
    {
        /// <summary>
        /// Key under which the manager stores this slot; it is also copied into the button by the
        /// Container setter.
        /// </summary>
        public int m_Index;

        /// <summary>
        /// Hint marker that the manager turns on for slots whose ship matches the one being
        /// dragged.
        /// </summary>
        [SerializeField]
        private RectTransform m_RectTrsTiShi;
        //是否装填有物体
        private bool m_IsFilled = false;

        public bool IsFilled
        {
            get { return m_IsFilled; }
        }

        private ShipMergeBtn m_ShipMergeBtn;

        public ShipMergeBtn ShipMergeBtn
        {
            get { return m_ShipMergeBtn; }
        }

        private RectTransform m_RectTransform;

        //合并的物体
        private ShipMergeEff m_ShipMergeEff;

        public Vector3 RectTrsPos
        {
            get
            {
                return m_RectTransform.position;
            }
        }
        private void Awake()
        {
            m_RectTransform = GetComponent<RectTransform>();
        }  
        //装填物体到容器中
        public void Fill(ShipMergeBtn shipMergeBtn)
        {
            shipMergeBtn.Container = this;
            m_ShipMergeBtn = shipMergeBtn;

            // The button becomes a sibling of the slot, not its child, and later sorting acts
            // within that shared parent.
            shipMergeBtn.transform.SetParent(transform.parent);

            RectTransform shipMergeBtnRectTran = shipMergeBtn.GetComponent<RectTransform>();
            shipMergeBtnRectTran.localScale = Vector3.one;
            shipMergeBtnRectTran.localEulerAngles = Vector3.zero;

            shipMergeBtn.GetComponent<RectTransform>().position = this.RectTrsPos;
            // Saved so that ReturnToOriginPos tweens the button back to this slot.
            shipMergeBtn.OriginPos = this.RectTrsPos;
            //这里是为了排序，确保填在容器中的船只盖在容器图标的上方
            shipMergeBtn.m_RectTransform.SetSiblingIndex(7);
            shipMergeBtn.SetLvlTxtEnable(true);
            //填上船只
            m_IsFilled = true;

            //该杯子中的船只时最大等级 船只吗m_IsMaxShip = true
            int worldIndex = (GameDataMgr.S.GetAreaUnlockedData()).m_NewGameIndex;
            int lastShipId = TDShipTable.GetLastShipIdInWorld(worldIndex);
            if (shipMergeBtn.ShipID==lastShipId)
            {
                shipMergeBtn.SetIsMaxShip(true);
            }
            else
            {
                shipMergeBtn.SetIsMaxShip(false);
            }
        }
        /*
         * 释放之前存储的物体
         */
        public void Release(bool recycleMergeBtn = true)
        {
            if (m_ShipMergeBtn != null)
            {
                m_ShipMergeBtn.Container = null;
                m_ShipMergeBtn.CloseShipShdowInUse();
                if (recycleMergeBtn)
                {
                    TSingleton<UILoader>.S.RecycleObj(m_ShipMergeBtn.gameObject);
                }
            }
            m_ShipMergeBtn = null;
            m_IsFilled = false;
        }

        public void SetTiShiActive(bool isActive)
        {
            if (m_RectTrsTiShi.gameObject.activeSelf != isActive)
            {
                m_RectTrsTiShi.gameObject.SetActive(isActive);
            }       
        }

        /// <summary>
        /// Dropping on water wins first, unless a full-screen UI is open and no guide step 2 is
        /// running. Dropping on this same slot sends the button home, and a drop on the garbage
        /// area recycles it through Release and saves the ship list.
        /// </summary>
        public void HandleMerge(Vector2 fingerPos, ShipMergeBtn shipMergeBtn, byte guideStepType = 0)
        {
            var result = CheckIsInWorldRange(fingerPos);
            bool isInRange = result.Key;
            if (isInRange == true && (guideStepType == 2 || !TMonoSingleton<UIMgr>.S.IsExistFullScreenUI()))
            {
                SpawnShipInWorld(shipMergeBtn, result);
            }
            else
            {
                var hoverMergeBtnContainer = TMonoSingleton<ShipMergeBtnContainerMgr>.S.GetHoverMergeBtnContainer(fingerPos);
                if (hoverMergeBtnContainer != null)
                {
                    if (hoverMergeBtnContainer.Equals(this))
                    {
                        shipMergeBtn.ReturnToOriginPos();
                    }
                    else
                    {
                        MergeShip(shipMergeBtn, hoverMergeBtnContainer);
                    }             
                }
                else
                {
                    if (TMonoSingleton<ShipMergeBtnContainerMgr>.S.IsInGarbageContent(fingerPos))
                    {
                        //舍弃该物体对象
                        this.Release();    
                        GameDataMgr.S.GetShipInUseData().OnShipInUseChanged();

                        //音效
                        Ixberex.TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_RECYCLESHIP));
                        Ixberex.TSingleton<Ixberex.EventSystem>.S.Send(EventID.OnShipBeRecycled);
                    }
                    else
                    {
                        shipMergeBtn.ReturnToOriginPos();
                    }
                }
            }   
        }

        /// <summary>
        /// 当shipMergeBtn船只放在另一个杯子中
        /// </summary>
        /// <param name="shipMergeBtn">Ship merge button.</param>
        /// <param name="container">Container.</param>
        public void MergeShip(ShipMergeBtn shipMergeBtn, ShipMergeBtnContainer container)
        {   
            //1.替换杯子
            if (!container.IsFilled)
            {
                this.Release(false);
                container.Fill(shipMergeBtn);
                GameDataMgr.S.SendEvent(EventID.OnDragShipFromMergeContainerToAnother);
            }
            else
            {
                //2.合并杯子
                if (container.ShipMergeBtn.ShipID.Equals(shipMergeBtn.ShipID) && !shipMergeBtn.IsMaxShip)
                {
                    // The merged result is always the next ship ID; for example two 1003 ships
                    // give 1004.
                    bool isFirstMergeNewShip = TMonoSingleton<ShipMergeBtnContainerMgr>.S.IsFirstMergeSimilarShip(shipMergeBtn.ShipID + 1);
                    bool result = container.MergeNewShip(shipMergeBtn.ShipID + 1, isFirstMergeNewShip);
                    if (!result)
                    {
                        shipMergeBtn.ReturnToOriginPos();
                    }
                    else
                    {
                        container.ShipMergeBtn.m_IsCanClick = false;
                        this.Release();
                    }
                }
                else
                {
               
                    shipMergeBtn.ReturnToOriginPos();
                }
            }
        }
        //拖动按钮到世界场景中 针对新手引导可以不需要判断是否全屏界面
        private void SpawnShipInWorld(ShipMergeBtn shipMergeBtn, KeyValuePair<bool, Vector3> result)
        {
            //判断是否可以放置船只
            var isCanAddShip = TMonoSingleton<ShipInUseMgr>.S.IsCanAddShip2World();
            if (isCanAddShip)
            {
                var pos = result.Value;
                var shipUid = ShipsMgr.GetShipUid();
                TSingleton<Ixberex.EventSystem>.S.Send(EventID.OnSpawnShipInWorld, new object[] { shipMergeBtn.ShipID, shipUid, pos });
                this.Release();            
                TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_PUTBOATONSEA));
            }
            else
            {
                shipMergeBtn.ReturnToOriginPos();
                //提示用户 船舶已满
                TSingleton<ShipTipsPanelMgr>.S.ShowShipTipsPanel(150, new Vector3 (0f,-130f,0f), (byte)TipsType.ShipFullScroll);
            }
        }

        //合并船只
        public bool MergeNewShip(int newShipId,bool isFirstMergeNewShip)
        {
            if(newShipId > TDShipTable.GetMaxShipId())
            {
                Log.w(" 说明已是最大等级 ");
                return false;
            }
            ShipMergeLevelDect(newShipId, isFirstMergeNewShip);
            return true;
        }
        
        //经过订阅 该方法是在合并物体合并完成之后才被执行的 
        public void CreatShip(int shipID)
        {
            if(m_ShipMergeEff!=null)
            {
                m_ShipMergeEff.m_delegate -= CreatShip;
                m_ShipMergeEff = null;
            }
            ShipMergeBtn r_MergeShipBtn = TMonoSingleton<ShipMergeBtnContainerMgr>.S.SpawnMergedBtn(shipID);
            Release(true);
            Fill(r_MergeShipBtn);
            //让船斜坡移动数据进行存储
            GameDataMgr.S.GetShipInUseData().OnShipInUseChanged();
        }
        //拖动物体合并物体
        public void ShipMergeLevelDect(int _newMergeShipID,bool isFirstMergeNewShip)
        {
            m_ShipMergeEff = TSingleton<UILoader>.S.SpawnShipMergeEff().GetComponent<ShipMergeEff>();
            m_ShipMergeEff.m_delegate += CreatShip;
           
            if (isFirstMergeNewShip)
            {
                m_ShipMergeEff.SetShipMerge(_newMergeShipID - 1, this.RectTrsPos, ShipMergeType.FirstMergeNewShip);
            }
            else
            {
                m_ShipMergeEff.SetShipMerge(_newMergeShipID - 1, this.RectTrsPos, ShipMergeType.MergeNewShip);
            }
            GameDataMgr.S.SendEvent(EventID.OnMergeShip, _newMergeShipID);
        }

        //检查是否在世界范围内
        KeyValuePair<bool, Vector3> CheckIsInWorldRange(Vector3 pos)
        {
            RaycastHit hit;
            Ray ray= TMonoSingleton<MainCamera>.S.Camera.ScreenPointToRay(pos);
            if (Physics.Raycast(ray, out hit))
            {
                //射中的是 Wind水面
                if(hit.collider.gameObject.name.Contains("Water_plan_b"))
                {
                    return new KeyValuePair<bool, Vector3>(true, hit.point);
                }
            }
            return new KeyValuePair<bool, Vector3>(false, Vector3.zero);
        }
    }
}
