/*
 * Runs the shop's prop tab: a rewarded-ad button that pays out seconds of ship income, a row of
 * gold packs bought with diamonds, and a row of tools that extend timed boosts in the player data.
 * InitAllItems wires the buttons, reads prices from the shop table and attaches looping particle
 * effects. All of those effects go into one list, so OnPanelClose can recycle them and drop the ad
 * listener. Opening the tab replays a staggered scale animation once per open, and closing the tab
 * lets it play again. Diamond and gold changes are sent as events instead of being written here.
 */
using SydaTia.Game;
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


[System.Serializable]
public class ShopPropTab : TabBase
{
    #region Fileds
    [Header("SetUI")]
    [SerializeField]
    private Button m_AdButton;

    [SerializeField]
    private Text m_AdText;

    [SerializeField]
    private List<PropGoldItem> m_GoldItems;

    [SerializeField]
    private List<PropToolItem> m_ToolItems;

    [SerializeField]
    private ShopPanel m_ParentPanel;

    /// <summary>
    /// Every effect created by AddEffect, on the ad button and on each gold item; OnPanelClose
    /// hands each back to EffectMgr and empties the list.
    /// </summary>
    private List<GameObject> m_GoldEffectList = new List<GameObject>();

    /// <summary>
    /// True while the tab is open; it keeps OnTabOpen from replaying the show animation until
    /// OnTabClose clears it.
    /// </summary>
    private bool m_IsOpen;

    #endregion



    #region Methods

    /// <summary>
    /// Called from Init and from ShopPanel's UI setup. Gold item i and tool item i are set up in
    /// the same pass, so the tool list must hold at least as many entries as the gold list. Each
    /// gold item adds its own effect through AddEffect with this tab as the owner.
    /// </summary>
    public void InitAllItems()
    {
        m_AdText.GetComponent<AutoTranslation>().SetKey("ShopPanel_ADsTitle");

        for (int i = 0; i < m_GoldItems.Count; i++)
        {
            m_GoldItems[i].Init(i,this);
            m_ToolItems[i].Init(i);
        }

        m_AdButton.onClick.AddListener(() =>
        {
            Debug.Log("ad button clicked");
            // Only a ready ad is shown; otherwise the click just logs and no event is sent.
            bool isReady = TSingleton<AdsMgrExtend>.S.AdsIsReadyByName();
            if (isReady)
            {
               
                AdDisplayer.Builder()
                    .SetOnAdShowResultCallback(OnAdFinishedEvent)
                     .SetForceShow(true)
                    .SetPlacementID("ShopReward")
                    .Show("ShopReward");
                // True marks the ad as in progress; the ad callback sends false when it ends,
                // rewarded or not.
                TSingleton<EventSystem>.S.Send(EventID.OnWatchingAD, true);
            }
            else
            {
                Log.w("Reward0 =" + isReady);
            }
        });
        // The effect is parented to the ad button and placed with an offset of 80 on x.
        AddEffect("Partical_gold_1", m_AdButton.transform, new Vector3(80, 0, 0), Quaternion.identity);
    }

    /// <summary>
    /// Callback for the ShopReward placement. Gold is granted only when the ad both showed and
    /// rewarded; any other result is logged instead.
    /// </summary>
    private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
    {
        if (isShowSuccess && isRewardSuccess)
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK, string.Empty));

            int income = TMonoSingleton<ShipsMgr>.S.GetAllShipIncomePerSec();
            int time = TDShopItemTable.GetAdAddGoldTime();
            // Reward is a number of seconds of total income, e.g. 50 gold/s times 120 s gives 6000
            // gold; income is widened to long first so a large product does not overflow.
            long resultGold = (long)income * time;

            // The payout animates from the ad button's anchored position, and the amount is passed
            // on as the long computed above.
            TSingleton<PlayRewardTrailMgr>.S.PlayCoinRewardSumTrail(resultGold,m_AdButton.transform.GetComponent<RectTransform>().anchoredPosition3D,PlayerCoinRewardTrail.RewardType.Gold);
        }
        else
        {
            Log.i("isShowSuccess = " + isShowSuccess + "  isRewardSuccess= " + isRewardSuccess + "  rewardID=" + rewardID);
        }
        TSingleton<EventSystem>.S.Send(EventID.OnWatchingAD, false);
    }

    /// <summary>
    /// 添加一个亮光
    /// </summary>
    /// <param name="effectName">特效名字</param>
    /// <param name="parent">父物体</param>
    /// <param name="pos">特效位置</param>
    /// <param name="rotation">特效方位</param>
    public void AddEffect(string effectName, Transform parent, Vector3 pos, Quaternion rotation)
    {
        // Each effect gets a SetEffectOrder bound to the parent ShopPanel's Canvas, so
        // m_ParentPanel must be assigned before the first call.
        GameObject goldEffect = TMonoSingleton<EffectMgr>.S.PlayLoopEffect(effectName, parent, pos, rotation);
        goldEffect.AddComponent<SetEffectOrder>().SetCanvas(m_ParentPanel.GetComponent<Canvas>());
        m_GoldEffectList.Add(goldEffect);
    }



    /// <summary>
    /// Base setup runs before the items are built.
    /// </summary>
    public override void Init()
    {
        base.Init();
        InitAllItems();
    }

    public override void OnTabOpen()
    {
        base.OnTabOpen();

        if (!m_IsOpen)
        {
            m_IsOpen = true;
        }
        else
        {
            return;
        }

        Debug.Log("prop tab");

        PlayShowAnim();
    }



    public override void OnTabClose()
    {
        base.OnTabClose();
        // Clearing the flag lets the next OnTabOpen play the animation again.
        m_IsOpen = false;
       
    }

    /// <summary>
    /// Undoes the ad-button part of InitAllItems: it removes the ad listener and returns every
    /// tracked effect. The gold and tool items keep their listeners, but their Init clears them
    /// with RemoveAllListeners before adding new ones.
    /// </summary>
    public override void OnPanelClose()
    {
        base.OnPanelClose();
        m_AdButton.onClick.RemoveAllListeners();
        for (int i = 0; i < m_GoldEffectList.Count; i++)
        {
            TMonoSingleton<EffectMgr>.S.RecycleLoopPartical(m_GoldEffectList[i]);
        }
        m_GoldEffectList.Clear();
    }

    #region Anim

    /// <summary>
    /// The ad button's current pulse, killed before a new one starts.
    /// </summary>
    private DG.Tweening.Sequence m_AdAnimSequence;

    /// <summary>
    /// Timer handles for the delayed gold and tool pulses, kept so the next replay can cancel them.
    /// </summary>
    private int m_AnimTimer0;

    private int m_AnimTimer1;

    /// <summary>
    /// Cancelling the pending timers and killing the running sequence first keeps repeated calls
    /// from stacking animations. The ad button pulses at once. The first three gold items and the
    /// first three tool items are posted to the Timer with 0.15 and 0.3, so each list needs at
    /// least three entries. All pulses share the 0.1 duration and the scales 0.9, 1.05 and 1.
    /// </summary>
    public void PlayShowAnim()
    {
        TMonoSingleton<Timer>.S.Cancel(m_AnimTimer0);
        TMonoSingleton<Timer>.S.Cancel(m_AnimTimer1);

        if (m_AdAnimSequence != null)
        {
            m_AdAnimSequence.Kill(false);
            // Kill(false) leaves the button at whatever scale it reached mid-tween, so it is reset
            // to 1 before the new pulse starts.
            m_AdButton.transform.localScale = Vector3.one;
        }

        m_AdAnimSequence = UIAnimExtern.PlayPingpong(m_AdButton.transform, 0f, 0.1f, 0.9f, 1.05f, 1f);

        m_AnimTimer0 = TMonoSingleton<Timer>.S.Post2Scale((i) => {
            for (int j = 0; j < 3; j++)
            {
                m_GoldItems[j].PlayPingPong(0f, 0.1f, 0.9f, 1.05f, 1f);
            }
        }, 0.15f);

        m_AnimTimer1 = TMonoSingleton<Timer>.S.Post2Scale((i) =>
        {
            for (int j = 0; j < 3; j++)
            {
                m_ToolItems[j].PlayPingPong(0f, 0.1f, 0.9f, 1.05f, 1f);
            }
        }, 0.3f);
    }

    /// <summary>
    /// One gold pack that pays m_GetGoldCount gold for m_CostDiamondCount diamonds; both values are
    /// fixed when Init reads the tables.
    /// </summary>
    [System.Serializable]
    public class PropGoldItem
    {
        private long m_GetGoldCount;

        private int m_CostDiamondCount;

        [Header("Item UI")]

        [SerializeField]
        private Text m_GetGoldText;

        [SerializeField]
        private Text m_DiamondCostText;

        [SerializeField]
        private Button m_ItemButton;

        private Transform m_ItemTransform;

        /// <summary>
        /// Clears any earlier click listener before adding one, so calling Init again does not
        /// double the purchase. Prices depend on income at Init time and are only recomputed by the
        /// next Init.
        /// </summary>
        public void Init(int index,ShopPropTab propTab)
        {
            m_ItemTransform = m_ItemButton.GetComponent<Transform>();
            m_ItemButton.onClick.RemoveAllListeners();
            m_ItemButton.onClick.AddListener(() => { OnAddGoldCount(); });
             ReadData(index);
            propTab.AddEffect("Partical_gold_1", m_ItemButton.transform, Vector3.zero, Quaternion.identity);
        }


        /// <summary>
        /// The balance is compared as an int, and an exact balance is enough. On success both
        /// changes go out as events: the negative cost first, then the gold.
        /// </summary>
        private void OnAddGoldCount()
        {
            int totalDiamond = (int)TMonoSingleton<GameDataMgr>.S.GetPlayerInfoData().m_DiamondCount;
            if (totalDiamond >= m_CostDiamondCount)
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK,string.Empty));
                TSingleton<EventSystem>.S.Send(EventID.OnAddDiamondCount, -m_CostDiamondCount);

                TSingleton<EventSystem>.S.Send(EventID.OnAddGoldCount, m_GetGoldCount);
            }
            else
            {
                TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("ShopPanel_DiamondLack"));
            }
        }

        private void ReadData(int index)
        {
            Log.w("==========="+TMonoSingleton<ShipsMgr>.S.GetTotalIncomePerSec());
            // Income below 100 per second is treated as 100.
            long totalIncomePerSec = TMonoSingleton<ShipsMgr>.S.GetTotalIncomePerSec();
            if (TMonoSingleton<ShipsMgr>.S.GetTotalIncomePerSec()<100)
            {
                totalIncomePerSec = 100;
            }

            // Gold packs use shop rows from 2001 up, so indices 0, 1 and 2 read rows 2001, 2002
            // and 2003.
            m_CostDiamondCount = int.Parse(TDShopItemTable.GetData(2001 + index).value);

            // Gold equals cost times the global config 1008 value times income. For example, cost
            // 10, a config value of 5 and income 40 (raised to 100) give 10 × 5 × 100 = 5000. The
            // long factor promotes the int cost, so the product is computed as a long.
            m_GetGoldCount = m_CostDiamondCount * long.Parse(TDGlobalConfigTable.GetData(1008).value) * totalIncomePerSec;

            // Both amounts are formatted by DigitMgr for display.
            m_GetGoldText.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(m_GetGoldCount);

            m_DiamondCostText.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(m_CostDiamondCount);


        }

        #region Anim

        private DG.Tweening.Sequence m_AnimSequence;

        /// <summary>
        /// Uses the same stop-and-reset step as the ad button. m_ItemTransform is set in Init, so
        /// Init must run before the first call.
        /// </summary>
        public void PlayPingPong(float delay, float duration, params float[] allScale)
        {
            if (m_AnimSequence != null)
            {
                m_AnimSequence.Kill(false);
                m_ItemTransform.localScale = Vector3.one;
            }

            // The sequence is kept so the next call can stop it.
            m_AnimSequence = UIAnimExtern.PlayPingpong(m_ItemTransform, delay, duration, allScale);
        }
        #endregion
    }


    /// <summary>
    /// One tool purchase: buying adds 10 to one of three timers in the player data, chosen by the
    /// item's index.
    /// </summary>
    [System.Serializable]
    public class PropToolItem
    {
        private int costDiamondCount;

        [SerializeField]
        private Text m_ToolDisc;

        [SerializeField]
        private Text m_DiamondCostText;

        [SerializeField]
        private Button m_ItemButton;

        private Transform m_ItemTransform;

        /// <summary>
        /// Index 0, 1 and 2 each pick a translation key and a config value shown in the
        /// description; any other index keeps the empty key and -1.
        /// </summary>
        public void Init(int index)
        {
            string toolName = string.Empty;
            int toolTime = -1;
            switch (index)
            {
                case 0:
                    toolName = "ShopProp_Telescope";
                    toolTime = TDGlobalConfigTable.GetToolTelescope();
                    break;
                case 1:
                    toolName = "ShopProp_CraftBoat";
                    toolTime = TDGlobalConfigTable.GetToolBuildShip();
                    break;
                case 2:
                    toolName = "ShopProp_Cargo";
                    toolTime = TDGlobalConfigTable.GetToolCargoValue();
                    break;
             
                default:
                    break;
            }

            m_ToolDisc.GetComponent<AutoTranslation>().SetKeyValue(toolName, toolTime);
            m_ItemTransform = m_ItemButton.GetComponent<Transform>();
            m_ItemButton.onClick.RemoveAllListeners();
            // The listener captures index and reads costDiamondCount at click time, so ReadData,
            // which runs after it is added, still sets the price in time. The check is strict: a
            // cost above the int-cast balance refuses, and an equal cost buys.
            m_ItemButton.onClick.AddListener(() =>
            {
                if (costDiamondCount>(int)TMonoSingleton<GameDataMgr>.S.GetPlayerInfoData().m_DiamondCount)
                {
                    TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("ShopPanel_DiamondLack"));
                    return;
                }
                Debug.Log("item clicekd");
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK, string.Empty));
                HandleToolsClick(index);
                // The deduction event is sent only after HandleToolsClick has already added the
                // tool time.
                TSingleton<EventSystem>.S.Send(EventID.OnAddDiamondCount,-costDiamondCount);
            });
            ReadData(index);
        }

        /// <summary>
        /// Changes the player data directly; only index 2 also sends OnBuyIncomeTimeUpdate, and any
        /// other index just logs.
        /// </summary>
        private void HandleToolsClick(int index)
        {
            switch (index)
            {
                case 0:
                    TMonoSingleton<GameDataMgr>.S.GetPlayerInfoData().TreasureToolTime += 10;
                    break;
                case 1:
                    TMonoSingleton<GameDataMgr>.S.GetPlayerInfoData().BuyShipDicountTime += 10;
                    break;
                case 2:
                    TMonoSingleton<GameDataMgr>.S.GetPlayerInfoData().ShipIncomeTime += 10;
                    TSingleton<EventSystem>.S.Send(EventID.OnBuyIncomeTimeUpdate);
                    break;
                default:
                    Log.w("=======click error tool id=======");
                    break;
            }
        }


        private void ReadData(int index)
        {
            // Tool prices use shop rows from 2004 up, right after the three gold rows: indices 0,
            // 1 and 2 read rows 2004, 2005 and 2006.
            costDiamondCount = int.Parse(TDShopItemTable.GetData(2004 + index).value);
            m_DiamondCostText.text = costDiamondCount.ToString();
        }

        #region Anim

        private DG.Tweening.Sequence m_AnimSequence;

        /// <summary>
        /// Requires Init first, because it uses m_ItemTransform.
        /// </summary>
        public void PlayPingPong(float delay, float duration, params float[] allScale)
        {
            if (m_AnimSequence != null)
            {
                m_AnimSequence.Kill(false);
                m_ItemTransform.localScale = Vector3.one;
            }

            m_AnimSequence = UIAnimExtern.PlayPingpong(m_ItemTransform, delay, duration, allScale);
        }
        #endregion
    }
    #endregion
    #endregion
}
