/*
 * Drives the shop, boost and offline-earnings screens through their own controls after a full
 * start, then checks diamonds, gold, timers and open panels against table values. The asserts that
 * write "20 - cost" or "20 + gain" rely on the start leaving 20 diamonds; tests that need another
 * balance set it with SetDiamonds first. The helpers find an open panel by UIID and click either a
 * child transform path or a named member field, then advance frames. Ad cases run inside WithAd
 * with a fixed answer. Offline cases move the saved last play time back and resume the app, so the
 * game itself works out the time away.
 */
using System;
using GoogleMobileAds.Api;
using Ixberex;
using Store;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameBoot;

/// <summary>
/// The shop, the boost and the offline earnings after the start: each opened from its control,
/// paid with diamonds, money or an ad, and refused when short.
/// </summary>
public class ShopTests
{
    #region Helpers
    /// <summary>
    /// Reads the stored count, so checks see the balance itself rather than any label showing it.
    /// </summary>
    static int Diamonds { get { return Player.m_DiamondCount; } }

    /// <summary>
    /// The close checks expect null here for a panel that is no longer open.
    /// </summary>
    static AbstractPanel Panel(UIID id)
    {
        return UIMgr.S.FindPanel(id);
    }

    /// <summary>
    /// Clicks the child at a transform path under the open panel. This overload advances no frames
    /// itself.
    /// </summary>
    static void Click(UIID id, string path)
    {
        GameBoot.Click(Panel(id).transform.Find(path));
    }

    /// <summary>
    /// The field path may use dots and indexers, as in "m_Toggles[2]" or "m_GemTab.m_AdBtn". The
    /// frames that follow let the handler's later work, such as ad callbacks or a panel closing,
    /// land before the asserts. Ad buttons get 90 frames and closes get 1 to 3.
    /// </summary>
    static void Click(UIID id, string field, int frames)
    {
        GameBoot.Click(Panel(id), field);
        Frames(frames);
    }

    static void OpenShop()
    {
        Click(UIID.MainPanel, "ShopBtn");
    }

    static void SetDiamonds(int count)
    {
        // Sends only the difference, so the balance reaches the target through the game's own
        // event handling. For example, a balance of 20 and a target of 9 sends -11.
        GameDataMgr.S.SendEvent(EventID.OnAddDiamondCount, count - Diamonds);
    }

    /// <summary>
    /// A ship sent to sea (as a drop on the water sends it), guide 3 finished (GuideMgr's flag in
    /// PlayerPrefs) and the last play time set back by the given seconds; then the app resumes.
    /// </summary>
    static void ResumeAfter(int secondsAway, bool shipAtSea = true)
    {
        // Without a ship at sea, no earnings are offered (the 1000 s, no-ship case below). A ship
        // is added only when none is out and the caller has not asked for none.
        if (shipAtSea && GameDataMgr.S.GetShipInUseData().GetShipListInWorld().Count == 0)
        {
            SendShipToSea(1001, Vector3.zero);
            EngineLoop.Step();
        }
        PlayerPrefs.SetInt("GuideFinish_3", 1);
        // The stamp is in milliseconds, hence the 1000L. Being long, the product cannot overflow
        // int: 1000 s away moves the time back by 1,000,000 ms.
        GameData.LastPlayTimeString = (long.Parse(UnityExtensions.GetTimeStamp()) - secondsAway * 1000L).ToString();
        // Unpausing is the resume on which the game measures the time away and may open
        // PopEarnPanel.
        EngineLoop.Pause(false);
    }

    /// <summary>
    /// Rebuilds the expected plain payout from the tables: income in the current world × 0.8 × (1 +
    /// normal offline talent scale) × seconds, per ship, plus one. With an income of 1, no talent,
    /// 7200 s and one ship, that is 1 + 5760 = 5761.
    /// </summary>
    static long OfflineReward(int seconds, int shipId = 1001, int ships = 1)
    {
        TDShip ship = TDShipTable.GetShipData(shipId);
        int income = ship.GetDataInWorld(ship.incomeArray, GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex);
        // The cast to long cuts the fraction before multiplying by ships, so six ships give six
        // times the truncated one-ship value. It also carries late-game totals beyond int range.
        return 1 + ships * (long)(income * 0.8 * (1f + GameDataMgr.S.GetTalentData().GetNormalOfflineProfitScale()) * seconds);
    }

    #endregion

    #region Shop
    [Fact]
    public void Shop_OpensOnTheTabOfItsControl_AndSwitchesTabs()
    {
        Boot();
        OpenShop();
        ShopPanel shop = (ShopPanel)Panel(UIID.ShopPanel);
        GameObject gemTab = Get<GameObject>(shop, "m_GemTab.m_TabGameObject");
        GameObject propTab = Get<GameObject>(shop, "m_PropTab.m_TabGameObject");
        Assert.True(gemTab.activeSelf);
        Assert.False(propTab.activeSelf);
        Assert.Equal("Gem shop", Get<Text>(shop, "m_Title").text);

        // Toggle index 2 is the prop tab. One frame lets the tab switch and the title update.
        Click(UIID.ShopPanel, "m_Toggles[2]", 1);
        Assert.False(gemTab.activeSelf);
        Assert.True(propTab.activeSelf);
        Assert.Equal("Item shop", Get<Text>(shop, "m_Title").text);

        // The same gemTab object becomes active again, which shows the top bar's diamond button
        // switched the shop already open instead of opening another.
        Click(UIID.TopPanal, "DiamondBtn");
        Assert.True(gemTab.activeSelf);
        Assert.False(propTab.activeSelf);

        Click(UIID.ShopPanel, "m_BtnCloseUI", 1);
        Assert.Null(Panel(UIID.ShopPanel));
        // The old tab references belong to the closed panel, so the prop tab is looked up on the
        // newly opened shop.
        Click(UIID.TopPanal, "GoldBtn");
        Assert.True(Get<GameObject>(Panel(UIID.ShopPanel), "m_PropTab.m_TabGameObject").activeSelf);
    }

    [Fact]
    public void GoldPack_IsBoughtWithDiamonds()
    {
        Boot();
        long gold = Player.GetGoldCount();
        OpenShop();

        Click(UIID.ShopPanel, "m_PropTab.m_GoldItems[0].m_ItemButton", 1);

        // Pack 1: 10 diamonds for 10 x 60 s of income, at least 100 a second.
        Assert.Equal(20 - 10, Diamonds);
        Assert.Equal(gold + 10 * 60 * 100, Player.GetGoldCount());
    }

    [Theory]
    [InlineData(0, "TreasureToolTime")]
    [InlineData(1, "BuyShipDicountTime")]
    [InlineData(2, "ShipIncomeTime")]
    public void Tool_IsBoughtWithDiamonds_AndItsTimeRunsOut(int index, string time)
    {
        Boot();
        SetDiamonds(30);
        OpenShop();
        // Reads the remaining seconds by the property name in InlineData, so one test covers all
        // three tools. A misspelled name would make GetProperty return null and the call throw.
        Func<int> left = () => (int)typeof(PlayerInfoData).GetProperty(time).GetValue(Player);

        Click(UIID.ShopPanel, "m_PropTab.m_ToolItems[" + index + "].m_ItemButton", 1);
        // Tool indexes 0 to 2 line up with shop items 2004 to 2006. The price is the item's Value
        // text parsed as an int.
        Assert.Equal(30 - int.Parse(TDShopItemTable.GetData(2004 + index).value), Diamonds);
        Assert.Equal(10, left());
        // The three scales are summed so that one check serves whichever tool was bought.
        Assert.True(Player.GetTreasureScale() + Player.GetBuyshipScale() + Player.GetIncomeScale() > 0);

        // 4.1 s takes the 10-second timer to 6, which shows it drops in whole seconds. The extra
        // tenth keeps the fourth tick off the boundary.
        EngineLoop.Run(4.1f);
        Assert.Equal(6, left());
        // Seven more seconds run past the end, and the timer rests at 0 rather than going below.
        EngineLoop.Run(7f);
        Assert.Equal(0, left());
        Assert.Equal(0, Player.GetTreasureScale() + Player.GetBuyshipScale() + Player.GetIncomeScale());
    }

    [Theory]
    [InlineData("m_PropTab.m_GoldItems[0].m_ItemButton")]
    [InlineData("m_PropTab.m_ToolItems[0].m_ItemButton")]
    public void ShopItem_IsRefusedWhenShortOfDiamonds(string item)
    {
        Boot();
        // Nine is below the price of both the gold pack and the first tool.
        SetDiamonds(9);
        long gold = Player.GetGoldCount();
        OpenShop();

        Click(UIID.ShopPanel, item, 1);

        Assert.Equal(9, Diamonds);
        Assert.Equal(gold, Player.GetGoldCount());
        // TreasureToolTime is tool 0's timer, so this also shows the refused tool case bought
        // nothing.
        Assert.Equal(0, Player.TreasureToolTime);
        Assert.Equal("Not enough diamonds", GameObject.Find("FloatMessage").GetComponent<Text>().text);
    }

    [Theory]
    [InlineData(false, 0)]
    [InlineData(true, 60)]
    public void GemItem_PaysDiamondsOnlyWhenTheStorePays(bool storePays, int gained)
    {
        // Set before Boot so it holds from the start. The finally resets it to false whatever the
        // asserts do, so later tests start from a store that does not pay.
        StoreStandIn.PaysFromNowOn(storePays);
        try
        {
            Boot();
            OpenShop();
            Assert.Equal("$0.99", Get<Text>(Panel(UIID.ShopPanel), "m_GemTab.m_GemItemList[0].m_PriceText").text);

            Click(UIID.ShopPanel, "m_GemTab.m_GemItemList[0].m_ItemButton", 3);

            Assert.Equal(20 + gained, Diamonds);
        }
        finally
        {
            StoreStandIn.PaysFromNowOn(false);
        }
    }

    [Theory]
    [InlineData(AdAnswer.Rewarded, true)]
    [InlineData(AdAnswer.Skipped, false)]
    public void FreeDiamondAd_PaysOnlyAWatchedAd(AdAnswer answer, bool paid)
    {
        WithAd(answer, () =>
        {
            Boot();
            OpenShop();
            // The reward is read from the panel's own label with its leading '+' removed, so the
            // expectation follows the table.
            int free = int.Parse(Get<Text>(Panel(UIID.ShopPanel), "m_GemTab.m_GetAdGemText").text.TrimStart('+'));

            Click(UIID.ShopPanel, "m_GemTab.m_AdBtn", 90);

            Assert.Equal(20 + (paid ? free : 0), Diamonds);
        });
    }

    [Theory]
    [InlineData(AdAnswer.Rewarded, true)]
    [InlineData(AdAnswer.Skipped, false)]
    public void FreeGoldAd_PaysOnlyAWatchedAd(AdAnswer answer, bool paid)
    {
        WithAd(answer, () =>
        {
            Boot();
            // One ship is bought so that income is above zero. Otherwise a paid and an unpaid ad
            // would both gain nothing.
            Click(UIID.MainPanel, "BottomBtn/AddBoatBtn");
            EngineLoop.Run(1f);
            int income = ShipsMgr.S.GetAllShipIncomePerSec();
            long gold = Player.GetGoldCount();
            OpenShop();

            Click(UIID.ShopPanel, "m_PropTab.m_AdButton", 90);

            // Income times 60 to 179 seconds (ShopItem 2007).
            long gained = Player.GetGoldCount() - gold;
            Assert.True(income > 0);
            // A paid gain is income times a whole number of seconds in [60, 180), hence the
            // modulo. With an income of 5, that allows 300 to 895 in steps of 5.
            Assert.True(paid ? gained >= income * 60 && gained < income * 180 && gained % income == 0 : gained == 0);
        });
    }

    [Theory]
    [InlineData("m_GemTab.m_AdBtn")]
    [InlineData("m_PropTab.m_AdButton")]
    public void SkippedShopAd_DoesNotStopLaterOfflineEarnings(string adButton)
    {
        WithAd(AdAnswer.Skipped, () =>
        {
            Boot();
            OpenShop();
            Click(UIID.ShopPanel, adButton, 3);
            Click(UIID.ShopPanel, "m_BtnCloseUI", 1);

            // 1000 s is well above the wait that the 120 s case further down shows is too short.
            ResumeAfter(1000);

            Assert.IsType<PopEarnPanel>(Panel(UIID.PopEarnPanel));
        });
    }
    #endregion

    #region Boost
    [Fact]
    public void Boost_BoughtWithDiamonds_CountsDownOnTheRightSide()
    {
        Boot();
        Click(UIID.MainPanel, "BoostBtn");
        // The boost button opens the panel registered as QuickOperationPanel, a BoostPanel.
        BoostPanel boost = (BoostPanel)Panel(UIID.QuickOperationPanel);
        Text speed = Get<Text>(Panel(UIID.MainPanel), "m_GamePanelRightCtrl.m_BuffContentView.m_TxtShipSpeedCD");

        Click(UIID.QuickOperationPanel, "m_DiamondButton", 1);

        // GlobalConfig: 120 s for 10 diamonds; one full bar a boost.
        Assert.Equal(20 - 10, Diamonds);
        Assert.Equal(120, Player.BoostSeconds);
        Assert.Equal(new[] { 1f, 0f }, new[] { Get<Image>(boost, "m_ImageList[0]").fillAmount, Get<Image>(boost, "m_ImageList[1]").fillAmount });
        Assert.Equal("02:00", speed.text);

        EngineLoop.Run(3.1f);
        // The count may tick on either side of a frame boundary after 3.1 s, hence the range. The
        // bar fill is checked against the same window as a fraction of 120.
        Assert.InRange(Player.BoostSeconds, 116, 117);
        Assert.Equal("01:57", speed.text);
        Assert.InRange(Get<Image>(boost, "m_ImageList[0]").fillAmount, 115f / 120, 118f / 120);

        // The end of the boost is passed with room to spare. The counter stays at 0 and the speed
        // row on the right is hidden.
        EngineLoop.Run(120f, 0.5f);
        Assert.Equal(0, Player.BoostSeconds);
        Assert.False(Get<RectTransform>(Panel(UIID.MainPanel), "m_GamePanelRightCtrl.m_BuffContentView.m_RectTrsShipSpeed").gameObject.activeSelf);
    }

    [Fact]
    public void Boost_IsRefusedWhenShortOfDiamonds()
    {
        Boot();
        SetDiamonds(9);
        Click(UIID.MainPanel, "BoostBtn");

        Click(UIID.QuickOperationPanel, "m_DiamondButton", 1);

        Assert.Equal(9, Diamonds);
        Assert.Equal(0, Player.BoostSeconds);
        // Besides refusing, the panel disables the button while diamonds are short.
        Assert.False(Get<Button>(Panel(UIID.QuickOperationPanel), "m_DiamondButton").interactable);

        // Diamonds gained while the panel stays open make the boost buyable again.
        SetDiamonds(10);
        // A tenth of a second lets the open panel react to the diamond event and re-enable the
        // button before the next click.
        EngineLoop.Run(0.1f);
        Click(UIID.QuickOperationPanel, "m_DiamondButton", 1);
        Assert.Equal(120, Player.BoostSeconds);
    }

    [Theory]
    [InlineData(AdAnswer.Rewarded, true)]
    [InlineData(AdAnswer.Skipped, false)]
    public void BoostAd_PaysOnlyAWatchedAd(AdAnswer answer, bool paid)
    {
        WithAd(answer, () =>
        {
            Boot();
            Click(UIID.MainPanel, "BoostBtn");

            Click(UIID.QuickOperationPanel, "m_AdButton", 3);

            // A paid boost may already have lost a second in the three frames, so 119 to 120. An
            // unpaid one stays exactly 0.
            Assert.InRange(Player.BoostSeconds, paid ? 119 : 0, paid ? 120 : 0);
            Assert.Equal(20, Diamonds);
        });
    }
    #endregion

    #region Offline earnings
    [Theory]
    // 10000 s away, capped at level 1's 7200 s.
    [InlineData(1, 1, 1001, 1, 0, 10000, 7200)]
    // Late game: six top ships, offline talent 2 and level 30's 28080 s earn more than an int holds.
    [InlineData(3, 30, 1030, 6, 2, 30000, 28080)]
    public void OfflineEarnings_OnResume_TakenOnce(int world, int level, int shipId, int ships, int talent, int away, int cap)
    {
        Boot();
        GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex = world;
        Player.m_Level = level;
        for (int i = 0; i < talent; i++)
        {
            // Each event adds one OfflineProfit level, which is the scale OfflineReward reads.
            GameDataMgr.S.SendEvent(EventID.OnAddTalentLevel, (int)TalentData.TalentType.OfflineProfit, 1);
        }
        for (int i = 0; i < ships; i++)
        {
            SendShipToSea(shipId, Vector3.zero);
        }
        // One step after all the drops lets every ship reach the sea before the gold baseline is
        // taken.
        EngineLoop.Step();
        long gold = Player.GetGoldCount();

        ResumeAfter(away);
        Assert.IsType<PopEarnPanel>(Panel(UIID.PopEarnPanel));
        // The mask collects the plain reward and closes the panel.
        Click(UIID.PopEarnPanel, "m_PopEarnPanelBody.m_BtnMask", 2);

        Assert.Null(Panel(UIID.PopEarnPanel));
        // The expectation uses the cap, not the time away. In the first case, 10000 s is paid as
        // 7200 s.
        Assert.Equal(gold + OfflineReward(cap, shipId, ships), Player.GetGoldCount());
    }

    [Fact]
    public void OfflineEarnings_TripledForDiamonds_OnceAfterASecondResume()
    {
        Boot();
        long gold = Player.GetGoldCount();
        ResumeAfter(1000);
        // The app goes away again while the panel is up: the panel shows the new time.
        ResumeAfter(500);

        // The diamond button costs 10 diamonds and pays three times the plain reward.
        Click(UIID.PopEarnPanel, "m_PopEarnPanelBody.m_BtnDiamond", 2);

        Assert.Null(Panel(UIID.PopEarnPanel));
        Assert.Equal(20 - 10, Diamonds);
        // The tripling includes the plus-one inside OfflineReward: 3 × (1 + x).
        Assert.Equal(gold + 3 * OfflineReward(500), Player.GetGoldCount());
    }

    [Fact]
    public void OfflineEarnings_DiamondsRefusedWhenShort()
    {
        Boot();
        SetDiamonds(9);
        long gold = Player.GetGoldCount();
        ResumeAfter(1000);

        Click(UIID.PopEarnPanel, "m_PopEarnPanelBody.m_BtnDiamond", 2);

        // A refused diamond payment leaves the panel open, so the other choices remain.
        Assert.NotNull(Panel(UIID.PopEarnPanel));
        Assert.Equal(9, Diamonds);
        Assert.Equal(gold, Player.GetGoldCount());
    }

    [Theory]
    [InlineData(120, true)]
    [InlineData(1000, false)]
    public void OfflineEarnings_NotOfferedBelowTheRules(int secondsAway, bool shipAtSea)
    {
        Boot();

        // The first case has a ship at sea but only 120 s away. The second is 1000 s away with no
        // ship.
        ResumeAfter(secondsAway, shipAtSea);

        Assert.Null(Panel(UIID.PopEarnPanel));
    }

    [Theory]
    [InlineData(AdAnswer.Rewarded, true)]
    [InlineData(AdAnswer.Skipped, false)]
    public void OfflineDoubleAd_PaysOnlyAWatchedAd(AdAnswer answer, bool paid)
    {
        WithAd(answer, () =>
        {
            Boot();
            long gold = Player.GetGoldCount();
            ResumeAfter(1000);

            Click(UIID.PopEarnPanel, "m_PopEarnPanelBody.m_BtnAdToDouble", 3);

            Assert.Equal(gold + (paid ? 2 * OfflineReward(1000) : 0), Player.GetGoldCount());
            // Only a paid ad closes the panel. A skipped one leaves it open with gold unchanged.
            Assert.Equal(paid, Panel(UIID.PopEarnPanel) == null);
        });
    }
    #endregion
}
