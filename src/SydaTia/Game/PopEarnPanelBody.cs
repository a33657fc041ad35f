/*
 * Offline-earnings body that computes a gold reward from the ships in use and the offline time.
 * The player can take it once, twice by watching a rewarded ad, or three times by paying diamonds.
 * Init wires the ad and mask buttons once, while OnShow recalculates m_Reward and rebuilds the
 * diamond button. Every path ends in HideAndGetReward, which multiplies the reward, sends the gold
 * event and closes the panel. While enabled, it is also registered as a touch observer whose
 * handlers do nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using HedgehogTeam.EasyTouch;
using Firebase.Analytics;

namespace SydaTia.Game
{
    public class PopEarnPanelBody : EventObj, IInputObserver
    {
        [SerializeField]
        Button m_BtnAdToDouble;
        [SerializeField]
        Button m_BtnMask;

        //diamond button
        [SerializeField]
        Button m_BtnDiamond;
        [SerializeField]
        Text m_TextReward;
        [SerializeField]
        Image m_DisableBtnImage;
        [SerializeField]
        Text m_CostDiamondText;
        /// <summary>
        /// The cost is read from the config table on each access, so the label, the affordability
        /// check and the charge all use the current value.
        /// </summary>
        private int DiamondCost
        {
            get
            {
                return (int)TDGlobalConfigTable.GetTripleOfflineIncomeDiamond();
            }
        }
        long m_Reward;

        [SerializeField]
        PlaySkeletonGraphic m_PlaySkeletonGraphic;

        public void Init()
        {
            m_CostDiamondText.text = DiamondCost.ToString();
            m_BtnAdToDouble.onClick.AddListener(() =>
            {
                // The ad is shown only when one is ready; otherwise the click just logs and the
                // reward waits for another button.
                bool isReadyAd = TSingleton<AdsMgrExtend>.S.AdsIsReadyByName();
                if (isReadyAd)
                {
                    AdDisplayer.Builder()
                         .SetOnAdShowResultCallback(OnAdFinishedEvent)
                         .SetForceShow(true)
                         .SetPlacementID("ShopReward")
                         .Show("ShopReward");
                }
                else
                {
                    Log.w("Reward0 =" + isReadyAd);
                }
                
            });

            //mask button
            m_BtnMask.onClick.AddListener(() =>
            {
                // Closing through the mask grants the base reward with multiplier 1.
                this.CallWithDelay(() => {
                    HideAndGetReward(1);
                    
                });
            });
        }

        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // The reward is doubled only when the ad both showed and granted its reward; any other
            // result leaves the panel open.
            if (isShowSuccess&&isRewardSuccess)
            {
                HideAndGetReward(2);
            }else
            {
                Log.i("isShowSuccess = "+ isShowSuccess + "  isRewardSuccess= " + isRewardSuccess + "  rewardID=" + rewardID);
            }
        }

        public void OnShow(int time)
        {
            CalculateReward(time);
            InitWidgets();
        }

        void CalculateReward(int time)
        {
            // The reward starts at 1, so with no ships in use it stays 1. Time is capped by the
            // player level's offlineTimeLimit, and each ship adds income × 0.8 × (1 + talent) ×
            // time. For example, income 100, talent 0.2 and time 600 under a limit of 3600 add
            // 57600.
            long reward = 1;
            ShipInUseData shipInUseData = GameDataMgr.S.GetShipInUseData();
            foreach (var shipItem in shipInUseData.m_ShipInWorldList)
            {
                //天赋影响
                float shipTalentRatio = GameDataMgr.S.GetTalentData().GetNormalOfflineProfitScale();
                int offlineTimeLimit = TDLevelTable.GetData((int)GameDataMgr.S.GetPlayerInfoData().m_Level).offlineTimeLimit;
                time = time < offlineTimeLimit ? time : offlineTimeLimit;
                TDShip tongDaShipData = TDShipTable.GetShipData(shipItem.m_ShipId);
                // Income is picked from incomeArray by the area unlock index m_NewGameIndex.
                int curIncome = tongDaShipData.GetDataInWorld(tongDaShipData.incomeArray, GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex);
                // The per-ship product and the sum are long, so large incomes or long times do not
                // overflow.
                reward += (long)(curIncome * 0.8 * (1f + shipTalentRatio) * time);
            }

            m_Reward = reward;
        }

        void InitWidgets()
        {
            m_BtnDiamond.interactable = true;
            m_DisableBtnImage.enabled = false;
            m_BtnDiamond.GetComponent<PopButton>().enabled = true;
            m_TextReward.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(m_Reward);
            // Each show adds the listener for its own check, so the earlier show's one goes first.
            m_BtnDiamond.onClick.RemoveAllListeners();
            // If the player can afford it, a click charges DiamondCost through a negative
            // OnAddDiamondCount event and grants triple the reward. Otherwise the button stays
            // clickable but shows the disabled image, turns PopButton off and only plays the
            // warning sound.
            if (CheckButtonEnable())
            {
                m_BtnDiamond.onClick.AddListener(() => 
                {
                    TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                    GameDataMgr.S.SendEvent(EventID.OnAddDiamondCount, -DiamondCost);
                    HideAndGetReward(3);
                    
                });
            }
            else
            {
                print("diamond count<3");
                m_DisableBtnImage.enabled = true;
                m_BtnDiamond.GetComponent<PopButton>().enabled = false;
                m_BtnDiamond.onClick.AddListener(() =>
                {
                    TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_WARNING));
                });
            }
        }

        bool CheckButtonEnable()
        {
            Log.w("===current diamond cost==="+DiamondCost+ "===my diamond count===" + GameDataMgr.S.GetPlayerInfoData().m_DiamondCount);
            // Equal counts pass, so a player holding exactly DiamondCost can pay.
            if (DiamondCost > (int)GameDataMgr.S.GetPlayerInfoData().m_DiamondCount)
            {
                return false;
            }

            return true;
        }

        void HideAndGetReward(int scale)
        {
            // m_Reward is scaled in place. OnShow recomputes it before each show, so the
            // multiplier applies to the base amount once per show.
            m_Reward = m_Reward * scale;
            SendEvent(EventID.OnAddGoldCount, m_Reward);
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.PopEarnPanel);
        }

        void OnEnable()
        {
            TMonoSingleton<InputMgr>.S.AddTouchObserver(this);
        }

        void OnDisable()
        {
            // Removal is skipped when the InputMgr singleton is null.
            if (TMonoSingleton<InputMgr>.S != null)
            {
                TMonoSingleton<InputMgr>.S.RemoveTouchObserver(this);
            }
        }

        public void On_Drag(Gesture gesture, bool isTouchStartFromUI)
        {
        }

        public void On_LongTap(Gesture gesture)
        {
        }

        public void On_TouchDown(Gesture gesture)
        {
        }

        public void On_TouchStart(Gesture gesture)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
        }

        public void On_TouchUp(Gesture gesture)
        {
        }

        protected override void SetInterestEvent()
        {
        }
    }
}
