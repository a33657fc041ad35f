using System;
using System.Collections.Generic;
using System.Reflection;
using GoogleMobileAds.Api;
using HedgehogTeam.EasyTouch;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;
using static GameBoot;

/// <summary>
/// The tutorial: GuideMgr runs the guides of Guide.txt / GuideStep.txt through the game's own
/// triggers and commands as the player acts on the shipped world, keeps finished guides across a
/// restart, and the rules that wait on guides open once their guide is done. A pointed step's mask
/// lets only what the step allows take a touch.
/// </summary>
public class GuideTests : IDisposable
{
    public void Dispose()
    {
        AdNetworkStandIn.Answer = AdAnswer.Rewarded;
    }

    #region Helpers
    /// <summary>
    /// Starts the game on the saved data in dir, as a restart of the app does.
    /// </summary>
    private static void Boot(string dir)
    {
        GameBoot.Fresh();
        Application.persistentDataPath = dir;
        GameBoot.Run();
        Frames(2);
    }

    /// <summary>
    /// The running game goes to the background, which saves it, and starts again on that save;
    /// the player turns down the rate prompt of that second start.
    /// </summary>
    private static void Restart(string dir)
    {
        EngineLoop.Pause(true);
        Boot(dir);
        Click(Find(UIID.RatePanel, "CancelBtn"));
    }

    /// <summary>
    /// A save whose guides up to the given ones are finished, as an earlier run leaves it.
    /// </summary>
    private static string SaveWithGuidesDone(params int[] guideIds)
    {
        string dir = GameBoot.Fresh();
        foreach (int id in guideIds)
        {
            PlayerPrefs.SetInt("GuideFinish_" + id, 1);
        }
        return dir;
    }

    #endregion

    [Fact]
    public void FirstGuideRunsAsThePlayerBuysMergesAndSendsAShipToSea()
    {
        // No ad can be had. A new app process: no new-ship panel has been closed in it yet.
        AdNetworkStandIn.Answer = AdAnswer.Failed;
        typeof(ShipFirstMerge).GetField("m_HasTriggered", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        string dir = GameBoot.Fresh();
        Boot(dir);
        // Until guide 2 is done the ad offers count as ready without the ad network.
        Frames(2);
        Assert.False(AdsMgrExtend.S.CheckAdsIsReady());
        Assert.True(BuyShipDataHandler.S.IsAdReady);
        Assert.NotNull(UIMgr.S.FindPanel(UIID.UIClipPanel));

        // Steps 201, 202: the clip is on the buy button; each tap buys a ship, and the shop
        // button under the mask does not answer.
        Transform buy = Find(UIID.MainPanel, "BottomBtn/AddBoatBtn");
        Tap(Find(UIID.MainPanel, "ShopBtn"));
        Assert.Null(UIMgr.S.FindPanel(UIID.ShopPanel));
        Tap(buy);
        Frames(30);
        Tap(buy);
        Frames(30);
        ShipMergeBtnContainerMgr slots = ShipMergeBtnContainerMgr.S;
        Assert.True(slots.IsContainerFilled(1) && slots.IsContainerFilled(2));

        // Step 203: the ship of slot 2 dragged onto slot 1 merges there, once.
        Transform slot1 = Find(UIID.MainPanel, "MergeArea/Row1/Slot1"), slot2 = Find(UIID.MainPanel, "MergeArea/Row1/Slot2");
        List<string> logs = Logs(() =>
        {
            Drag(slot2.position, slot1.position);
            Frames(120);
        });
        Assert.Equal(1002, slots.GetContainerByIndex(1).ShipMergeBtn.ShipID);
        Assert.False(slots.IsContainerFilled(2));

        // Step 204 waits for the new-ship panel to be closed.
        AbstractPanel firstMerge = UIMgr.S.FindPanel(UIID.ShipFirstMergePanel);
        Assert.Null(UIMgr.S.FindPanel(UIID.UIClipPanel));
        Click(firstMerge, "m_CloseUIPanelBtn");
        Frames(2);

        // Step 205: the ship of slot 1 dragged out to the sea.
        Assert.NotNull(UIMgr.S.FindPanel(UIID.UIClipPanel));
        logs.AddRange(Logs(() =>
        {
            Drag(slot1.position, Camera.main.WorldToScreenPoint(WorldController.S.transform.position));
            Frames(2);
        }));

        Assert.DoesNotContain(logs, line => line.StartsWith("Exception"));
        Assert.Single(ShipsMgr.S.ShipList);
        Assert.Equal(1002, Assert.Single(GameDataMgr.S.GetShipInUseData().GetShipListInWorld()).m_ShipId);
        Assert.False(slots.IsContainerFilled(1));
        Assert.True(GuideMgr.S.IsGuideFinish(2));
        Assert.Null(UIMgr.S.FindPanel(UIID.UIClipPanel));
        Assert.False(BuyShipDataHandler.S.IsAdReady);

        // After a restart guide 2 stays done and does not start again.
        Restart(dir);
        Frames(2);
        Assert.True(GuideMgr.S.IsGuideFinish(2));
        Assert.Null(UIMgr.S.FindPanel(UIID.UIClipPanel));
    }

    [Fact]
    public void LaterGuidesRunToTheirEndsAsThePlayerPlaysAndStayFinishedAfterARestart()
    {
        string dir = SaveWithGuidesDone(2);
        Boot(dir);
        GuideButton pointer = GuideButton.S;
        // A ship bought and dragged to sea, and an hour away: still no offline reward while
        // guide 3 runs.
        Click(Find(UIID.MainPanel, "BottomBtn/AddBoatBtn"));
        EngineLoop.Run(1f);
        Drag(Find(UIID.MainPanel, "MergeArea/Row1/Slot1").position, Camera.main.WorldToScreenPoint(WorldController.S.transform.position));
        string hourAgo = (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 3600000).ToString();
        GameData.LastPlayTimeString = hourAgo;
        GameplayMgr.S.CheckTimeReward();
        Assert.Null(UIMgr.S.FindPanel(UIID.OfflineEarnPanel));

        // Guide 3: the ship sails to a harbour (the one it spawns by does not count), then a tap
        // goes on.
        EngineLoop.Run(15f);
        Assert.False(GuideMgr.S.IsGuideFinish(3));
        EasyTouch.FireTouchStart(new Gesture());
        Assert.True(GuideMgr.S.IsGuideFinish(3));
        GameData.LastPlayTimeString = hourAgo;
        GameplayMgr.S.CheckTimeReward();
        Assert.NotNull(UIMgr.S.FindPanel(UIID.OfflineEarnPanel));
        UIMgr.S.ClosePanelAsUIID(UIID.OfflineEarnPanel);

        // Guide 4 starts once the gold covers harbour 1003: the pointer goes to its tip, which
        // takes taps through the UI while the step runs.
        Transform tip = HarborUnlockTip.S.transform;
        EventSystem.S.Send(EventID.OnAddGoldCount, TDHarborTable.GetHarborUnlockCost(1003) - Player.GetGoldCount());
        Assert.Equal(tip, Get<Transform>(pointer, "m_Target"));
        Frames(10);
        Assert.False(Get<bool>(HarborUnlockTip.S, "m_IgnoreTouchFromUI"));
        EasyTouch.FireTouchUp(WorldTests.TouchOn(tip));
        Click(Get<UnlockHarborPanelBody>(UIMgr.S.FindPanel(UIID.UnlockHarborPanel), "m_UnlockHarborPanelBody"), "m_BtnUpgrade");
        Assert.True(GuideMgr.S.IsGuideFinish(4));
        Assert.True(Get<bool>(HarborUnlockTip.S, "m_IgnoreTouchFromUI"));

        Restart(dir);
        Assert.True(GuideMgr.S.IsGuideFinish(3) && GuideMgr.S.IsGuideFinish(4));
        Assert.False(GuideMgr.S.IsGuideFinish((int)GuideID.GuideSevenFingerBreak));
        pointer = GuideButton.S;
        // The spawn interval (one-second ticks) long past: still no monster before guide 7.
        MonstersMgr.S.SpawnMonsterTime = 1000;
        EngineLoop.Run(1.1f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<MonsterController>());

        // Guide 7 waits for the guide island (unlocked) and enough talent points, then clips the
        // talent button.
        EventSystem.S.Send(EventID.OnAddTPCount, TDTalentTable.GetTalentData(TalentData.TalentType.FindTresureBox).talentCost[0]);
        Frames(2);
        Tap(Find(UIID.MainPanel, "TalentBtn"));
        Frames(2);
        // Step 702: with the talent screen seen, the player levels the treasure-box talent.
        TalentPanel talents = (TalentPanel)UIMgr.S.FindPanel(UIID.TalentPanel);
        Click(talents.transform.Find("Talents/FindTresureBox"));
        Click(talents.m_TalentTipPanel.m_BtnUpgrade);
        Assert.True(GuideMgr.S.IsGuideFinish((int)GuideID.GuideSevenFingerBreak));

        EngineLoop.Run(1.1f);
        MonsterController monster = UnityEngine.Object.FindObjectOfType<MonsterController>();
        Assert.NotNull(monster);
        Assert.Equal(monster.transform, Get<Transform>(pointer, "m_Target"));

        // Guide 50001 starts back on the main screen, waits for the first tap on a monster, and
        // ends when that monster, its attack time run out, leaves.
        Click(talents, "m_BtnClose");
        Frames(2);
        EasyTouch.FireTouchStart(WorldTests.TouchOn(monster.transform));
        Frames(2);
        Assert.False(GuideMgr.S.IsGuideFinish(50001));
        EngineLoop.Run(Get<MonsterData>(monster, "m_MonsterData").AtkTime + 6f);
        Assert.True(GuideMgr.S.IsGuideFinish(50001));
        Frames(2);
        Assert.False(pointer.enabled);
    }
}
