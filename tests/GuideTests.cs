using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GoogleMobileAds.Api;
using HedgehogTeam.EasyTouch;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameBoot;

/// <summary>
/// The tutorial: GuideMgr runs the guides of Guide.txt / GuideStep.txt through the game's own
/// triggers and commands as the player acts, keeps finished guides across a restart, and the
/// rules that wait on guides open once their guide is done. The level layout is not written, so
/// the world is a small one: harbour 1002, and a path from it to harbour 1003, the guide island,
/// still locked.
/// </summary>
public class GuideTests : IDisposable
{
    private const string LAYOUT = @"
- WorldStone
  + WorldController
  + WorldView
  + GravityAttractor
  + WorldInputHandler
  + HarborMgr
    m_HarborList = [@H2, @H3]
  + PathMgr
    m_PathList = [@P]
  - Water_plan_b
    + SphereCollider
      radius = 150
  - HarborUnlockTip
    + HarborUnlockTip
    + BoxCollider
      size = (20,20,20)
  - H2
    + Transform
      localPosition = (-20.3,36.4,-144.1)
    + MeshRenderer
    + WayPoint
      m_Type = MainPoint
    + Harbor
      m_HarborId = 1002
  - H3
    + Transform
      localPosition = (-20.3,5.6,-148.5)
    + MeshRenderer
    + WayPoint
      m_Type = MainPoint
    + Harbor
      m_HarborId = 1003
      m_UnlockBtnPos = @H3/TipPos
      m_RelatedCloud = @H3/Cloud
    - TipPos
      + Transform
        localPosition = (-3.4,0.9,-24.7)
    - Cloud
      + MeshRenderer
      + Cloud_Mat
  - P
    + Path
      m_WayPointList = [@H2, @H3]
";

    private readonly string m_OldRoot = Resources.Root;

    public void Dispose()
    {
        Resources.Root = m_OldRoot;
        AdNetworkStandIn.Answer = AdAnswer.Rewarded;
    }

    #region Helpers
    /// <summary>
    /// Starts the game on the saved data in dir, as a restart of the app does.
    /// </summary>
    private static void Boot(string dir)
    {
        GameBoot.UseWorldLayout(LAYOUT);
        GameBoot.Fresh();
        Application.persistentDataPath = dir;
        GameBoot.Run();
        Frames(2);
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
        Transform slot1 = Find(UIID.MainPanel, "MergeArea/Slot1"), slot2 = Find(UIID.MainPanel, "MergeArea/Slot2");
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
            Drag(slot1.position, Camera.main.WorldToScreenPoint(GameplayMgr.S.GetComponentInChildren<WorldController>().transform.position));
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
        Boot(dir);
        Frames(2);
        Assert.True(GuideMgr.S.IsGuideFinish(2));
        Assert.Null(UIMgr.S.FindPanel(UIID.UIClipPanel));
    }

    [Fact]
    public void GuidesThreeAndFourRunOnTheGameEventsAndStayFinishedAfterARestart()
    {
        string dir = SaveWithGuidesDone(2);
        Boot(dir);
        GuideButton pointer = GuideButton.S;
        // A ship at sea and an hour away: still no offline reward while guide 3 runs.
        GameDataMgr.S.GetShipInUseData().GetShipListInWorld().Add(new ShipInUseData.ShipInUseItem(1001, 0, 1));
        string hourAgo = (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 3600000).ToString();
        GameData.LastPlayTimeString = hourAgo;
        GameplayMgr.S.CheckTimeReward();
        Assert.Null(UIMgr.S.FindPanel(UIID.OfflineEarnPanel));

        // Guide 3: the first ship reaches a harbour, then a tap goes on.
        EventSystem.S.Send(EventID.OnShipReachHarbor);
        Frames(1);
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
        long cost = TDHarborTable.GetHarborUnlockCost(1003);
        EventSystem.S.Send(EventID.OnAddGoldCount, cost - Player.GetGoldCount());
        Assert.Equal(tip, Get<Transform>(pointer, "m_Target"));
        Frames(10);
        Assert.False(Get<bool>(HarborUnlockTip.S, "m_IgnoreTouchFromUI"));
        EasyTouch.FireTouchUp(new Gesture { position = Camera.main.WorldToScreenPoint(tip.position) });
        object body = Get<UnlockHarborPanelBody>(UIMgr.S.FindPanel(UIID.UnlockHarborPanel), "m_UnlockHarborPanelBody");
        Get<Button>(body, "m_BtnUpgrade").onClick.Invoke();
        Assert.True(GuideMgr.S.IsGuideFinish(4));
        Assert.True(Get<bool>(HarborUnlockTip.S, "m_IgnoreTouchFromUI"));
        Assert.False(GuideMgr.S.IsGuideFinish(7));

        Boot(dir);
        Assert.True(GuideMgr.S.IsGuideFinish(2) && GuideMgr.S.IsGuideFinish(3) && GuideMgr.S.IsGuideFinish(4));
        Assert.False(GuideMgr.S.IsGuideFinish(7));
    }

    [Fact]
    public void TalentGuideLetsMonstersComeAndTheMonsterGuideStopsTheGuidePointer()
    {
        Boot(SaveWithGuidesDone(2, 3, 4));
        GuideButton pointer = GuideButton.S;
        // A ship at sea for a monster to go for, and the spawn interval (one-second ticks) long
        // past: still no monster before guide 7.
        SendShipToSea(1001, new Vector3(-20.3f, 36.4f, -144.1f));
        MonstersMgr.S.SpawnMonsterTime = 1000;
        EngineLoop.Run(1.1f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<MonsterController>());

        // Guide 7 waits for the guide island and enough talent points, then clips the talent button.
        GameDataMgr.S.GetAreaUnlockedData().OnHarborUnlocked(1003);
        EventSystem.S.Send(EventID.OnAddTPCount, TDTalentTable.GetTalentData(TalentData.TalentType.FindTresureBox).talentCost[0]);
        Frames(2);
        Tap(Find(UIID.MainPanel, "TalentBtn"));
        Frames(2);
        // Step 702: with the talent screen seen, the player levels the treasure-box talent.
        TalentPanel talents = (TalentPanel)UIMgr.S.FindPanel(UIID.TalentPanel);
        talents.transform.Find("Talents/FindTresureBox").GetComponent<Button>().onClick.Invoke();
        talents.m_TalentTipPanel.m_BtnUpgrade.onClick.Invoke();
        Assert.True(GuideMgr.S.IsGuideFinish((int)GuideID.GuideSevenFingerBreak));

        EngineLoop.Run(1.1f);
        MonsterController monster = UnityEngine.Object.FindObjectOfType<MonsterController>();
        Assert.NotNull(monster);
        Assert.Equal(monster.transform, Get<Transform>(pointer, "m_Target"));

        // Guide 50001 starts back on the main screen, and ends when the monster the player
        // fought leaves.
        UIMgr.S.ClosePanelAsUIID(UIID.TalentPanel);
        Frames(2);
        // The first tap on a monster marks the monster guide as shown (MonsterController.FocusMonster).
        PlayerPrefs.SetString("MonsterGuideShowed", "true");
        Frames(2);
        monster.Leave();
        Frames(120);
        Assert.True(GuideMgr.S.IsGuideFinish(50001));
        Frames(2);
        Assert.False(pointer.enabled);
    }
}
