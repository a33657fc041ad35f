using System;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using HedgehogTeam.EasyTouch;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using UEventSystem = UnityEngine.EventSystems.EventSystem;

/// <summary>
/// Rewarded ads reach the game only through the ad callback: a watched ad pays, a skipped or
/// failed one pays nothing.
/// </summary>
public class ServicesTests
{
    #region Helpers
    static PlayerInfoData Player { get { return GameDataMgr.S.GetPlayerInfoData(); } }

    static int ShipsOnSlots(int shipId)
    {
        return Object.FindObjectsOfType<ShipMergeBtnContainer>().Count(c => c.IsFilled && c.ShipMergeBtn.ShipID == shipId);
    }

    /// <summary>
    /// The start (on the world test layout, or the shipped views) with the ad network giving this
    /// answer from the start on, then the test; the answer and the resources are set back after.
    /// </summary>
    static void WithAd(AdAnswer answer, bool world, Action test)
    {
        string root = Resources.Root;
        AdNetworkStandIn.Answer = answer;
        try
        {
            if (world)
            {
                WorldTests.Boot();
            }
            else
            {
                GameBoot.Start();
                EngineLoop.Run(0.2f);
            }
            test();
        }
        finally
        {
            AdNetworkStandIn.Answer = AdAnswer.Rewarded;
            Resources.Root = root;
        }
    }

    static void Click(GameObject button)
    {
        ExecuteEvents.Execute(button, new PointerEventData(UEventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    /// <summary>
    /// Taps an open panel's ad button, then waits a second for the ad's answer.
    /// </summary>
    static void ClickAd(UIID id, string button)
    {
        AbstractPanel panel = UIMgr.S.FindPanel(id);
        Click(((Button)panel.GetType().GetField(button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel)).gameObject);
        EngineLoop.Run(1f);
    }
    #endregion

    [Theory]
    [InlineData(AdAnswer.Rewarded, true, 1)]
    [InlineData(AdAnswer.Skipped, true, 0)]
    [InlineData(AdAnswer.Failed, false, 0)]
    public void AdShipOffer_PaysOnlyAWatchedAd(AdAnswer answer, bool shown, int shipsGained)
    {
        AdNetworkStandIn.Answer = answer;
        try
        {
            GameBoot.Start();
            int before = ShipsOnSlots(1001);

            Assert.Equal(shown, BuyShipDataHandler.S.OnAdBuyClick(1001));
            EngineLoop.Run(1f);

            Assert.Equal(before + shipsGained, ShipsOnSlots(1001));
        }
        finally
        {
            AdNetworkStandIn.Answer = AdAnswer.Rewarded;
        }
    }

    [Theory]
    [InlineData(AdAnswer.Rewarded, 1002)]
    [InlineData(AdAnswer.Skipped, 0)]
    [InlineData(AdAnswer.Failed, 0)]
    public void FreeUpgradeAd_PaysOnlyAWatchedAd(AdAnswer answer, int shipOnSlot)
    {
        WithAd(answer, false, () =>
        {
            // With ship 1004 reached, a gold buy of ship 1001 offers it upgraded to 1002.
            GameDataMgr.S.SendEvent(EventID.OnMergeShip, 1004);
            int diamonds = Player.m_DiamondCount;
            Click(UIMgr.S.FindPanel(UIID.MainPanel).transform.Find("BottomBtn/AddBoatBtn").gameObject);

            ClickAd(UIID.RandomUpPanel, "m_AdButton");

            ShipMergeBtnContainer slot = ShipMergeBtnContainerMgr.S.GetContainerByIndex(1);
            Assert.Equal(shipOnSlot, slot.IsFilled ? slot.ShipMergeBtn.ShipID : 0);
            Assert.Equal(shipOnSlot == 0, UIMgr.S.FindPanel(UIID.RandomUpPanel) != null);
            Assert.Equal(diamonds, (int)Player.m_DiamondCount);
        });
    }

    [Theory]
    [InlineData(AdAnswer.Rewarded, 2)]
    [InlineData(AdAnswer.Skipped, 0)]
    [InlineData(AdAnswer.Failed, 0)]
    public void MonsterDoubleAd_PaysOnlyAWatchedAd(AdAnswer answer, int scale)
    {
        WithAd(answer, true, () =>
        {
            Ixberex.EventSystem.S.Send(EventID.OnSpawnShipInWorld, 1001, ShipsMgr.GetShipUid(),
                WorldController.S.transform.Find("H1").position);
            EngineLoop.Run(1f);
            long gold = Player.GetGoldCount();
            int diamonds = Player.m_DiamondCount;
            MonstersMgr.S.SpawnMonsterTime = 1000;
            EngineLoop.Run(1.1f);
            MonsterController monster = Object.FindObjectOfType<MonsterController>();
            for (int taps = 0; taps < 100 && UIMgr.S.FindPanel(UIID.ADUIPanel) == null; taps++)
            {
                EasyTouch.FireTouchStart(WorldTests.TouchOn(monster.transform));
                EngineLoop.Step();
            }

            ClickAd(UIID.ADUIPanel, "m_AdDoubleButton");

            // The kill pays 120 gold and 3 to 7 diamonds, twice over for a watched ad.
            Assert.Equal(gold + 120 * scale, Player.GetGoldCount());
            Assert.InRange(Player.m_DiamondCount - diamonds, 3 * scale, 7 * scale);
            Assert.Equal(scale == 0, UIMgr.S.FindPanel(UIID.ADUIPanel) != null);
        });
    }

    [Theory]
    [InlineData(AdAnswer.Rewarded, 1)]
    [InlineData(AdAnswer.Skipped, 0)]
    [InlineData(AdAnswer.Failed, 0)]
    public void BigTreasureBoxAd_PaysOnlyAWatchedAd(AdAnswer answer, int paid)
    {
        WithAd(answer, true, () =>
        {
            Ixberex.EventSystem.S.Send(EventID.OnAddTalentLevel, 10001, 1);
            TreasureBoxesMgr.S.SpawnTreasureBoxTime = 1000;
            EngineLoop.Run(1.1f);
            int diamonds = Player.m_DiamondCount;
            int tp = GameDataMgr.S.GetTalentData().m_TPCount;
            int boxDiamonds = TDTreasureBoxConfigTable.GetRareBoxDiamond();
            int boxTp = TDTreasureBoxConfigTable.GetRareBoxTP();
            // A tapped box opens its panel with kind 0 (small) whatever its type, so the big
            // box's panel is opened here as a tap would with kind big: diamonds, no gold, TP.
            UIMgr.S.OpenDependPanel(UIID.MainTopPanel, UIID.TreasureBoxRewardPanel, null,
                (byte)TreasureBoxController.BoxType.Big, boxDiamonds, 0L, boxTp);

            ClickAd(UIID.TreasureBoxRewardPanel, "m_BtnAD");

            Assert.True(boxDiamonds > 0 && boxTp > 0);
            Assert.Equal(diamonds + boxDiamonds * paid, (int)Player.m_DiamondCount);
            Assert.Equal(tp + boxTp * paid, GameDataMgr.S.GetTalentData().m_TPCount);
            Assert.Equal(paid, Player.m_TreasureBoxCollectedCount);
            Assert.Equal(paid == 0, UIMgr.S.FindPanel(UIID.TreasureBoxRewardPanel) != null);
        });
    }
}
