/*
 * Runs the shop's gem tab. Init picks a free-ad diamond amount, connects the ad button to a
 * rewarded ad, and sets up each gem purchase item by its list index. Each GEMItem reads its
 * diamond count and price from the purchase table under key "p" plus index+1, and sends that count
 * through the event system when a purchase completes. The looping particle effects spawned for the
 * ad button and for every item go into one list, which OnPanelClose recycles and clears after
 * removing the ad button listeners. Opening the tab plays a staggered pop animation, and m_IsOpen
 * keeps it from replaying while the tab is already open.
 */
using DG.Tweening;
using SydaTia.Game;
using Ixberex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

[Serializable]
public class ShopGemTab : TabBase
{
    [SerializeField]
    private Text m_AdText;
    [SerializeField]
    private List<GEMItem> m_GemItemList;
    private bool m_IsOpen;
    [SerializeField]
    private Button m_AdBtn;
    private Sequence m_AdAnimSequence;
    [SerializeField]
    private Text m_GetAdGemText;
    private int m_AnimTimer0;
    private int m_AnimTimer1;
    [SerializeField]
    private ShopPanel m_ParentPanel;
    private List<GameObject> m_DiamondEffectList = new List<GameObject>();
    private int m_FreeAdDiamondCount;

    /// <summary>
    /// 特效统一管理
    /// </summary>
    public void AddEffect(string effectName, Transform parent, Vector3 pos, Quaternion rotation)
    {
        // Each effect is given a SetEffectOrder bound to the shop panel's Canvas and recorded in
        // m_DiamondEffectList, so OnPanelClose can recycle it.
        var diamondEffect = EffectMgr.S.PlayLoopEffect(effectName, parent, pos, rotation);
        diamondEffect.AddComponent<SetEffectOrder>().SetCanvas(m_ParentPanel.GetComponent<Canvas>());
        m_DiamondEffectList.Add(diamondEffect);
    }

    public override void Init()
    {
        base.Init();
        InitAllItems();
    }
    public void InitAllItems()
    {
        // The int overload of Random.Range excludes its maximum, so adRange is 0 to 4. That gives
        // a one-in-five chance of taking the first table value and four-in-five of taking the
        // second.
        int adRange = Random.Range(0, 5);
        if (adRange==0)
        {
            m_FreeAdDiamondCount = TDShopItemTable.GetFreeAdAddDiamond()[0];
        }
        else
        {
            m_FreeAdDiamondCount = TDShopItemTable.GetFreeAdAddDiamond()[1];
        }
        m_GetAdGemText.text = "+" + m_FreeAdDiamondCount.ToString();
        // OnPanelClose removes this listener with RemoveAllListeners.
        m_AdBtn.onClick.AddListener(() => {
            Debug.Log("ad button clicked");
            // The ad is shown only when it is ready. Otherwise the click just logs a warning and
            // grants nothing.
            bool rewardVideoIsReady = AdsMgrExtend.S.AdsIsReadyByName();
            if (rewardVideoIsReady)
            {
                AdDisplayer.Builder()
                .SetOnAdShowResultCallback(OnAdFinishedEvent)
                .SetForceShow(true)
                .SetPlacementID("ShopReward")
                .Show("ShopReward");
                // Sent with true when the ad starts and false when it ends, rewarded or not.
                TSingleton<EventSystem>.S.Send(EventID.OnWatchingAD, true);
            }
            else
            {
                Log.w("Reward0 =" + rewardVideoIsReady);
            }
        });
        // The position in the list decides which purchase entry an item shows: index 0 reads "p1",
        // index 5 reads "p6". The list order must match the table keys.
        for (var i = 0; i < m_GemItemList.Count; i++)
        {
            m_GemItemList[i].Init(i, this);
        }

        // The effect is offset 80 units along x from the ad button's origin.
        AddEffect("Partical_gem_1", m_AdBtn.transform, new Vector3(80f,0,0f), Quaternion.identity);
        m_AdText.GetComponent<AutoTranslation>().SetKey("ShopPanel_ADsTitle");
    }





    /// <summary>
    /// 广告播放完成事件
    /// </summary>
    void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
    {
        // The reward trail plays only when the ad both showed and rewarded. It carries
        // m_FreeAdDiamondCount from the ad button's anchored position.
        if (isShowSuccess && isRewardSuccess)
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
            PlayRewardTrailMgr.S.PlayCoinRewardSumTrail(m_FreeAdDiamondCount, m_AdBtn.transform.GetComponent<RectTransform>().anchoredPosition3D, PlayerCoinRewardTrail.RewardType.Diamond);
            Debug.Log("ad button clicked");
        }
        else
        {
            Log.i("isShowSuccess = " + isShowSuccess + "  isRewardSuccess= " + isRewardSuccess + "  rewardID=" + rewardID);
        }
        TSingleton<EventSystem>.S.Send(EventID.OnWatchingAD, false);
    }

    public override void OnTabOpen()
    {
        base.OnTabOpen();
        // Repeated OnTabOpen calls while the tab is open skip the show animation.
        if (m_IsOpen)
        {
            return;
        }
        m_IsOpen = true;
        Debug.Log("gem tab");
        PlayShowAnim();
    }
    public override void OnTabClose()
    {
        base.OnTabClose();
        // Clearing the flag lets the next OnTabOpen play the animation again.
        m_IsOpen = false;
    }
    public override void OnPanelClose()
    {
        base.OnPanelClose();
        TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
        m_AdBtn.onClick.RemoveAllListeners();
        // Every looping effect added through AddEffect, for the ad button and all items, is
        // recycled here. The list is then emptied so a later Init starts fresh.
        for (var i = 0; i < m_DiamondEffectList.Count; i++)
        {
            EffectMgr.S.RecycleLoopPartical(m_DiamondEffectList[i]);
        }
        m_DiamondEffectList.Clear();
    }
    #region Item
    [System.Serializable]
    public class GEMItem
    {
        /// <summary>
        /// m_GetDiamondCount and m_Price are filled by ReadData from the purchase table. The count
        /// is what AddDiamondCount reports.
        /// </summary>
        int m_GetDiamondCount;
        float m_Price;
        [HeaderAttribute("Item UI")]
        [SerializeField]
        private Text m_GetDiamondText;
        [SerializeField]
        private Text m_PriceText;
        [SerializeField]
        private Button m_ItemButton;

        private Transform m_ItemTransform;
        private Sequence m_AnimSequence;
        public void Init(int index, ShopGemTab gemPanel)
        {

            m_ItemTransform = m_ItemButton.GetComponent<Transform>();
            // Existing listeners are removed first, so calling Init again does not stack purchase
            // handlers on the same button.
            m_ItemButton.onClick.RemoveAllListeners();
            m_ItemButton.onClick.AddListener(() => {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                Log.w(" 买钻石 =  " + string.Format("p{0}", index + 1));
                // AddDiamondCount is handed to DoPurchase as its callback. The diamonds are
                // announced only through that callback, not on click.
                TMonoSingleton<PurchaseMgr>.S.DoPurchase(TDPurchaseTable.GetData(string.Format("p{0}", index + 1)), AddDiamondCount);
            });
            ReadData(index);

            gemPanel.AddEffect("Partical_gem_1", m_ItemButton.transform, Vector3.zero, Quaternion.identity);

        }
        private void AddDiamondCount()
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
            // The event carries the itemNum read for this item's purchase key.
            TSingleton<EventSystem>.S.Send(EventID.OnAddDiamondCount, m_GetDiamondCount);
        }
        private void ReadData(int index)
        {
            m_GetDiamondCount = GetCount(index);
            m_Price = GetPrice(index);
            m_GetDiamondText.text = m_GetDiamondCount.ToString();
            m_PriceText.text = GetPriceText(index);
        }
        private float GetPrice(int index)
        {
            string keyInPurchaseData = GetKeyInPurchaseData(index);
            TDPurchase tablePurchase = TDPurchaseTable.GetData(keyInPurchaseData);
            // The table price is divided by 100, so a stored 199 becomes 1.99f. The label shows
            // PurchaseModule's price text instead.
            return tablePurchase.price / 100f;
        }
        private string GetPriceText(int index)
        {
            string keyInPurchaseData = GetKeyInPurchaseData(index);
            TDPurchase tablePurchase = TDPurchaseTable.GetData(keyInPurchaseData);
            string priceTxt = PurchaseModule.S.GetPriceText(tablePurchase);
            return priceTxt;
        }
        private int GetCount(int index)
        {
            string keyInPurchaseData = GetKeyInPurchaseData(index);
            TDPurchase tablePurchase = TDPurchaseTable.GetData(keyInPurchaseData);
            return tablePurchase.itemNum;
        }
        private string GetKeyInPurchaseData(int index)
        {
            // Index 2 gives "p3". The click handler builds the same key with string.Format, and
            // both must agree.
            return "p" + (index + 1);
        }

        public void PlayPingPong(float delay, float duration, params float[] allScale)
        {
            // A running pulse is killed and the scale reset to one, so an interrupted tween does
            // not leave the item part-scaled. The new pulse uses the same fixed arguments as the
            // ad button's.
            if (m_AnimSequence != null)
            {
                m_AnimSequence.Kill();
                m_ItemTransform.localScale = Vector3.one;
            }

            m_AnimSequence = UIAnimExtern.PlayPingpong(m_ItemTransform, 0f, 0.1f, new float[] { 0.9f, 1.05f, 1f });
        }

    }
    #endregion

    public void PlayShowAnim()
    {
        // Pending item timers are cancelled first, so calling this again does not run item pulses
        // twice.
        TMonoSingleton<Timer>.S.Cancel(m_AnimTimer0);
        TMonoSingleton<Timer>.S.Cancel(m_AnimTimer1);
        if (m_AdAnimSequence != null)
        {
            m_AdAnimSequence.Kill();
            m_AdBtn.transform.localScale = Vector3.one;
        }
        m_AdAnimSequence = UIAnimExtern.PlayPingpong(m_AdBtn.transform, 0f, 0.1f, new float[] { 0.9f, 1.05f, 1f });
        // The ad button pulses at once. Items 0 to 2 pulse after 0.15 and items 3 to 5 after 0.3,
        // so m_GemItemList needs at least six entries.
        m_AnimTimer0 = TMonoSingleton<Timer>.S.Post2Scale((i) =>
        {
            for (var j = 0; j < 3; j++)
            {
                m_GemItemList[j].PlayPingPong(0f, 0.1f, new float[] { 0.9f, 1.05f, 1f });
            }
        }, 0.15f);
        m_AnimTimer1 = TMonoSingleton<Timer>.S.Post2Scale((i) =>
        {
            for (var j = 0; j < 3; j++)
            {
                m_GemItemList[j + 3].PlayPingPong(0f, 0.1f, new float[] { 0.9f, 1.05f, 1f });
            }
        }, 0.3f);
    }
}
