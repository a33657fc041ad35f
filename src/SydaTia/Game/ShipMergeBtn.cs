/*
 * Turns a ship icon in the merge bar into a draggable button with three stages. A pointer-down
 * selects the button and opens a shadow at its home slot. Touch-down callbacks then move it under
 * the finger, and touch-up hands the drop to its current container. The container decides whether
 * the ship goes to the world, merges, moves, is discarded or flies back. The button keeps the
 * index of its container through the Container setter and its home position through OriginPos.
 * Both must be set by the container's Fill before a drag is handled, and ReturnToOriginPos needs
 * the shadow opened in OnPointerDown.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class ShipMergeBtn : EventObj, IInputObserver, IPointerDownHandler
    {
        /// <summary>
        /// Sibling index captured once in Init.
        /// </summary>
        private int SiblingIndex;
        private ShipMergeBtnContainer m_Container;
        private bool m_IsSelected;
        /// <summary>
        /// False until the first follow step after a pointer-down, so the finger-to-button offset
        /// is measured once per drag.
        /// </summary>
        private bool m_IsCalculateOffset;

        /// <summary>
        /// Cleared while this button is the target of a running merge effect and set again by
        /// SetShipShowPro, so only a fully shown button can be picked up.
        /// </summary>
        [HideInInspector]
        public bool m_IsCanClick;
        /// <summary>
        /// True while the return tween runs, and OnPointerDown ignores presses during that time.
        /// </summary>
        private bool m_IsMove;
        [HideInInspector]
        public RectTransform m_RectTransform;

        /// <summary>
        /// Shadow opened on pointer-down. It is non-null only between OnPointerDown and
        /// CloseShipShdowInUse, and ReturnToOriginPos relies on it.
        /// </summary>
        private ShipShdowInUI m_ShipShdowInUI;
        private Vector3 m_OriginPos;

        public Image m_imgShipIcon;
        public Text m_textLvl;

        //拖动偏差值相关
        private Canvas canvas;
        RectTransform canvasRectTransform;
        private Vector2 m_v2DragOffset = Vector2.zero;
        private Vector2 m_v2IconOffset = new Vector2(0,40); //为了避免我因为大拇指遮住了按钮，手机手机按钮向上偏移 40像素 
        
        [HideInInspector]
        public TDShip m_cTDShip;
        //船只Id
        private int m_ShipId = 1;
        //船只容器Index
        private int m_ContainerIndex = -1;
        /// <summary>
        /// Duration in seconds of the DOMove back to the home slot.
        /// </summary>
        private float m_Trs2OriginPosTime = 0.1f;
        //当前船只容器是否是最大级别船只
        private bool m_IsMaxShip = false;

        /// <summary>
        /// Caches the container's m_Index so hint and drop code can name the source slot; a null
        /// container resets the index to -1.
        /// </summary>
        public ShipMergeBtnContainer Container
        {
            set
            {
                if (value != null)
                {
                    m_ContainerIndex = value.m_Index;
                }
                else
                {
                    m_ContainerIndex = -1;
                }
                m_Container = value;
            }
        }

        public int ShipID
        {
            get
            {
                return m_ShipId;
            }
            set
            {
                m_ShipId = value;
            }
        }
        public bool IsMaxShip
        {
            get
            {
                return m_IsMaxShip;
            }
            set
            {
                m_IsMaxShip = value;
            }
        }
        /// <summary>
        /// Init runs here only if SetShipShowPro has not already run it, because both guard on
        /// m_RectTransform being null.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            if (m_RectTransform == null)
            {
               Init();
            }
        }
        private void Start()
        {
         
            // Registers for EasyTouch callbacks, which drive On_TouchDown and On_TouchUp.
            Ixberex.TMonoSingleton<InputMgr>.S.AddTouchObserver(this);
        }

        private void Init()
        {
            canvas = GameObject.FindObjectOfType<MainGamePanel>().GetComponent<Canvas>();
            canvasRectTransform = canvas.transform as RectTransform;
            m_RectTransform = GetComponent<RectTransform>();
            SiblingIndex = m_RectTransform.GetSiblingIndex();
        }

        public Vector3 OriginPos
        {
            set
            {
                m_OriginPos = value;
            }
        }

        /// <summary>
        /// Loads the ship row for ShipID, sets its sprite at native size and then shrinks the rect
        /// to 30%; for example a 200x100 sprite ends at 60x30. ShipID must be set before this call.
        /// </summary>
        public void SetShipShowPro()
        {
            if (m_RectTransform==null)
            {
                Init();
            }
            m_cTDShip = TDShipTable.GetShipData(ShipID);
            m_imgShipIcon.sprite =Ixberex.TMonoSingleton<SpriteLoader>.S.GetSpriteByName(m_cTDShip.imageAsset);
            m_imgShipIcon.SetNativeSize();
            m_RectTransform.sizeDelta = m_RectTransform.sizeDelta*0.3f; 
            m_IsCanClick = true;

        }
        public void SetLvlTxtEnable(bool isEnable)
        {
            m_textLvl.enabled = isEnable;
        }

        /// <summary>
        /// The level label shows ShipID modulo 1000; for example an ID of 2005 shows "Lv: 5".
        /// </summary>
        public void SetIsMaxShip(bool isMaxShip)
        {
            IsMaxShip = isMaxShip;
            if (!isMaxShip)
            {
                m_textLvl.text = "Lv: " + ((ShipID)%1000); 
            }
            else
            {
                m_textLvl.text = "MAX";
            }
        }
        #region EasyTouch事件
        public void On_LongTap(HedgehogTeam.EasyTouch.Gesture gesture)
        {

        }

        public void On_Drag(HedgehogTeam.EasyTouch.Gesture gesture, bool isTouchStartFromUI)
        {

        }
        /// <summary>
        /// Acts only while selected: each touch-down callback hides the level label and moves the
        /// button to the finger.
        /// </summary>
        public void On_TouchDown(HedgehogTeam.EasyTouch.Gesture gesture)
        {
            if (m_IsSelected)
            {
                SetLvlTxtEnable(false);
                FollowTouchMove(gesture.position);
            }
        }
        /// <summary>
        /// Works only when the canvas renders in ScreenSpaceCamera mode. On the first step the
        /// offset keeps the grab point; for example, with the button at (120,180) and the finger at
        /// (100,200), the offset is (20,-20). Moving the finger to (150,250) then places the button
        /// at (150,250)+(20,-20)+(0,40) = (170,270).
        /// </summary>
        private void FollowTouchMove(Vector3 pos)
        {
            if (canvas.renderMode == RenderMode.ScreenSpaceCamera)
            {
                Vector2 movePos;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, pos, canvas.worldCamera, out movePos);
                if (!m_IsCalculateOffset)
                {
                    m_IsCalculateOffset = true;
                    m_v2DragOffset = m_RectTransform.anchoredPosition - movePos;
                }
                m_RectTransform.anchoredPosition = movePos + m_v2DragOffset + m_v2IconOffset;
            }
        }
        public void On_TouchStart(HedgehogTeam.EasyTouch.Gesture gesture)
        {

        }
        public void On_TouchUp(HedgehogTeam.EasyTouch.Gesture gesture)
        {
            HandleTouchUp(gesture.position);
        }
        #endregion

        /// <summary>
        /// A nonzero guideStepType forces handling even without a selection. Step 1 moves or merges
        /// the ship straight into container 1, while step 2 passes on to HandleMerge, where it
        /// skips the full-screen UI check.
        /// </summary>
        public void HandleTouchUp(Vector2 fingerPos, byte guideStepType = 0)
        {
            if (m_IsSelected || guideStepType != 0)
            {
                // Hints are hidden and the selection cleared before the container acts, because
                // the container may recycle this button.
                GameDataMgr.S.SendEvent(EventID.OnEndMoveShipIcon);
                TMonoSingleton<ShipMergeBtnContainerMgr>.S.SetShipMergeTiShiActive(ShipID, m_ContainerIndex,false);
                m_IsSelected = false;
                //放船
                if (guideStepType == 1)
                {
                    m_Container.MergeShip(this, TMonoSingleton<ShipMergeBtnContainerMgr>.S.GetContainerByIndex(1));
                }
                //合并船只
                else
                {
                    m_Container.HandleMerge(fingerPos, this, guideStepType);
                }
            }            
        }

        /// <summary>
        /// Draws this button and the whole merge bar above their siblings, so the dragged icon
        /// stays on top.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (m_IsMove || !m_IsCanClick)
            {
                return;
            }
            GameDataMgr.S.SendEvent(EventID.OnBeginMoveShipIcon);
            m_RectTransform.SetAsLastSibling();
            TMonoSingleton<ShipMergeBtnContainerMgr>.S.SetAsLastSibling();
            TMonoSingleton<ShipMergeBtnContainerMgr>.S.SetShipMergeTiShiActive(ShipID, m_ContainerIndex,true);

            //打开该物体下方的船只影子
            CloseShipShdowInUse();
            m_ShipShdowInUI  = TSingleton<ShipShdowInUIMgr>.S.OpenShipShdowPanel();
            m_ShipShdowInUI.SetContent(ShipID, true, m_OriginPos);
           
            m_IsSelected = true;
            // Forces FollowTouchMove to measure a new offset for this drag.
            m_IsCalculateOffset = false;
            Ixberex.TMonoSingleton<Ixberex.AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
        }

        /// <summary>
        /// Does nothing when no shadow is open. DOKill stops any running tween on the rect before
        /// the move home starts.
        /// </summary>
        public void ReturnToOriginPos()
        {
            if (m_ShipShdowInUI!=null)
            {
                m_IsMove = true;               
                m_RectTransform.DOKill();
                m_RectTransform.DOMove(m_OriginPos, m_Trs2OriginPosTime).OnComplete(()=> { DOMoveOnComplete(); });
            }   
        }

        /// <summary>
        /// Runs when the tween ends: it unlocks input, shows the label again and releases the
        /// shadow.
        /// </summary>
        private void DOMoveOnComplete()
        {
            m_IsMove = false;
            SetLvlTxtEnable(true);
            CloseShipShdowInUse();
        }
        public void CloseShipShdowInUse()
        {
            if (m_ShipShdowInUI!=null)
            {
                TSingleton<ShipShdowInUIMgr>.S.CloseShipShdowInUse(m_ShipShdowInUI);
                m_ShipShdowInUI = null;
            }
        }




        protected override void SetInterestEvent()
        {
          
        }
    }
}
