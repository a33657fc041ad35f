/*
 * Reward popup for a collected treasure box. OnPanelOpen reads the box type and reward amounts
 * from its arguments and hands them to ChestPanelBody for display. The buttons grant the reward as
 * gold, diamond and TP events, then close through CloseCurSelfPanel, which also tells
 * TreasureBoxesMgr the box is collected. Small boxes get a close button, and big boxes get a
 * rewarded ad button instead.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SydaTia.Game
{
    public class ChestPanel : AbstractPanel
    {
        [SerializeField]
        private ChestPanelBody m_ChestPanelBody;
        [SerializeField]
        private Button m_BtnClose;
        [SerializeField]
        private Button m_BtnMask;
        [SerializeField]
        private Button m_BtnAD;

        private TreasureBoxController.BoxType m_BoxType;
        private int m_AddDiamondSum;
        private long m_AddCoinSum;
        private int m_AddTpSum;


        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_ChestPanelBody.Init();

            // Tapping the mask grants the reward for a small box, but dismisses any other box type
            // without a reward.
            m_BtnMask.onClick.AddListener(() =>
            {
                switch (m_BoxType)
                {
                    case TreasureBoxController.BoxType.Small:
                        AddReward();
                        CloseCurSelfPanel(true);
                        break;
                    default:
                        CloseCurSelfPanel(false);
                        break;
                }
            });

            m_BtnClose.onClick.AddListener(() =>
            {
                AddReward();
                CloseCurSelfPanel(true);
            });

            m_BtnAD.onClick.AddListener(() =>
            {
                // When no ad is ready, the tap does nothing and the panel stays open.
                bool isReady = AdsMgrExtend.S.AdsIsReadyByName();
                if (isReady)
                {
                    AdDisplayer.Builder()
                        .SetOnAdShowResultCallback(OnAdFinishedEvent).
                        SetForceShow(true).SetPlacementID("ShopReward").
                        Show("ShopReward");
                }
            });
        }

        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // The reward is given only when the ad both showed and reported a reward. Otherwise
            // the panel stays open.
            if (isShowSuccess && isRewardSuccess)
            {
                AddReward();
                CloseCurSelfPanel(true);
            }
        }

        private void CloseCurSelfPanel(bool isGetReward)
        {
            // The collected event carries 1 only when a reward was given, but the manager is told
            // in both cases.
            if (isGetReward)
            {
                SendEvent(EventID.OnTreasureBoxCollected, 1);
            }
            TreasureBoxesMgr.S.BoxCollected();
            CloseSelfPanel();
        }

        private void AddReward()
        {
            // Each resource is sent only when positive, so a zero amount produces no event.
            if (m_AddCoinSum > 0)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnAddGoldCount, m_AddCoinSum);
            }
            if (m_AddDiamondSum > 0)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnAddDiamondCount, m_AddDiamondSum);
            }
            if (m_AddTpSum > 0)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnAddTPCount, m_AddTpSum);
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // More than four arguments is only logged, and the extra ones are ignored.
            if (args.Length > 4)
            {
                Log.e("args.Length = " + args.Length);
            }
            // Unboxing needs exact types: args[0] must be a boxed byte, args[1] an int, args[2] a
            // long and the optional args[3] an int.
            m_BoxType = (TreasureBoxController.BoxType)(byte)args[0];
            m_BtnAD.gameObject.SetActive(m_BoxType == TreasureBoxController.BoxType.Big);
            m_BtnClose.gameObject.SetActive(m_BoxType == TreasureBoxController.BoxType.Small);
            m_AddDiamondSum = (int)args[1];
            m_AddCoinSum = (long)args[2];
            // TP is read only when there are exactly four arguments. With three it is 0, and
            // ChestPanelBody hides the TP row.
            m_AddTpSum = (args.Length == 4) ? (int)args[3] : 0;

            Log.w("m_AddDiamondSum = " + m_AddDiamondSum + " m_AddCoinSum= " + m_AddCoinSum+" m_AddTpSum= "+ m_AddTpSum);
            m_ChestPanelBody.OnShow(m_BoxType, m_AddDiamondSum, m_AddCoinSum, m_AddTpSum);
        }

        protected override void BeforeDestroy()
        {
            base.BeforeDestroy();
            m_BtnClose.onClick.RemoveAllListeners();
            m_BtnMask.onClick.RemoveAllListeners();
            m_BtnAD.onClick.RemoveAllListeners();
        }
    }
}
