using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameBoot;
using Talent = SydaTia.Game.TalentData.TalentType;
using EventSystem = Ixberex.EventSystem;

/// <summary>
/// The other screens after the start: talents, level-up, player info with the handbook and the
/// settings, and the rate prompt.
/// </summary>
public class ScreensTests
{
    #region Helpers
    static TalentData Talents { get { return GameDataMgr.S.GetTalentData(); } }

    static string TextOf(AbstractPanel panel, string path)
    {
        return Find(panel, path).GetComponent<Text>().text;
    }

    static TalentPanel OpenTalents()
    {
        Click(Find(UIID.MainPanel, "TalentBtn"));
        return (TalentPanel)UIMgr.S.FindPanel(UIID.TalentPanel);
    }

    static TalentBtn Btn(TalentPanel panel, Talent type)
    {
        return panel.m_TalentBtnMgr.m_TalentBtnList.Single(b => b.m_TalentType == type);
    }

    /// <summary>
    /// Taps the talent, then the tip's upgrade button.
    /// </summary>
    static void Upgrade(TalentPanel panel, Talent type)
    {
        Click(Btn(panel, type));
        Click(panel.m_TalentTipPanel.m_BtnUpgrade);
    }

    static bool BarIsWhite(TalentPanel panel, Talent type)
    {
        return panel.m_TalentBarMgr.m_TalentBarList.Single(b => b.m_DependedTalentType == type).m_WhiteBar.gameObject.activeSelf;
    }

    /// <summary>
    /// Taps the player's head on the top bar.
    /// </summary>
    static AbstractPanel OpenPlayerInfo()
    {
        Tap(Find(UIID.TopPanal, "HeadBtn"));
        return UIMgr.S.FindPanel(UIID.PlayerInfoPanel);
    }

    /// <summary>
    /// Leaves the game as a phone does (background, quit) and starts it again on the same save.
    /// </summary>
    static void Restart()
    {
        string dir = Application.persistentDataPath;
        EngineLoop.Pause(true);
        Fresh();
        Application.persistentDataPath = dir;
        Run();
        EngineLoop.Run(0.2f);
    }
    #endregion

    #region Talents
    /// <summary>
    /// Talents: the talent button opens the tree; a talent is bought with TP, unlocks the talents
    /// that depend on it, and the boat income talent raises the income multiplier.
    /// </summary>
    [Fact]
    public void Talent_UpgradedForTP_UnlocksItsDependants_AndRaisesTheIncome()
    {
        Boot();
        EventSystem.S.Send(EventID.OnAddTPCount, 20);
        TalentPanel panel = OpenTalents();
        Assert.Equal("20", panel.m_TPCountText.text);
        Assert.Equal(TalentBtn.BtnState.Locked, Btn(panel, Talent.BoatIncome).BtnCurState);
        Assert.False(BarIsWhite(panel, Talent.BoatIncome));

        Upgrade(panel, Talent.FindTresureBox);
        Assert.Equal("15", panel.m_TPCountText.text);
        Assert.Equal(1, Talents.GetTalentLevel((int)Talent.FindTresureBox));
        Assert.Equal(TalentBtn.BtnState.Unlocked, Btn(panel, Talent.BoatIncome).BtnCurState);
        Assert.True(BarIsWhite(panel, Talent.BoatIncome));

        Upgrade(panel, Talent.BoatIncome);
        EngineLoop.Run(0.1f);
        Assert.Equal(10, Talents.m_TPCount);
        Assert.Equal(1.1f, TMonoSingleton<ShipsMgr>.S.GetExtraIncomeScale() + 1, 3);
        Assert.Equal("x1.1", TextOf(UIMgr.S.FindPanel(UIID.MainPanel), "RightCtrl/m_BuffContentView/m_TxtGoldX2Buff"));

        // Closed and opened again, the tree shows the saved levels and one tap upgrades once.
        Click(panel.m_BtnClose);
        Assert.Null(UIMgr.S.FindPanel(UIID.TalentPanel));
        EngineLoop.Step();
        panel = OpenTalents();
        Upgrade(panel, Talent.FindTresureBox);
        Assert.Equal(2, Talents.GetTalentLevel((int)Talent.FindTresureBox));
        Assert.Equal(0, Talents.m_TPCount);
        Assert.Equal("0", panel.m_TPCountText.text);
    }

    [Fact]
    public void Talent_RefusedWhenTPIsShort()
    {
        Boot();
        EventSystem.S.Send(EventID.OnAddTPCount, 4);
        TalentPanel panel = OpenTalents();

        Click(Btn(panel, Talent.FindTresureBox));
        TalentTipPanel tip = panel.m_TalentTipPanel;
        Assert.True(tip.gameObject.activeSelf);
        Assert.False(tip.m_BtnUpgrade.gameObject.activeSelf);
        Assert.True(tip.buttonDisable.enabled);
        tip.m_BtnUpgrade.onClick.Invoke();

        Assert.Equal(0, Talents.GetTalentLevel((int)Talent.FindTresureBox));
        Assert.Equal(4, Talents.m_TPCount);
    }

    /// <summary>
    /// Boat discount needs boat income at level 2: it unlocks when boat income reaches it, not
    /// before, whatever TP there is.
    /// </summary>
    [Fact]
    public void Talent_LockedUntilItsDependencyIsHighEnough()
    {
        Boot();
        EventSystem.S.Send(EventID.OnAddTPCount, 100);
        TalentPanel panel = OpenTalents();
        Upgrade(panel, Talent.FindTresureBox);
        Upgrade(panel, Talent.BoatIncome);

        Click(Btn(panel, Talent.BoatDiscount));
        Assert.False(panel.m_TalentTipPanel.m_BtnUpgrade.gameObject.activeSelf);
        Assert.Equal(TalentBtn.BtnState.Locked, Btn(panel, Talent.BoatDiscount).BtnCurState);

        Upgrade(panel, Talent.BoatIncome);
        Assert.Equal(TalentBtn.BtnState.Unlocked, Btn(panel, Talent.BoatDiscount).BtnCurState);
        Assert.True(BarIsWhite(panel, Talent.BoatDiscount));
        Upgrade(panel, Talent.BoatDiscount);
        Assert.Equal(1, Talents.GetTalentLevel((int)Talent.BoatDiscount));
    }

    /// <summary>
    /// A talent at its max level stays there when its dependency rises again.
    /// </summary>
    [Fact]
    public void Talent_AtMaxLevel_StaysMaxWhenItsDependencyRises()
    {
        Boot();
        EventSystem.S.Send(EventID.OnAddTPCount, 1000);
        TalentPanel panel = OpenTalents();
        Upgrade(panel, Talent.FindTresureBox);
        for (int i = 0; i < 5; i++)
        {
            Upgrade(panel, Talent.BoatIncome);
        }
        Assert.Equal(TalentBtn.BtnState.MaxLevel, Btn(panel, Talent.BoatIncome).BtnCurState);

        Upgrade(panel, Talent.FindTresureBox);
        Click(Btn(panel, Talent.BoatIncome));

        Assert.Equal(TalentBtn.BtnState.MaxLevel, Btn(panel, Talent.BoatIncome).BtnCurState);
        Assert.False(panel.m_TalentTipPanel.m_BtnUpgrade.gameObject.activeSelf);
        Assert.Equal("5/5", panel.m_TalentTipPanel.m_TPCount.text);
    }

    /// <summary>
    /// Talent points: the online TP talent earns its TP every real minute; unlearned, it earns none.
    /// </summary>
    [Fact]
    public void OnlineTalent_EarnsTPEveryMinute()
    {
        Boot();
        EngineLoop.Run(60f, 0.5f);
        Assert.Equal(0, Talents.m_TPCount);

        EventSystem.S.Send(EventID.OnAddTalentLevel, (int)Talent.OnlineTP, 0);
        EngineLoop.Run(60f, 0.5f);
        Assert.Equal(1, Talents.m_TPCount);
    }
    #endregion

    #region Level-up
    /// <summary>
    /// Level-up: exp reaching the next level fills the top bar and opens the level-up panel with
    /// that level's rewards; closing it pays them once.
    /// </summary>
    [Fact]
    public void LevelUp_ShowsTheNewLevelsRewards_PaidOnceOnClose()
    {
        Boot();
        long gold = Player.GetGoldCount();
        int diamonds = Player.m_DiamondCount;

        EventSystem.S.Send(EventID.OnAddExp, 20);
        EngineLoop.Run(1f);

        AbstractPanel panel = UIMgr.S.FindPanel(UIID.PlayerUpLvPanel);
        Assert.Equal(2, (int)Player.m_Level);
        Assert.Equal("2", TextOf(panel, "m_TxtLevel"));
        Assert.Equal("+150", TextOf(panel, "m_TxtGoldAddSum"));
        Assert.Equal("+5", TextOf(panel, "m_TxtDiamondAddSum"));
        Assert.Equal(gold, Player.GetGoldCount());

        Click(Find(panel, "CloseBtn"));
        Click(Find(panel, "CloseBtn"));
        EngineLoop.Run(1f);
        Assert.Null(UIMgr.S.FindPanel(UIID.PlayerUpLvPanel));
        Assert.Equal(gold + 150, Player.GetGoldCount());
        Assert.Equal(diamonds + 5, (int)Player.m_DiamondCount);
    }

    /// <summary>
    /// One AddExp raises one level at most; the exp left over counts towards the next.
    /// </summary>
    [Fact]
    public void Exp_RaisesOneLevelPerAddition()
    {
        Boot();
        EventSystem.S.Send(EventID.OnAddExp, 20 + 26 + 10);
        Assert.Equal(2, (int)Player.m_Level);
        Assert.Equal(36, (int)Player.m_CurExp);

        EventSystem.S.Send(EventID.OnAddExp, 1);
        Assert.Equal(3, (int)Player.m_Level);
        Assert.Equal(11, (int)Player.m_CurExp);
    }

    /// <summary>
    /// Level panel: the top bar's level button shows the player's level and its rewards, which were
    /// paid at the level-up: closing it pays nothing.
    /// </summary>
    [Fact]
    public void LevelButton_ShowsTheCurrentLevel_AndPaysNothing()
    {
        Boot();
        EventSystem.S.Send(EventID.OnAddExp, 20);
        EngineLoop.Run(1f);
        Click(Find(UIID.PlayerUpLvPanel, "CloseBtn"));
        EngineLoop.Run(1f);
        long gold = Player.GetGoldCount();
        int diamonds = Player.m_DiamondCount;

        Click(Find(UIID.TopPanal, "LevelBtn"));
        AbstractPanel panel = UIMgr.S.FindPanel(UIID.PlayerUpLvPanel);
        Assert.Equal("2", TextOf(panel, "m_TxtLevel"));
        Assert.Equal("+150", TextOf(panel, "m_TxtGoldAddSum"));
        Click(Find(panel, "CloseBtn"));
        EngineLoop.Run(1f);

        Assert.Null(UIMgr.S.FindPanel(UIID.PlayerUpLvPanel));
        Assert.Equal(gold, Player.GetGoldCount());
        Assert.Equal(diamonds, (int)Player.m_DiamondCount);
    }
    #endregion

    #region Player info
    /// <summary>
    /// Player info: the head on the top bar shows the world's head and opens the statistics, with
    /// the play time of this and the earlier sessions; then the handbook tab with the bought ship
    /// unlocked.
    /// </summary>
    [Fact]
    public void PlayerInfo_OpenedByTheHead_ShowsStatistics_AndTheShipHandbook()
    {
        WorldTests.Boot();
        Assert.True(Find(UIID.TopPanal, "HeadBtn/Head1").gameObject.activeSelf);
        Assert.False(Find(UIID.TopPanal, "HeadBtn/Head2").gameObject.activeSelf);
        Click(Find(UIID.MainPanel, "BottomBtn/AddBoatBtn"));
        EventSystem.S.Send(EventID.OnAddTPCount, 7);
        // Three sessions of a minute; only the last one looks at the statistics.
        EngineLoop.Run(60f, 0.5f);
        Restart();
        EngineLoop.Run(60f, 0.5f);
        Restart();
        EngineLoop.Run(60f, 0.5f);

        AbstractPanel panel = OpenPlayerInfo();
        Assert.True(Find(panel, "InfoTab").gameObject.activeSelf);
        Assert.Equal(TDLanguageTable.Get("PlayerInfoPanel_Title"), TextOf(panel, "Title"));
        Assert.Equal(TDLanguageTable.Get("PlayerInfoPanel_PlayerLv"), TextOf(panel, "InfoTab/Title1"));
        Assert.StartsWith("00:03:0", TextOf(panel, "InfoTab/Value0"));
        Assert.Equal("1", TextOf(panel, "InfoTab/Value1"));
        Assert.Equal("1", TextOf(panel, "InfoTab/Value4"));
        Assert.Equal("7", TextOf(panel, "InfoTab/Value6"));

        Click(Find(panel, "Tabs/ShipToggle"));
        Assert.False(Find(panel, "InfoTab").gameObject.activeSelf);
        Assert.True(Find(panel, "ShipTab").gameObject.activeSelf);
        Assert.Equal(TDLanguageTable.Get("ShipHandbookPanel_Title"), TextOf(panel, "Title"));
        ShipBoughtInfoIcon[] world1 = Find(panel, "ShipTab/World1").GetComponentsInChildren<ShipBoughtInfoIcon>();
        Assert.Equal(TDShipTable.GetWorldShipCount(1), world1.Length);
        Assert.Equal(1001, world1[0].ShipId);
        Assert.Equal("1", world1[0].transform.Find("m_ShipBoughtNumText").GetComponent<Text>().text);
        Assert.True(world1[0].transform.Find("m_ShipIcon").gameObject.activeSelf);
        Assert.Equal("0", world1[1].transform.Find("m_ShipBoughtNumText").GetComponent<Text>().text);
        Assert.False(world1[1].transform.Find("m_ShipIcon").gameObject.activeSelf);

        Click(Find(panel, "CloseBtn"));
        Assert.Null(UIMgr.S.FindPanel(UIID.PlayerInfoPanel));
    }

    /// <summary>
    /// Settings: the settings tab's switches turn music and sound off, and they stay off after a
    /// restart.
    /// </summary>
    [Fact]
    public void Settings_MusicAndSoundSwitches_KeptAcrossARestart()
    {
        WorldTests.Boot();
        AbstractPanel panel = OpenPlayerInfo();
        Click(Find(panel, "Tabs/SetToggle"));
        Assert.Equal(TDLanguageTable.Get("SettingPanel_Title"), TextOf(panel, "Title"));
        Toggle music = Find(panel, "m_MusicToggle").GetComponent<Toggle>();
        Assert.True(music.isOn);

        Click(music);
        Assert.False(AudioMgr.S.isMusicEnable);
        Assert.True(AudioMgr.S.isSoundEnable);
        Assert.True(Find(panel, "m_MusicOffImage").GetComponent<Image>().enabled);
        Assert.False(Find(panel, "m_MusicOnImage").GetComponent<Image>().enabled);
        Click(Find(panel, "m_SoundToggle"));
        Assert.False(AudioMgr.S.isSoundEnable);

        Restart();
        panel = OpenPlayerInfo();
        Click(Find(panel, "Tabs/SetToggle"));
        Assert.False(AudioMgr.S.isMusicEnable);
        Assert.False(AudioMgr.S.isSoundEnable);
        Assert.False(Find(panel, "m_MusicToggle").GetComponent<Toggle>().isOn);
        Assert.False(Find(panel, "m_SoundToggle").GetComponent<Toggle>().isOn);
    }
    #endregion

    #region Rate
    /// <summary>
    /// Rate the game: the prompt shows on the second start only; OK opens the market page and
    /// closes; cancel and the back key close.
    /// </summary>
    [Fact]
    public void Rate_ShownOnTheSecondStartOnly_OkOpensTheMarketPage_CancelAndBackKeyClose()
    {
        Boot();
        Assert.Null(UIMgr.S.FindPanel(UIID.RatePanel));
        Restart();
        Click(Find(UIID.RatePanel, "OKBtn"));
        Assert.Equal(new[] { TDSocialAdapterTable.GetData(1).marketUrl }, Application.openedURLs);
        Assert.Null(UIMgr.S.FindPanel(UIID.RatePanel));
        Restart();
        Assert.Null(UIMgr.S.FindPanel(UIID.RatePanel));

        Boot();
        Restart();
        Click(Find(UIID.RatePanel, "CancelBtn"));
        Assert.Null(UIMgr.S.FindPanel(UIID.RatePanel));

        Boot();
        Restart();
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Step();
        Assert.Null(UIMgr.S.FindPanel(UIID.RatePanel));
        Assert.Empty(Application.openedURLs);
        Assert.NotNull(UIMgr.S.FindPanel(UIID.MainPanel));
    }
    #endregion
}
