using System;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The tutorial: GuideMgr runs the guides of Guide.txt / GuideStep.txt through the game's own
/// triggers and commands as the player acts, keeps finished guides across a restart, and the
/// rules that wait on guides open once their guide is done.
/// </summary>
public class GuideTests
{
    #region Helpers
    /// <summary>
    /// Starts the game on the saved data in dir, as a restart of the app does.
    /// </summary>
    private static void Boot(string dir)
    {
        GameBoot.Fresh();
        Application.persistentDataPath = dir;
        GameScene.Create();
        for (int i = 0; i < 100 && !GameBoot.IsStarted(); i++)
        {
            EngineLoop.Step();
        }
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

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Step();
        }
    }

    private static Transform MainNode(string path)
    {
        return UIMgr.S.FindPanel(UIID.MainPanel).transform.Find(path);
    }

    private static void Touch(Vector2 down, Vector2 up)
    {
        Input.mousePosition = down;
        EasyTouch.FireTouchStart(new Gesture { position = down });
        Input.mousePosition = up;
        EasyTouch.FireTouchUp(new Gesture { position = up });
    }

    /// <summary>
    /// A tap on a button: the finger (EasyTouch) and the UI click it makes.
    /// </summary>
    private static void TapButton(Transform button)
    {
        Touch(button.position, button.position);
        button.GetComponent<Button>().onClick.Invoke();
    }

    private static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }
    #endregion

    [Fact]
    public void FirstGuideRunsAsThePlayerBuysMergesAndSendsAShipToSea()
    {
        GameBoot.Start();
        Frames(2);
        // Until guide 2 is done the ad offers count as ready without the ad network.
        Assert.True(BuyShipDataHandler.S.IsAdReady);
        Assert.NotNull(UIMgr.S.FindPanel(UIID.UIClipPanel));

        // Steps 201, 202: the clip is on the buy button; each tap buys a ship.
        Transform buy = MainNode("BottomBtn/AddBoatBtn");
        TapButton(buy);
        Frames(30);
        TapButton(buy);
        Frames(30);
        ShipMergeBtnContainerMgr slots = ShipMergeBtnContainerMgr.S;
        Assert.True(slots.IsContainerFilled(1) && slots.IsContainerFilled(2));

        // Step 203: the ship of slot 2 dragged onto slot 1 merges there.
        Transform slot1 = MainNode("MergeArea/Slot1"), slot2 = MainNode("MergeArea/Slot2");
        Touch(slot2.position, slot1.position);
        Frames(120);
        Assert.Equal(1002, slots.GetContainerByIndex(1).ShipMergeBtn.ShipID);
        Assert.False(slots.IsContainerFilled(2));

        // Step 204 waits for the new-ship panel to be closed.
        AbstractPanel firstMerge = UIMgr.S.FindPanel(UIID.ShipFirstMergePanel);
        Assert.Null(UIMgr.S.FindPanel(UIID.UIClipPanel));
        Field<Button>(firstMerge, "m_CloseUIPanelBtn").onClick.Invoke();
        Frames(2);

        // Step 205: the ship of slot 1 dragged out to the sea.
        Assert.NotNull(UIMgr.S.FindPanel(UIID.UIClipPanel));
        Touch(slot1.position, new Vector2(Screen.width / 2, Screen.height / 2));
        Frames(2);

        Assert.Single(GameDataMgr.S.GetShipInUseData().GetShipListInWorld());
        Assert.True(GuideMgr.S.IsGuideFinish(2));
        Assert.Null(UIMgr.S.FindPanel(UIID.UIClipPanel));
        Assert.Equal(AdsMgrExtend.S.CheckAdsIsReady(), BuyShipDataHandler.S.IsAdReady);
    }

    [Fact]
    public void GuidesThreeAndFourRunOnTheGameEventsAndStayFinishedAfterARestart()
    {
        string dir = SaveWithGuidesDone(2);
        Boot(dir);
        // A ship at sea and an hour away: still no offline reward while guide 3 runs.
        GameDataMgr.S.GetShipInUseData().GetShipListInWorld().Add(new ShipInUseData.ShipInUseItem(1001, 0, 1));
        string hourAgo = (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 3600000).ToString();
        GameData.LastPlayTimeString = hourAgo;
        GameplayMgr.S.CheckTimeReward();
        Assert.Null(UIMgr.S.FindPanel(UIID.OfflineEarnPanel));

        // Guide 3: the first ship reaches a harbour, then a tap goes on.
        EventSystem.S.Send(EventID.OnShipReachHarbor);
        Assert.False(GuideMgr.S.IsGuideFinish(3));
        EasyTouch.FireTouchStart(new Gesture());
        Assert.True(GuideMgr.S.IsGuideFinish(3));
        GameData.LastPlayTimeString = hourAgo;
        GameplayMgr.S.CheckTimeReward();
        Assert.NotNull(UIMgr.S.FindPanel(UIID.OfflineEarnPanel));
        UIMgr.S.ClosePanelAsUIID(UIID.OfflineEarnPanel);

        // Guide 4 starts once the gold covers harbour 1003, and ends when an island is unlocked.
        long cost = TDHarborTable.GetHarborUnlockCost(1003);
        EventSystem.S.Send(EventID.OnAddGoldCount, cost - GameDataMgr.S.GetPlayerInfoData().GetGoldCount());
        Frames(15);
        EventSystem.S.Send(EventID.OnHarborUnlocked, 1003);
        Assert.True(GuideMgr.S.IsGuideFinish(4));
        Assert.False(GuideMgr.S.IsGuideFinish(7));

        Boot(dir);
        Assert.True(GuideMgr.S.IsGuideFinish(2) && GuideMgr.S.IsGuideFinish(3) && GuideMgr.S.IsGuideFinish(4));
        Assert.True(GameDataMgr.S.GetAreaUnlockedData().IsHarborInGuideUnlocked());
        Assert.False(GuideMgr.S.IsGuideFinish(7));
    }
}
