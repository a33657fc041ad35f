using System;
using System.Linq;
using GoogleMobileAds.Api;
using HedgehogTeam.EasyTouch;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;
using static GameBoot;
using Object = UnityEngine.Object;

/// <summary>
/// Rewarded ads reach the game only through the ad callback: a watched ad pays, a skipped or
/// failed one pays nothing.
/// </summary>
public class ServicesTests
{
    #region Helpers
    static int ShipsOnSlots(int shipId)
    {
        return Object.FindObjectsOfType<ShipMergeBtnContainer>().Count(c => c.IsFilled && c.ShipMergeBtn.ShipID == shipId);
    }

    /// <summary>
    /// Taps an open panel's ad button, then waits a second for the ad's answer.
    /// </summary>
    static void ClickAd(UIID id, string button)
    {
        Click(UIMgr.S.FindPanel(id), button);
        EngineLoop.Run(1f);
    }
    #endregion

    [Theory]
    [InlineData(AdAnswer.Rewarded, true, 1)]
    [InlineData(AdAnswer.Skipped, true, 0)]
    [InlineData(AdAnswer.Failed, false, 0)]
    public void AdShipOffer_PaysOnlyAWatchedAd(AdAnswer answer, bool shown, int shipsGained)
    {
        WithAd(answer, () =>
        {
            GameBoot.Start();
            int before = ShipsOnSlots(1001);

            Assert.Equal(shown, BuyShipDataHandler.S.OnAdBuyClick(1001));
            EngineLoop.Run(1f);

            Assert.Equal(before + shipsGained, ShipsOnSlots(1001));
        });
    }

    [Theory]
    [InlineData(AdAnswer.Rewarded, true)]
    [InlineData(AdAnswer.Skipped, false)]
    public void FreeUpgradeAd_PaysOnlyAWatchedAd(AdAnswer answer, bool paid)
    {
        WithAd(answer, () =>
        {
            Boot();
            // With ship 1004 reached, a gold buy of ship 1001 offers it upgraded to 1002.
            GameDataMgr.S.SendEvent(EventID.OnMergeShip, 1004);
            int diamonds = Player.m_DiamondCount;
            Click(Find(UIID.MainPanel, "BottomBtn/AddBoatBtn"));

            ClickAd(UIID.RandomUpPanel, "m_AdButton");

            ShipMergeBtnContainer slot = ShipMergeBtnContainerMgr.S.GetContainerByIndex(1);
            Assert.Equal(paid ? 1002 : 0, slot.IsFilled ? slot.ShipMergeBtn.ShipID : 0);
            Assert.Equal(paid, UIMgr.S.FindPanel(UIID.RandomUpPanel) == null);
            Assert.Equal(diamonds, (int)Player.m_DiamondCount);
        });
    }

    [Theory]
    [InlineData(AdAnswer.Rewarded, true)]
    [InlineData(AdAnswer.Skipped, false)]
    public void MonsterDoubleAd_PaysOnlyAWatchedAd(AdAnswer answer, bool paid)
    {
        WithAd(answer, () =>
        {
            WorldTests.Boot();
            SendShipToSea(1001, WorldController.S.transform.Find("Harbor1001").position);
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
            Assert.Equal(gold + (paid ? 120 * 2 : 0), Player.GetGoldCount());
            Assert.InRange(Player.m_DiamondCount - diamonds, paid ? 3 * 2 : 0, paid ? 7 * 2 : 0);
            Assert.Equal(paid, UIMgr.S.FindPanel(UIID.ADUIPanel) == null);
        });
    }

    [Theory]
    [InlineData(AdAnswer.Rewarded, true)]
    [InlineData(AdAnswer.Skipped, false)]
    public void BigTreasureBoxAd_PaysOnlyAWatchedAd(AdAnswer answer, bool paid)
    {
        WithAd(answer, () =>
        {
            WorldTests.Boot();
            Ixberex.EventSystem.S.Send(EventID.OnAddTalentLevel, (int)TalentData.TalentType.FindTresureBox, 1);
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
            Assert.Equal(diamonds + (paid ? boxDiamonds : 0), (int)Player.m_DiamondCount);
            Assert.Equal(tp + (paid ? boxTp : 0), GameDataMgr.S.GetTalentData().m_TPCount);
            Assert.Equal(paid ? 1 : 0, Player.m_TreasureBoxCollectedCount);
            Assert.Equal(paid, UIMgr.S.FindPanel(UIID.TreasureBoxRewardPanel) == null);
        });
    }
}
