/*
 * One cell of the in-use ship strip, bound by ShipInUseMgr to a ship id and uuid; it shows the
 * level text, the icon sprites and a monster icon. Tapping a ship that no monster holds asks
 * ShipMergeBtnContainerMgr for a container and flies the cell there with DOTween. It then sends
 * OnRemoveShipFromWorld, which ShipInUseMgr handles by dropping the ship from the strip.
 * DealwithRelease resolves a drag release: merge or place into a container, discard over the
 * garbage area, or slide back to the spot saved at bind time. A ghost image from ShipShdowInUIMgr
 * goes with the move, at most one per cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ixberex;
using UnityEngine.EventSystems;
using HedgehogTeam.EasyTouch;

namespace SydaTia.Game
{
    public class ShipItemInScroll : UListItemView, IPointerUpHandler, IPointerDownHandler, IPointerClickHandler
    {
        /// <summary>
        /// -1 until SetShipItemPro binds a ship; read through ShipId.
        /// </summary>
        public int m_wItemId = -1;
        public int m_wShipUUId = -1;
        private string m_strLastSpriteName = string.Empty;     
        [SerializeField]
        private Text m_textLvl;

        /// <summary>
        /// Sibling position captured in Awake; a released drag puts the cell back at this index
        /// after it was raised to the front.
        /// </summary>
        private int SiblingIndex;
        public Image[] m_ArrImgShipIcon;
        public Image m_imgShipBgInUse;
        public Image m_imgMonsterIcon;//该船 被怪物陷住  船被拦截  

        /// <summary>
        /// True while IEAnchoredPosMove is sliding the cell back.
        /// </summary>
        private bool m_IsMove;
        protected RectTransform m_BtnRT;
        private RectTransform m_trsRectSelf;
        /// <summary>
        /// Anchored position saved at bind time; IEAnchoredPosMove slides the cell back to it.
        /// </summary>
        private Vector3 m_v3OriginPos;
        private Canvas m_GamePanelCanvas;
        private RectTransform m_CanvasRectTrs;
        private Vector2 m_v2PressOffsetValue = new Vector2(0f, 15f);
        /// <summary>
        /// Seconds; both the slide back and the flight to a container use this duration.
        /// </summary>
        private float m_Trs2OriginPosTime = 0.1f;

        public int ShipId
        {
            set { m_wItemId = value; }
            get { return m_wItemId; }

        }
        public int ShipUUId
        {
            set { m_wShipUUId = value; }
            get { return m_wShipUUId; }
        }


        /// <summary>
        /// EasyTouch events are static, so every cell hears every touch; OnDestroy removes the same
        /// handlers. The canvas of the MainGamePanel found in the scene is used to turn screen
        /// touches into canvas-local positions.
        /// </summary>
        private void Awake()
        {
            EasyTouch.On_LongTap += new EasyTouch.LongTapHandler(On_LongTap);
            EasyTouch.On_TouchDown += new EasyTouch.TouchDownHandler(On_TouchDown);
            EasyTouch.On_TouchUp += new EasyTouch.TouchUpHandler(On_TouchUp);       
            m_trsRectSelf = transform.GetComponent<RectTransform>();
            SiblingIndex = m_trsRectSelf.GetSiblingIndex();
            m_GamePanelCanvas = GameObject.FindObjectOfType<MainGamePanel>().GetComponent<Canvas>();
            m_CanvasRectTrs = m_GamePanelCanvas.transform as RectTransform;
        }

        public string LvlText
        {
            set
            {
                m_textLvl.text = value;
            }
        }

        public void SetShipItemPro(int _wShipID, int _wShipuuid)
        {
            ShipId = _wShipID;
            ShipUUId = _wShipuuid;
            // The list has just placed the cell; a drag that is not taken returns it here.
            m_v3OriginPos = m_trsRectSelf.anchoredPosition;
            UpdateUI();
        }
        protected void UpdateUI()
        {
            m_imgShipBgInUse.enabled = true;
            SetMonsterIconEnable(TMonoSingleton<ShipInUseMgr>.S.JudgeIsExistUUID(ShipUUId));
            int nNewGameIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            int uid = TDShipTable.GetLastShipIdInWorld(nNewGameIndex);
            
            // Shows "MAX" when this is the last ship for the current new-game index; otherwise it
            // shows the id modulo 1000, so id 1007 reads "Lv: 7".
            LvlText = uid == ShipId ? "MAX" : "Lv: " + ShipId % 1000;
            string strImgName = TDShipTable.GetShipData(ShipId).imageAsset;
            
            if (m_strLastSpriteName == string.Empty || m_strLastSpriteName != strImgName)
            {
                for (int i = 0; i < m_ArrImgShipIcon.Length; i++)
                {
                    m_ArrImgShipIcon[i].sprite = TMonoSingleton<SpriteLoader>.S.GetSpriteByName(strImgName);
                    // SetNativeSize resets the size before scaling, so rebinding does not shrink
                    // the icon twice: a 200x100 sprite ends at 60x30.
                    m_ArrImgShipIcon[i].SetNativeSize();
                    m_ArrImgShipIcon[i].rectTransform.sizeDelta = m_ArrImgShipIcon[i].rectTransform.sizeDelta * 0.3f;
                }
            }
        }
        /// <summary>
        /// Detaches from the static EasyTouch events so that a destroyed cell is no longer called.
        /// </summary>
        private void OnDestroy()
        {
            EasyTouch.On_LongTap -= new EasyTouch.LongTapHandler(On_LongTap);
            EasyTouch.On_TouchDown -= new EasyTouch.TouchDownHandler(On_TouchDown);
            EasyTouch.On_TouchUp -= new EasyTouch.TouchUpHandler(On_TouchUp);
        }



        #region 怪物 游过图标的显示控制
        /// <summary>
        /// Driven by ShipInUseMgr. IsMonsterTrapped reads the icon's enabled state, so the icon
        /// doubles as the trapped flag.
        /// </summary>
        public void SetMonsterIconEnable(bool isEnable)
        {
            m_imgMonsterIcon.enabled = isEnable;
        }
        private bool IsMonsterTrapped()
        {
            return m_imgMonsterIcon.enabled;
        }
        #endregion







        #region 移动控制
        bool m_IsSelected = false;

        public void On_LongTap(Gesture gesture) {   }

        /// <summary>
        /// While the cell is selected, it follows the finger, minus the grab offset in
        /// m_v3LocalOffset.
        /// </summary>
        public void On_TouchDown(Gesture gesture)
        {
            if (m_IsSelected)
            {
                Vector2 v2RectPos = GetV2RectPosByTouchV2Pos(gesture.position);
                m_trsRectSelf.anchoredPosition = v2RectPos - m_v3LocalOffset;
            }
        }
        /// <summary>
        /// Converts a screen point to the canvas's local space. Only Screen Space - Camera canvases
        /// are converted; any other mode yields (0, 0).
        /// </summary>
        private Vector2 GetV2RectPosByTouchV2Pos(Vector2 _v2Pos)
        {
            Vector2 v2Pos = Vector2.zero;
            if (m_GamePanelCanvas.renderMode == RenderMode.ScreenSpaceCamera)
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(m_CanvasRectTrs, _v2Pos, m_GamePanelCanvas.worldCamera, out v2Pos);
            }
            return v2Pos;
        }
        public void On_TouchUp(Gesture gesture)
        {
        }

        /// <summary>
        /// Ends a drag. It sends OnEndMoveShipIcon, switches SetShipMergeTiShiActive off,
        /// re-enables scrolling and restores the sibling order before the drop is resolved.
        /// Scrolling is therefore back on whatever DealwithRelease decides.
        /// </summary>
        private void HandleTouchUp(Gesture gesture)
        {
            if (m_IsSelected)
            {
                GameDataMgr.S.SendEvent(EventID.OnEndMoveShipIcon, null);
                TMonoSingleton<ShipMergeBtnContainerMgr>.S.SetShipMergeTiShiActive(-1, -1, false);
                m_IsSelected = false;
                TMonoSingleton<ShipInUseMgr>.S.SetScrollRectEnable(true);
                m_trsRectSelf.SetSiblingIndex(SiblingIndex);
                DealwithRelease(gesture);
            }
        }


        /// <summary>
        /// Started by name, so StopCoroutine with the same name cancels a slide already under way,
        /// and the new slide starts from the current position.
        /// </summary>
        private void ReturnToOriginPos()
        {
            StopCoroutine("IEAnchoredPosMove");
            StartCoroutine("IEAnchoredPosMove");
        }

        /// <summary>
        /// Lerps from where the cell is to m_v3OriginPos over m_Trs2OriginPosTime. The loop exits
        /// only after a frame whose elapsed time passed the limit, and Clamp01 makes that frame's
        /// progress 1, so the cell lands exactly on the origin. With 0.1 s at 60 fps, that is about
        /// six steps.
        /// </summary>
        private IEnumerator IEAnchoredPosMove()
        {
            m_IsMove = true;
            WaitForEndOfFrame m_WaitForEndOfFrame = new WaitForEndOfFrame();
            float startTime = Time.time;
            float lerpProgress = 0;
            Vector2 tempAnchorPos = m_trsRectSelf.anchoredPosition;
            
            while (Time.time - startTime <= m_Trs2OriginPosTime)
            {
                yield return m_WaitForEndOfFrame;
                lerpProgress = Mathf.Clamp01((Time.time - startTime)/m_Trs2OriginPosTime);
                m_trsRectSelf.anchoredPosition = Vector2.Lerp(tempAnchorPos, m_v3OriginPos, lerpProgress);
            }
            m_IsMove = false;
            m_imgShipBgInUse.enabled = true;           
            CloseShipShdowInUse();
        }

        #endregion


        #region 船阴影部分
        private ShipShdowInUI m_ShipShdowInUI;
        /// <summary>
        /// Closes any earlier ghost first, so a cell has at most one; the new ghost shows this ship
        /// at the cell's world position.
        /// </summary>
        private void CreatShipShdowInUse()
        {
            CloseShipShdowInUse();
            m_ShipShdowInUI = TSingleton<ShipShdowInUIMgr>.S.OpenShipShdowPanel();
            m_ShipShdowInUI.SetContent(ShipId, false, transform.position);
        }
        /// <summary>
        /// Returns the ghost to its manager and forgets it; with no ghost, it does nothing.
        /// </summary>
        public void CloseShipShdowInUse()
        {
            if (m_ShipShdowInUI != null)
            {
                TSingleton<ShipShdowInUIMgr>.S.CloseShipShdowInUse(m_ShipShdowInUI);
                m_ShipShdowInUI = null;
            }
        }

        #endregion


        #region 船移动的控制整体逻辑
        private Vector2 m_v3LocalOffset = Vector2.zero;
        bool m_bispressdown;
        /// <summary>
        /// Tracks whether the pointer is held on this cell.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            m_bispressdown = true;
        }
        public void OnPointerUp(PointerEventData eventData)
        {
            m_bispressdown = false;
        }
        #endregion

        /// <summary>
        /// 松手之后  
        ///   1.  索引到哈容器   判断容器是否空  若为空  则服用此船
        ///                      若不为空   则判断是否是可合成牌      若是合成牌则合成
        /// </summary>
        /// <param name="gesture"></param>
        private void DealwithRelease(Gesture gesture)
        {
            // Each branch either hands the ship on and sends OnRemoveShipFromWorld with (ShipId,
            // ShipUUId), or slides the cell back. ShipInUseMgr handles that event by dropping the
            // ship from the strip.
            ShipMergeBtnContainer _ShipMergeBtnContainer = TMonoSingleton<ShipMergeBtnContainerMgr>.S.GetHoverMergeBtnContainer(gesture.position);
            if (_ShipMergeBtnContainer != null)
            {
                if (!_ShipMergeBtnContainer.IsFilled)
                {
                    // An empty container gets a fresh button for this ship id.
                    ShipMergeBtn _ShipMergeBtn = TMonoSingleton<ShipMergeBtnContainerMgr>.S.SpawnMergedBtn(ShipId);
                    _ShipMergeBtnContainer.Release(true);
                    _ShipMergeBtnContainer.Fill(_ShipMergeBtn);
                    CloseShipShdowInUse();
                    TSingleton<Ixberex.EventSystem>.S.Send(EventID.OnRemoveShipFromWorld, ShipId, ShipUUId);
                }
                else
                {
                    if (_ShipMergeBtnContainer.ShipMergeBtn.ShipID.Equals(ShipId))
                    {
                        bool _blnFirstMerge = TMonoSingleton<ShipMergeBtnContainerMgr>.S.IsFirstMergeSimilarShip(ShipId + 1);//考虑小船合成三个  船完全消失 才会是true    小船三个合两个为false
                        // Only an equal id merges, into the next id (ShipId + 1); a refused merge
                        // slides the cell back.
                        bool _blnCanMerge = _ShipMergeBtnContainer.MergeNewShip(ShipId + 1, _blnFirstMerge);
                        if (!_blnCanMerge)
                        {//不能合成回到规定地方

                            ReturnToOriginPos();
                        }
                        else
                        {
                            TSingleton<Ixberex.EventSystem>.S.Send(EventID.OnRemoveShipFromWorld, ShipId, ShipUUId);
                            GameDataMgr.S.SendEvent(EventID.OnDragShipFromWorldToMergeContainer);
                            CloseShipShdowInUse();
                            // When the merge was not a first merge, the container's button stops
                            // taking clicks.
                            if (!_blnFirstMerge)
                            {
                                _ShipMergeBtnContainer.ShipMergeBtn.m_IsCanClick = false;
                            }
                        }
                    }
                    else
                    {
                        ReturnToOriginPos();
                    }
                }
            }
            else
            {

                // Outside every container, the garbage area discards the ship; anywhere else, the
                // cell slides back.
                if (TMonoSingleton<ShipMergeBtnContainerMgr>.S.IsInGarbageContent(gesture.position))
                {
                    CloseShipShdowInUse();
                    TSingleton<Ixberex.EventSystem>.S.Send(EventID.OnRemoveShipFromWorld, ShipId, ShipUUId);
                    GameDataMgr.S.GetShipInUseData().OnShipInWorldChange();
                }
                else
                {
                    ReturnToOriginPos();
                }
            }

        }



        #region 点击进入进入 飞到 容器界面当中
        /// <summary>
        /// Trapped ships ignore taps and play no sound. Otherwise the click sound plays whether or
        /// not a container took the ship.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsMonsterTrapped())
                return;
            int nIndex;
            if (TMonoSingleton<ShipMergeBtnContainerMgr>.S.JudgeAndSpawnShipInContainer(ShipId, out nIndex))
            {
                Vector3 v3EndPos = TMonoSingleton<ShipMergeBtnContainerMgr>.S.m_ShipMergeBtnContainerDic[nIndex].RectTrsPos;
                CreatShipShdowInUse();
                m_trsRectSelf.SetAsLastSibling();
                TMonoSingleton<ShipInUseMgr>.S.m_ShipUILstRectTrs.SetAsLastSibling();
                m_imgShipBgInUse.enabled = false;
                // DOKill stops tweens still running on this rect, so two flights never compete.
                m_trsRectSelf.DOKill();
                // The ship is kept as tapped: the strip may re-bind this cell during the flight.
                int shipId = ShipId, shipUid = ShipUUId;
                // nIndex was filled by JudgeAndSpawnShipInContainer; the container's button is
                // shown only once the flight ends.
                m_trsRectSelf.DOMove(v3EndPos, m_Trs2OriginPosTime).OnComplete(() => {

                    CloseShipShdowInUse();
                    m_imgShipBgInUse.enabled = true;
                    TSingleton<Ixberex.EventSystem>.S.Send(EventID.OnRemoveShipFromWorld, shipId, shipUid);
                    TMonoSingleton<ShipMergeBtnContainerMgr>.S.m_ShipMergeBtnContainerDic[nIndex].ShipMergeBtn.gameObject.SetActive(true);
                });
            }
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
        }
        #endregion

    }
}
