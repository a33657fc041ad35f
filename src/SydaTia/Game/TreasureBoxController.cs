/*
 * Makes a treasure box tappable. Init registers it as a touch observer, builds its TreasureBoxData
 * reward values and its view, and finds the main camera. A touch start that is not over UI, while
 * only the main top UI is open, is raycast from that camera. A hit on this box computes scaled
 * rewards and opens the reward panel through UIMgr. The box unregisters from InputMgr when
 * destroyed.
 */
using UnityEngine;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using Ixberex;

namespace SydaTia.Game
{
    public class TreasureBoxController : EntityController, IInputObserver
    {
        public enum BoxType
        {
            Small,//常规宝箱
            Big   //稀有宝箱
        }

        /// <summary>
        /// TreasureBoxData reads this in InitData to pick the rewards, so it must be set before
        /// Init runs.
        /// </summary>
        public BoxType m_BoxType;

        private TreasureBoxData m_TreasureBoxData;
        private TreasureBoxView m_TreasureBoxView;
        private Camera m_MainCamera;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Init()
        {
            TMonoSingleton<InputMgr>.S.AddTouchObserver(this);

            m_TreasureBoxData = new TreasureBoxData(this);
            m_TreasureBoxData.InitData();

            m_TreasureBoxView = GetComponent<TreasureBoxView>();
            m_TreasureBoxView.Init();

            SetMainCamera();
        }

        private void OnDestroy()
        {
            TMonoSingleton<InputMgr>.S.RemoveTouchObserver(this);
        }

        private void SetMainCamera()
        {
            m_MainCamera = FindObjectOfType<MainCamera>().GetComponent<Camera>();
        }

        protected override void SetInterestEvent()
        {

        }

        public void On_TouchStart(Gesture gesture)
        {
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            if (!TMonoSingleton<UIMgr>.S.IsOnlyExistMainTopUI())
            {
                return;
            }

            var ray = m_MainCamera.ScreenPointToRay(gesture.position);
            RaycastHit hit;
            // Physics.Raycast reports only the nearest collider, so another object in front of the
            // box takes the tap instead.
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform == transform)
                {
                    Collected();
                }
            }
        }

        public void On_TouchDown(Gesture gesture)
        {

        }

        public void On_TouchUp(Gesture gesture)
        {

        }

        public void On_Drag(Gesture gesture, bool isTouchStartFromUI)
        {

        }

        public void On_LongTap(Gesture gesture)
        {

        }

        private void Collected()
        {
            m_TreasureBoxView.PlayCollectedAnim();
            var rate = 1f + GameDataMgr.S.GetPlayerInfoData().GetTreasureScale();
            Log.w("===========treasure scale============"+ rate);
            // Gold grows with total income per second plus one; example: RewardGold 10, income 50
            // and rate 1.2 give (long)(10 * 51 * 1.2) = 612.
            var gold = (long)(m_TreasureBoxData.RewardGold * (1L + TMonoSingleton<ShipsMgr>.S.GetTotalIncomePerSec()) * rate);
            // Diamonds are rounded down after scaling, while TP is passed on unscaled.
            var diamond = Mathf.FloorToInt(m_TreasureBoxData.RewardDiamond * rate);
            var tp = m_TreasureBoxData.RewardTP;
            TMonoSingleton<UIMgr>.S.OpenDependPanel(UIID.MainTopPanel, UIID.TreasureBoxRewardPanel, null, RewardPanelType.TreasureBox, diamond, gold, tp);
            Log.w("=============open treasure box panel !!!==============");
        }
    }

}
