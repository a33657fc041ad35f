/*
 * Shows an offer to upgrade a ship by one or two levels, paid either with diamonds or by watching
 * a rewarded ad, and reports the outcome through a subscribed delegate. OnPanelOpen reads the ship
 * id from args and lets HandleUpData pick the step size. It then derives the target ship, both
 * images, the level labels and the diamond price, and InitWidget wires the three buttons. The
 * diamond and ad paths call the delegate with the step and false, while closing calls it with 0
 * and true. OnClose strips every button listener, so the next open starts fresh.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;
using Ixberex;

public class RandomUpPanel: AbstractPanel
{

    [SerializeField] private Image m_NowImage;
    [SerializeField] private Image m_NextImage;
    [SerializeField] private Text m_NowLvText;
    [SerializeField] private Text m_NextLvText;
    [SerializeField] private Text m_TitleText;
    [SerializeField] private Text m_AdText;
    [SerializeField] private Text m_DiamondText;
    [SerializeField] private Text m_CloseText;
    [SerializeField] private Button m_AdButton;
    [SerializeField] private Button m_DiamondButon;
    [SerializeField] private Button m_CloseButton;

    //用于免费升级中的灰色图片替换问题
    [SerializeField] private Image m_ButtonDisImage;
    
    /// <summary>
    /// The ship being offered, set from args[0] on each open.
    /// </summary>
    private int m_ShipId;
    /// <summary>
    /// Levels to jump, 1 or 2, written by HandleUpData; the target ship id is m_ShipId plus this
    /// value.
    /// </summary>
    private int m_UpScale;
    /// <summary>
    /// Diamond price of the offer: shown on the button, compared with the player's balance, and
    /// deducted after a diamond upgrade.
    /// </summary>
    private int m_FreeUpDiamondCost;
    protected override void OnUIInit()
    {
        base.OnUIInit();
    }
    //计算能升级所需钻石数量
    void CalcDiamondCost(int toUpId){
        // Half the target ship's diamond cost, capped at 10; integer division rounds down, so
        // costDiamond 7 gives 3, and costDiamond 30 gives 15, which the cap makes 10.
        m_FreeUpDiamondCost = Mathf.Min(10,TDShipTable.GetShipData(toUpId).costDiamond/2);
    }

    /// <summary>
    /// Returns false only when the price exceeds the balance, so a price equal to the balance still
    /// enables the button.
    /// </summary>
    private bool CheckButtonEnable()
    {
        //按钮钻石数量不够需要的话，用来直接置灰按钮
        if (m_FreeUpDiamondCost > GameDataMgr.S.GetPlayerInfoData().m_DiamondCount)
        {
            return false;
        }
        else return true;
    }

    private void InitWidget()
    {
        m_TitleText.GetComponent<AutoTranslation>().SetKey("ShipFreeUpgradePanel_Title");
        m_CloseText.GetComponent<AutoTranslation>().SetKey("Panel_TapClose");
        
        // The affordability check runs once, when the offer is shown. A diamond count that changes
        // later does not re-enable or grey out the button.
        if (CheckButtonEnable())
        {
            m_DiamondButon.onClick.AddListener(() =>
            {
                // Both the upgrade and the diamond deduction depend on a subscriber; with no
                // delegate the click only plays a sound and closes the panel.
                if (m_FreeUpDelegate != null)
                {
                    m_FreeUpDelegate(m_UpScale, false);
                    //这个地方直接出发钻石变更事件，弹出方免费升级的钻石直接扣除
                    TSingleton<EventSystem>.S.Send(EventID.OnAddDiamondCount, -m_FreeUpDiamondCost);
                }

                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(
                    TDConstTable.QueryString<ConstType>(ConstType.SOUND_BUTTONCLICK));
                CloseSelfPanel();
            });
        }
        else
        {
            //用来直接置灰按钮
            m_ButtonDisImage.enabled = true;
            // Disabling PopButton leaves the button clickable, so the listener below still runs
            // and plays the warning sound instead of upgrading.
            m_DiamondButon.GetComponent<PopButton>().enabled = false;
            m_DiamondButon.onClick.AddListener((() =>
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(
                    TDConstTable.QueryString<ConstType>(ConstType.SOUND_WARNING));
            }));
        } 
        
        m_AdButton.onClick.AddListener(() =>
        {
            // When no ad is ready, only a warning is logged and the panel stays open.
            bool isAdsIsReady = TSingleton<AdsMgrExtend>.S.AdsIsReadyByName();
            if (isAdsIsReady)
            {
                //调用第三方广告展示
                AdDisplayer.Builder().SetOnAdShowResultCallback(OnAdFinishedEvent)
                    .SetForceShow(true).SetPlacementID("ShopReward").Show("ShopReward");
            }
            else
            {
                Log.w("Reward0 =" + isAdsIsReady);
            }
        });
        
        // Closing reports scale 0 with noUp true, so the subscriber can tell a declined offer from
        // an upgrade.
        m_CloseButton.onClick.AddListener(() =>
        {
            if (m_FreeUpDelegate != null)
            {
                m_FreeUpDelegate(0, true);
            }

            TMonoSingleton<AudioMgr>.S.PlaySoundShoot(
                TDConstTable.QueryString<ConstType>(ConstType.SOUND_BUTTONCLICK));
            CloseSelfPanel();
        });
    }
    
    /// <summary>
    /// Grants the upgrade only when the ad was both shown and rewarded, and unlike the diamond path
    /// it sends no diamond change; any other result just logs the three values and leaves the panel
    /// open.
    /// </summary>
    private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
    {
        //这个是播放视频成功，奖励成功
        if (isShowSuccess && isRewardSuccess)
        {
            if (m_FreeUpDelegate != null)
            {
                //直接免费升级逻辑
                m_FreeUpDelegate(m_UpScale, false);
            }

            TMonoSingleton<AudioMgr>.S.PlaySoundShoot(
                TDConstTable.QueryString<ConstType>(ConstType.SOUND_BUTTONCLICK));
            CloseSelfPanel();
        } else
        {
            Log.i($"isShowSuccess = {isShowSuccess}  isRewardSuccess= {isRewardSuccess}  rewardID={rewardID}");
        }
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);
        // args[0] must be a boxed int ship id, or the cast throws.
        m_ShipId = (int) args[0];
        var data = TDShipTable.GetData(m_ShipId);
        m_NowImage.sprite = GetTextureByName(data.imageAsset);
        // The level is the id modulo 1000, so ship 1012 shows "Lv: 12".
        m_NowLvText.text = "Lv: " +  data.shipID % 1000;
        // Must run before the next lines because they read m_UpScale; for example, ship 1005 with
        // a step of 2 shows and prices ship 1007.
        HandleUpData();
        //使用下一等级船只的数据
        CalcDiamondCost(m_ShipId+m_UpScale);
        data = TDShipTable.GetData(m_ShipId+m_UpScale);
        m_NextImage.sprite = GetTextureByName(data.imageAsset);
        m_NextLvText.text = "Lv: " +  data.shipID % 1000;
        //应该使用升级后的
        m_DiamondText.text = m_FreeUpDiamondCost.ToString();
        // Runs last so that the affordability check sees the price just computed.
        InitWidget();
    }

    protected override void OnClose()
    {
        base.OnClose();
        // InitWidget adds listeners on every open, so removing them here keeps a reopened panel
        // from stacking duplicate handlers.
        m_DiamondButon.onClick.RemoveAllListeners();
        m_AdButton.onClick.RemoveAllListeners();
        m_CloseButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// scale is the number of levels to jump; noUp is true when the player declined.
    /// </summary>
    public delegate void FreeUpDelegate(int scale, bool noUp);
    private FreeUpDelegate m_FreeUpDelegate;
    public void AddListener(FreeUpDelegate del)
    {
        // Uses += so that several handlers can subscribe, and each one receives every call.
        m_FreeUpDelegate += del;
    }

    //获得船只id和升级倍数
    public void HandleUpData()
    {
        TDShip tdShip = TDShipTable.GetShipData(GameDataMgr.S.GetUnlockedShipIndex());
        int startPower = tdShip.GetDataInWorld(tdShip.shipFreeUpgradeArray,
            GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex);
        m_UpScale = 1;
        // Allows a two-level jump only when the ship two levels up is within the free-upgrade
        // ceiling; with ship 1005, a ceiling of 1007 gives 2, while 1006 gives 1.
        if (m_ShipId + 2 <= TMonoSingleton<BuyShipDataHandler>.S.CanFreeUpMaxShipId)
        {
            m_UpScale = 2;
        }
        Log.w("======upgrade scale======"+m_UpScale);
    }
    
     /// <summary>
     /// Loads the texture synchronously through a freshly allocated loader, then wraps the full
     /// image in a new sprite pivoted at its centre.
     /// </summary>
     public Sprite GetTextureByName(string _strIconName)
        {
            ResLoader shipItemResLoader = ResLoader.Allocate("ShipItemResLoader");
            Texture2D iconTexture2D = shipItemResLoader.LoadSync(_strIconName) as Texture2D;
            Sprite tempSprite = Sprite.Create(iconTexture2D,new Rect(0,0,iconTexture2D.width,iconTexture2D.height),new Vector2(0.5f,0.5f));
            return tempSprite;
        }
}
