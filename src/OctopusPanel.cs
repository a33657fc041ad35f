/*
 * Shows the result of a monster encounter in one of two views: an escape view that offers extra
 * attack time, or a victory view with the kill reward, attack time and damage. OnPanelOpen stores
 * the MonsterController passed in its arguments and computes the talent-scaled rewards. It then
 * activates one view and fills its texts. The button handlers set up in OnUIInit read that stored
 * controller and the cached rewards, so they depend on the panel having been opened first. A
 * normal claim pays the reward once and a rewarded ad pays it twice; both zoom the camera out and
 * clear the monster spawn before closing.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;

/// <summary>
/// The panel displayed when killed monster or living monster. 
/// </summary>
public class OctopusPanel : AbstractPanel
{
    [SerializeField]
    private Button closeButton;

    #region GetReward Panel
    [Header("GetRewardPanel")]
    [SerializeField]
    private GameObject m_RewardPanel;
    [SerializeField]
    private Text m_GoldText;
    [SerializeField]
    private Text m_DiamondText;
    [SerializeField]
    private Text m_DrawText;
    [SerializeField]
    private Text m_AdDoubleText;
    [SerializeField]
    private Text m_KillTimeTileText;
    [SerializeField]
    private Text m_KillTimeText;
    [SerializeField]
    private Text m_HurtTitleText;
    [SerializeField]
    private Text m_HurtNumText;
    [SerializeField]
    private Button m_GetRewardButton;
    [SerializeField]
    private Button m_AdDoubleButton;
    #endregion

    #region AddTime Panel
    [Header("AddTimePanel")]
    [SerializeField]
    private GameObject m_EscapePanel;
    [SerializeField]
    private Text m_AddTimerText;
    [SerializeField]
    private Text m_DiscribText;
    [SerializeField]
    private Text m_FreeText;
    [SerializeField]
    private Button m_AddTimerButton;
    #endregion

    private MonsterController m_MonsterController;

    /// <summary>
    /// Computed by CalculateData on each open with the talent bonus already applied; GetReward
    /// multiplies them by 1 or 2 when paying.
    /// </summary>
    private int m_GoldReward;
    private int m_DiamondReward;

    /// <summary>
    /// Looked up from the monster table by the stored controller's monster type on every read, so
    /// it is valid only after OnPanelOpen has set m_MonsterController; both the label and the
    /// add-time button read it.
    /// </summary>
    private int m_AddTime { get { return TDMonsterTable.GetExtraAtkTime((int)m_MonsterController.m_MonsterType); } }
    protected override void OnUIInit()
    {
        base.OnUIInit();
        SetWidget();
        // Closing without claiming clears the monster's spawn: the escape view's monster flees, the
        // victory view zooms out as a claim does, and the kill reward is given up.
        closeButton.onClick.AddListener(() =>
        {
            if (m_RewardPanel.activeSelf) CameraZoomOut(); else m_MonsterController.PlayerMonsterFlee();
            ResetMonsterSpawn();
            CloseSelfPanel();
        });
        // Adding attack time leaves the spawn in place, unlike closing and claiming, so the
        // encounter continues with the extra time.
        m_AddTimerButton.onClick.AddListener(() =>
        {
            m_MonsterController.AddAtkTime(m_AddTime);
            CloseSelfPanel();
        });
        m_GetRewardButton.onClick.AddListener(() =>
        {
            CameraZoomOut();
            ResetMonsterSpawn();
            // Scale 1 pays the plain reward; the ad path passes 2.
            GetReward(1);
            CloseSelfPanel();
        });

        //double the gold and diamond
        m_AdDoubleButton.onClick.AddListener(() =>
        {
            // The ad is shown only when the ads manager reports it ready; otherwise a warning is
            // logged, nothing is paid and the panel stays open.
            bool isPlacementOpen = TSingleton<AdsMgrExtend>.S.AdsIsReadyByName();
            if (isPlacementOpen)
            {
                AdDisplayer.Builder()
                       .SetOnAdShowResultCallback(OnAdFinishedEvent)
                       .SetForceShow(true)
                       .SetPlacementID("ShopReward").Show("ShopReward");
            }
            else
            {
                Log.w("Reward0 =" + isPlacementOpen);
            }
        });
    }

    //after watching the ad
    private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
    {
        // Only a shown and rewarded ad pays the doubled reward and closes the panel; a skipped or
        // failed ad logs the callback values and leaves the panel open, so the player can still
        // claim or close.
        if (isShowSuccess && isRewardSuccess)
        {
            CameraZoomOut();
            ResetMonsterSpawn();
            GetReward(2);
            CloseSelfPanel();
        }
        else
        {
            Log.i("isShowSuccess = " + isShowSuccess + "  isRewardSuccess= " + isRewardSuccess + "  rewardID=" + rewardID);
        }

    }


    private void SetWidget()
    {
        // Translation keys are set once at init, so these labels follow the language setting
        // rather than being rewritten on each open.
        m_DrawText.GetComponent<AutoTranslation>().SetKey("BattleWinPanel_BtnOK");
        m_DiscribText.GetComponent<AutoTranslation>().SetKey("BattleLosePanel_ADText");
        m_FreeText.GetComponent<AutoTranslation>().SetKey("BoostPanel_FreeButton");

        m_KillTimeTileText.GetComponent<AutoTranslation>().SetKey("BattleWinPanel_TimeText");
        m_HurtTitleText.GetComponent<AutoTranslation>().SetKey("BattleWinPanel_DamageText");
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);
        //When the kill event will send this event.
        TSingleton<EventSystem>.S.Send(EventID.OnMonsterTimePanelOpen);
        // args[0] must be the escape flag (bool) and args[1] the MonsterController. The controller
        // has to be stored before CalculateData and m_AddTime read it.
        m_MonsterController = (MonsterController)args[1];

        // Runs for both views, although only the victory view displays the amounts.
        CalculateData();
        bool isEscape = (bool)args[0];
        //show lose panel
        if (isEscape)
        {
            ShowPanel(true);
            m_AddTimerText.text = "+" + m_AddTime.ToString() + "s";
        }
        // show victory panel.
        else
        {
            ShowPanel(false);
            // Gold has no prefix and diamonds get an "x"; the total attack time is cast to int
            // before formatting, which drops any fraction.
            m_GoldText.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(m_GoldReward);
            m_DiamondText.text = "x" + TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(m_DiamondReward);
            m_KillTimeText.text = DateFormatHelper.FormatTime((int)TSingleton<MonstersMgr>.S.TotalAttackTime);
            m_HurtNumText.text = TSingleton<MonstersMgr>.S.CurMonsterHP.ToString();
            PlaySuccessSound();
        }
    }

    // play sfx when killed a monster.
    private void PlaySuccessSound()
    {
        // Stops the battle music, plays the level-up sound, and restarts the background music from
        // the callback passed to PlaySound.
        TMonoSingleton<AudioMgr>.S.Stop(AudioUnitID.MUSIC_MONSTERBATTLE);
        TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_PLAYERLEVELUP, string.Empty), false, (t) =>
        {
            TSingleton<MusicMgr>.S.PlayBgMusic();
        });
    }

    // plus gold and diamond when killed a monster.
    private void GetReward(int scale)
    {
        // Gold is widened to long before scaling, so doubling a gold reward of 1,500,000,000 gives
        // 3,000,000,000 without leaving the 64-bit range.
        this.SendEvent(EventID.OnAddGoldCount, (long)m_GoldReward * scale);
        this.SendEvent(EventID.OnAddDiamondCount, m_DiamondReward * scale);
    }

    // calculate the reward of killed the monster.
    private void CalculateData()
    {
        m_GoldReward = m_MonsterController.GetKilledGoldReward();
        m_DiamondReward = m_MonsterController.GetKilledDiamondReward();
        float talentRewardScale = GameDataMgr.S.GetTalentData().GetMonsterDropScale();
        // The talent scale is added to 1 and the product truncated: gold 100 with a 0.25 scale
        // gives (int)(100 * 1.25) = 125, and diamonds 3 give (int)3.75 = 3.
        m_GoldReward = (int)(m_GoldReward * (1 + talentRewardScale));
        m_DiamondReward = (int)(m_DiamondReward * (1 + talentRewardScale));
    }

    private void ShowPanel(bool isEscape)
    {
        // Exactly one view is active, and the close handler relies on this to choose between
        // zooming out and making the monster flee.
        m_EscapePanel.SetActive(isEscape);
        m_RewardPanel.SetActive(!isEscape);
    }

    //reset the camera's position 
    private void CameraZoomOut()
    {
        // The zoom-out starts immediately, while IsForceZoomIn is cleared only in the delayed
        // callback.
        this.CallWithDelay(() =>
        {
            TMonoSingleton<MainCamera>.S.IsForceZoomIn = false;
        }, 1);

        TMonoSingleton<MainCamera>.S.ZoomOut();
    }

    //make the monster leave for this area 
    private void ResetMonsterSpawn()
    {
        TSingleton<MonstersMgr>.S.MonsterGone();
    }

}

/// <summary>
/// each kill monster icon information
/// </summary>
[System.Serializable]
public class KillMonsterInfoIcon
{
    /// <summary>
    /// Serializable, so each entry's monster type, icons and text are assigned in the inspector
    /// within PlayerInfoTab's list.
    /// </summary>
    public SydaTia.Game.MonsterController.MonsterType monsterType;
    public Image lockedIcon;
    public Image unLockedIcon;
    public Text countText;

    public void SetUIInfo()
    {
        // The count is read for this monster type under the current new-game index from the
        // area-unlock data.
        int count = SydaTia.Game.GameDataMgr.S.GetPlayerInfoData().GetMonsterKilledCount((int)monsterType, SydaTia.Game.GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex);

        Ixberex.Log.w(monsterType + "==========" + count + "======");
        //if killed at least one, unlock kill monster icon
        if (count > 0)
        {
            unLockedIcon.enabled = true;
            lockedIcon.enabled = false;
            countText.color = Ixberex.Helper.String2ColorHex("78FFB1FF");
        }
        else
        {
            unLockedIcon.enabled = false;
            lockedIcon.enabled = true;
            countText.color = Ixberex.Helper.String2ColorHex("3D8EFDFF");
        }
        // The count is shown even when it is zero, next to the locked icon.
        countText.text = count.ToString();
    }
}
