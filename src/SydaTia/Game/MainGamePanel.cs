/*
 * Runs the main game screen. It wires the ship list, boost, shop and talent buttons to open their
 * panels through UIMgr with UIID.Mask, shows the TP count, and reacts to global game events.
 * OnUIInit registers the button listeners and six event subscriptions through InitBtns, and
 * BeforeDestroy removes the same ones, so the two lists must stay in step. HandleEvent dispatches
 * by event ID. A bought ship goes to BuyNewShip, which fills the first free container with a new
 * merge button and shows the button when its spawn effect calls back. TP changes refresh the label
 * and switch the skeleton animation.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SydaTia.Game
{
    /// <summary>
    /// 主游戏界面
    /// </summary>
    public class MainGamePanel : AbstractPanel
    {
        #region Private Variable
        /// <summary>
        /// TP的个数
        /// </summary>
        [SerializeField]
        private Text m_TPValue;

        /// <summary>
        /// 船队列表按钮
        /// </summary>
        [SerializeField]
        private Button m_BoatListBtn;

        /// <summary>
        /// 快速经营按钮
        /// </summary>
        [SerializeField]
        private Button m_BoostBtn;

        /// <summary>
        /// 打开商店的按钮
        /// </summary>
        [SerializeField]
        private Button m_ShopBtn;

        /// <summary>
        /// 打开天赋的按钮
        /// </summary>
        [SerializeField]
        private Button m_TalentBtn;

        /// <summary>
        /// 打开新手引导的按钮
        /// </summary>
        [SerializeField]
        private Button m_GuideBtn;

        /// <summary>
        /// 管理船icon点击合成容器的脚本
        /// </summary>
        [SerializeField]
        private ShipMergeBtnContainerMgr m_ShipIconMergeBtnContainerMgr;

        /// <summary>
        /// 船队列表管理
        /// </summary>
        [SerializeField]
        private ShipInUseMgr m_cShipInUseMgr;

        /// <summary>
        /// 播放骨骼动画
        /// </summary>
        [SerializeField]
        private PlaySkeletonAnim m_PlaySkeletonAnim;
        /// <summary>
        /// 管理使用中的船的数据
        /// </summary>
        private ShipInUseData m_cShipInUseData;
        /// <summary>
        /// Used only in InitBtns, to hide the GuaiWu button.
        /// </summary>
        [SerializeField]
        private GamePanelRightCtrl m_GamePanelRightCtrl;
        /// <summary>
        /// The four edge groups that MoveUI2Out slides off by 500 units and MoveUI2InSide returns
        /// to local position 0.
        /// </summary>
        [SerializeField]
        private RectTransform m_RectTrdUp;
        [SerializeField]
        private RectTransform m_RectTrdDown;
        [SerializeField]
        private RectTransform m_RectTrdLeft;
        [SerializeField]
        private RectTransform m_RectTrRight;

        #endregion Private Variable

        #region Override
        /// <summary>
        /// UI初始化
        /// </summary>
        protected override void OnUIInit()
        {
            base.OnUIInit();

            InitBtns();
            // Sets the label once from saved talent data; later changes arrive through the
            // OnAddTPCount event.
            m_TPValue.text = GameDataMgr.S.GetTalentData().m_TPCount.ToString();
            // Passes this panel to the ship-in-use manager; OnPanelOpen later calls its
            // OpenUIPanel.
            m_cShipInUseMgr.OnInit(this);
        }

        /// <summary>
        /// 打开面板
        /// </summary>
        /// <param name="args"></param>
        protected override void OnPanelOpen(params object[] args)
        {
            // Hides the guide button when the panel opens; an OnShowGuideBtn event with true as
            // its first parameter shows it again.
            m_GuideBtn.gameObject.SetActive(false);
            m_cShipInUseData = GameDataMgr.S.GetShipInUseData();
            m_cShipInUseMgr.OpenUIPanel();
        }

        private void OnClickBoostBtn()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));

            TMonoSingleton<UIMgr>.S.OpenDependPanel(UIID.Mask, UIID.QuickOperationPanel, null, 1, null);
        }

        /// <summary>
        /// 点击商店按钮
        /// </summary>
        private void OnClickShopBtn()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
            // The callback receives the opened panel, casts it to ShopPanel and selects toggle 0,
            // so the shop opens on that toggle.
            TMonoSingleton<UIMgr>.S.OpenDependPanel(UIID.Mask, UIID.ShopPanel, (shopPanel) =>
            {
                ((ShopPanel)shopPanel).ChangeToggle(0);
            }, 1, null);
        }

        /// <summary>
        /// 保存TP引导已经显示
        /// </summary>
        private void SaveTPGuide()
        {
            string str = PlayerPrefs.GetString("TPGuideShowed", "false");

            // bool.Parse accepts only "true" or "false" in any letter case, so a stored string
            // other than these makes this line throw a FormatException.
            bool b = bool.Parse(str);

            // The key is written only once; after that the stored "true" makes later calls read it
            // and skip the write.
            if (!b)
            {

                PlayerPrefs.SetString("TPGuideShowed", "true");
            }
        }

        /// <summary>
        /// 点击天赋按钮
        /// </summary>
        private void OnClickTalentBtn()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
            TMonoSingleton<UIMgr>.S.OpenDependPanel(UIID.Mask, UIID.TalentPanel, null);

            SaveTPGuide();
        }

        /// <summary>
        /// 船队列表按钮
        /// </summary>
        private void OnClickShipListButton()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
            TMonoSingleton<UIMgr>.S.OpenDependPanel(UIID.Mask, UIID.ShipListPanel, null);
        }
        /// <summary>
        /// 处理事件
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="param"></param>
        private void HandleEvent(int eventId, params object[] param)
        {
            switch ((EventID)eventId)
            {
                //购买新船
                case EventID.OnNewShipBought:
                    // BuyNewShip reads the ship ID from param[1], so the sender must pass at least
                    // two parameters, with an int in the second.
                    BuyNewShip(param);
                    break;
                //当TP数量增加时
                case EventID.OnAddTPCount:
                    m_TPValue.text = GameDataMgr.S.GetTalentData().m_TPCount.ToString();
                    // Example: a count of 0 loops Anim1 and any positive count loops Anim2. The
                    // label is rewritten on every event, even when the count has not changed.
                    if (GameDataMgr.S.GetTalentData().m_TPCount > 0)
                    {
                        m_PlaySkeletonAnim.PlayAnimByType(AnimType.Anim2, true);
                    }
                    else
                    {
                        m_PlaySkeletonAnim.PlayAnimByType(AnimType.Anim1, true);
                    }
                    break;
                //解锁了新的世界
                case EventID.OnNewWorldUnlocked:
                    // Both clears go through the singleton instances, not through this panel's
                    // serialized manager fields.
                    TMonoSingleton<ShipMergeBtnContainerMgr>.S.ClearShipMergeBtnInContainer();
                    TMonoSingleton<ShipInUseMgr>.S.ClearShipItemInScroll();
                    break;
                // The zoom events are subscribed but need no action; these empty cases keep them
                // out of the default error log.
                case EventID.OnCameraZoomIn:
                    break;
                case EventID.OnCameraZoomOut:
                    break;
                //显示引导按钮
                case EventID.OnShowGuideBtn:
                    // Casts the first parameter straight to bool, so a missing parameter or a
                    // non-bool value throws here.
                    bool b = (bool)param[0];
                    m_GuideBtn.gameObject.SetActive(b);
                    break;
                default:
                    Log.e("(EventID)eventId = " + (EventID)eventId);
                    break;
            }
        }

        /// <summary>
        /// 购买新船
        /// </summary>
        /// <param name="param"></param>
        public void BuyNewShip(params object[] param)
        {
            //允许添加的ship合成容器
            ShipMergeBtnContainer container =
                m_ShipIconMergeBtnContainerMgr.GetFirstContainerNotFilled();
            //if null，没有地方放置船icon
            if (container == null)
            {
                // With no free container, the method returns before spawning anything or calling
                // OnShipInUseChanged.
                Log.i("Container is full, can't add ShipMergeBtn any more.");
                return;
            }

            //获取购买的shipid
            int newShipId = (int)param[1];

            //生成的ShipMergeBtn
            ShipMergeBtn mergeBtn =
                TMonoSingleton<ShipMergeBtnContainerMgr>.S.SpawnMergedBtn(newShipId);
            // The button is linked and the container filled at once, not when the effect ends;
            // only the button's visibility waits for the effect.
            mergeBtn.Container = container;

            //填充容器
            container.Fill(mergeBtn);
            // The button stays hidden until the spawn effect invokes m_delegate.
            mergeBtn.gameObject.SetActive(false);

            //生成特效
            ShipMergeEff shipMergeBtnEff = TSingleton<UILoader>.S
                  .SpawnShipMergeEff().GetComponent<ShipMergeEff>();
            // Passes one less than the ship ID, so bought ship 3 gives 2, along with the
            // container's RectTrsPos and the BuyNewShip merge type.
            shipMergeBtnEff.SetShipMerge(newShipId - 1, container.RectTrsPos, ShipMergeType.BuyNewShip);
            // The lambda ignores the ship ID it receives and only shows the captured button.
            shipMergeBtnEff.m_delegate += (shipid) =>
            {
                mergeBtn.gameObject.SetActive(true);
            };
            //触发显示船
            GameDataMgr.S.GetShipInUseData().OnShipInUseChanged();
        }


        /// <summary>
        /// 注册按钮监听
        /// </summary>
        private void InitBtns()
        {
            // Listeners are added without clearing earlier ones, so a second InitBtns call would
            // make each click run twice.
            m_BoatListBtn.onClick.AddListener(OnClickShipListButton);
            m_BoostBtn.onClick.AddListener(OnClickBoostBtn);
            m_ShopBtn.onClick.AddListener(OnClickShopBtn);
            m_TalentBtn.onClick.AddListener(OnClickTalentBtn);

            m_GamePanelRightCtrl.SetGuaiWuBtnActive(false);

            // Events are registered here at UI init and removed in BeforeDestroy, so the panel
            // reacts while closed but not after destruction.
            TSingleton<EventSystem>.S.Register(
                EventID.OnNewShipBought, HandleEvent);
            TSingleton<EventSystem>.S.Register(
                EventID.OnAddTPCount, HandleEvent);
            TSingleton<EventSystem>.S.Register(
                EventID.OnNewWorldUnlocked, HandleEvent);
            TSingleton<EventSystem>.S.Register(
                EventID.OnCameraZoomOut, HandleEvent);
            TSingleton<EventSystem>.S.Register(
               EventID.OnCameraZoomIn,
               HandleEvent);
            TSingleton<EventSystem>.S.Register(
              EventID.OnShowGuideBtn,
              HandleEvent);
        }

        /// <summary>
        /// Befor destroy  取消按钮监听
        /// </summary>
        protected override void BeforeDestroy()
        {
            // base.BeforeDestroy runs twice, here and at the end.
            base.BeforeDestroy();
            // RemoveAllListeners drops every listener added from script on these buttons, not only
            // the ones InitBtns added.
            m_BoatListBtn.onClick.RemoveAllListeners();
            m_BoostBtn.onClick.RemoveAllListeners();
            m_ShopBtn.onClick.RemoveAllListeners();
            m_TalentBtn.onClick.RemoveAllListeners();

            // Removes exactly the six subscriptions made in InitBtns, with the same handler.
            TSingleton<EventSystem>.S.UnRegister(
                EventID.OnNewShipBought, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(
                EventID.OnAddTPCount, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(
                EventID.OnNewWorldUnlocked, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(
               EventID.OnCameraZoomOut,
               HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(
               EventID.OnCameraZoomIn,
               HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(
               EventID.OnShowGuideBtn,
               HandleEvent);

            base.BeforeDestroy();
        }


        private void MoveUI2Out()
        {
            // Kills any running tweens on the four groups first, so an outward move and an inward
            // move never run together on one transform.
            DoKill();
            // Each group moves 500 local units away from the centre along its own axis in 0.4
            // seconds: up and right go positive, down and left go negative.
            m_RectTrdUp.DOLocalMoveY(500, 0.4f);
            m_RectTrdDown.DOLocalMoveY(-500, 0.4f);
            m_RectTrdLeft.DOLocalMoveX(-500, 0.4f);
            m_RectTrRight.DOLocalMoveX(500, 0.4f);
        }
        private void DoKill()
        {
            m_RectTrdUp.DOKill();
            m_RectTrdDown.DOKill();
            m_RectTrdLeft.DOKill();
            m_RectTrRight.DOKill();
        }

        private void MoveUI2InSide()
        {
            DoKill();
            // Returns each group to local 0 on its axis over the same 0.4 seconds.
            m_RectTrdUp.DOLocalMoveY(0, 0.4f);
            m_RectTrdDown.DOLocalMoveY(0, 0.4f);
            m_RectTrdLeft.DOLocalMoveX(0, 0.4f);
            m_RectTrRight.DOLocalMoveX(0, 0.4f);
        }
        #endregion Override
    }
}
