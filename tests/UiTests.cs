/*
 * Plays the main screen the way a player does. Buttons are clicked by transform path, and ships
 * are dragged between merge slots with a pointer-down on the ship and an EasyTouch touch-up at the
 * drop point. Each result is checked in slot contents, balances, open panels and the saved ship
 * data. Slots are numbered from 1 through ShipMergeBtnContainerMgr, and ShipIn reports an empty
 * slot as 0. Sea and merge tests boot past guide 2. The DigitMgr tests at the end call no start
 * and check number and time formatting alone.
 */
using System.Linq;
using HedgehogTeam.EasyTouch;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static GameBoot;
using UEventSystem = UnityEngine.EventSystems.EventSystem;

/// <summary>
/// The main screen after the start: panels open by id, ships are bought from the bottom button
/// and the ship list, merged, moved and discarded on the slots, and each result is saved.
/// </summary>
public class UiTests
{
    #region Helpers
    /// <summary>
    /// Slots are keyed 1 to 12 in the container dictionary.
    /// </summary>
    static ShipMergeBtnContainer Slot(int index)
    {
        return ShipMergeBtnContainerMgr.S.GetContainerByIndex(index);
    }

    static int ShipIn(int slot)
    {
        // 0 cannot clash with a ship, since ship ids start at 1001.
        return Slot(slot).IsFilled ? Slot(slot).ShipMergeBtn.ShipID : 0;
    }

    static void ClickAddBoat()
    {
        Click(Find(UIID.MainPanel, "BottomBtn/AddBoatBtn"));
    }

    /// <summary>
    /// Buys a ship from the bottom button for each slot, with the gold for it; the slot count.
    /// </summary>
    static int FillTheSlots()
    {
        // 100000 gold covers all twelve purchases at the rising prices (50, then 54, and so on).
        GameDataMgr.S.SendEvent(EventID.OnAddGoldCount, 100000L);
        // The count comes from the board itself. Buying_RefusedWhenSlotsAreFull pins it at 12.
        int slotCount = ShipMergeBtnContainerMgr.S.m_ShipMergeBtnContainerDic.Count;
        for (int i = 0; i < slotCount; i++)
        {
            ClickAddBoat();
        }
        // One second lets each bought ship appear on its slot.
        EngineLoop.Run(1f);
        return slotCount;
    }

    /// <summary>
    /// Presses the ship on a slot and lets go at a screen point.
    /// </summary>
    static void Drag(int fromSlot, Vector2 to)
    {
        ShipMergeBtn btn = Slot(fromSlot).ShipMergeBtn;
        // The pointer-down starts the drag on the ship's button. The release comes from EasyTouch
        // at the target point, so the drop is decided by where the touch ends.
        ExecuteEvents.Execute(btn.gameObject, new PointerEventData(UEventSystem.current), ExecuteEvents.pointerDownHandler);
        EasyTouch.FireTouchUp(new Gesture { position = to });
    }

    /// <summary>
    /// The start on a save whose first guide is done: its mask keeps ships off the sea.
    /// </summary>
    static void BootAfterFirstGuide()
    {
        Fresh();
        // The flag is set between Fresh and Run so that the start reads it.
        PlayerPrefs.SetInt("GuideFinish_2", 1);
        Run();
        EngineLoop.Run(0.2f);
    }

    static int SavedBestShip()
    {
        // The data is saved, then read back through a new GameDataHandler, so the result reflects
        // what was written.
        GameDataMgr.S.Save();
        return new GameDataHandler().GetShipBoughtData().GetUnlockedShipIdInWorld();
    }
    #endregion

    [Fact]
    public void BottomButton_BuysCurrentShipWithGold()
    {
        Boot();
        long gold = Player.GetGoldCount();
        Text price = Find(UIID.MainPanel, "BottomBtn/AddBoatBtn/PriceText").GetComponent<Text>();
        // The first ship costs 50.
        Assert.Equal("50", price.text);

        ClickAddBoat();
        EngineLoop.Run(1f);

        Assert.Equal(1001, ShipIn(1));
        Assert.True(Slot(1).ShipMergeBtn.gameObject.activeSelf);
        Assert.Equal(gold - 50, Player.GetGoldCount());
        // 50 × 1.08, ship 1001's cost factor from the table, gives the next price of 54.
        Assert.Equal("54", price.text);
        Assert.Equal((gold - 50).ToString(), Find(UIID.TopPanal, "GoldBtn/GoldText").GetComponent<Text>().text);
        // Single fails unless exactly one ship is saved on the board.
        var saved = GameDataMgr.S.GetShipInUseData().m_ShipInMergeContainerList.Single();
        Assert.Equal(1001, saved.m_ShipId);
        Assert.Equal(1, saved.m_ContainerIndex);
    }

    [Fact]
    public void ShipList_BuysWithGoldAndWithDiamonds()
    {
        Boot();
        long gold = Player.GetGoldCount();
        int diamonds = Player.m_DiamondCount;

        Click(Find(UIID.MainPanel, "BoatListBtn"));
        Assert.IsType<BuyShipPanel>(UIMgr.S.FindPanel(UIID.ShipListPanel));
        Click(Find(UIID.ShipListPanel, "List/Content/item0/BuyBtn"));
        Assert.Equal(1001, ShipIn(1));
        Assert.Equal(gold - 50, Player.GetGoldCount());
        // The row's icon material is kept so its destruction can be checked after the list closes.
        Material icon = Get<Image>(Find(UIID.ShipListPanel, "List/Content/item0").GetComponent<BuyShipListUIItem>(), "m_ShipIcon").material;
        Click(Find(UIID.ShipListPanel, "QuitBtn"));
        Assert.Null(UIMgr.S.FindPanel(UIID.ShipListPanel));

        // With ship 1004 reached, ship 1002 is sold for diamonds (7).
        GameDataMgr.S.SendEvent(EventID.OnMergeShip, 1004);
        Click(Find(UIID.MainPanel, "BoatListBtn"));
        Click(Find(UIID.ShipListPanel, "List/Content/item1/BuyBtn"));

        Assert.Equal(1002, ShipIn(2));
        // Gold is unchanged, so the second ship was paid in diamonds alone.
        Assert.Equal(diamonds - 7, (int)Player.m_DiamondCount);
        Assert.Equal(gold - 50, Player.GetGoldCount());
        // The closed list's rows took their icon materials with them.
        EngineLoop.Step();
        // Unity's == reports a destroyed object as null even while the reference remains, hence ==
        // null rather than Assert.Null.
        Assert.True(icon == null);
    }

    [Fact]
    public void ShipList_RefusesWhenShort()
    {
        Boot();
        // Both balances are zeroed through the add events by sending their negatives.
        GameDataMgr.S.SendEvent(EventID.OnAddGoldCount, -Player.GetGoldCount());
        GameDataMgr.S.SendEvent(EventID.OnAddDiamondCount, -Player.m_DiamondCount);
        // Reaching 1004 makes row 1 the diamond item, so both the gold and the diamond row are
        // tried.
        GameDataMgr.S.SendEvent(EventID.OnMergeShip, 1004);

        Click(Find(UIID.MainPanel, "BoatListBtn"));
        Click(Find(UIID.ShipListPanel, "List/Content/item0/BuyBtn"));
        Click(Find(UIID.ShipListPanel, "List/Content/item1/BuyBtn"));
        EngineLoop.Run(1f);

        Assert.Null(ShipMergeBtnContainerMgr.S.m_ShipMergeBtnContainerDic.Values.FirstOrDefault(c => c.IsFilled));
        Assert.Equal(0, Player.GetGoldCount());
        Assert.Equal(0, (int)Player.m_DiamondCount);
    }

    [Fact]
    public void Buying_RefusedWhenSlotsAreFull()
    {
        Boot();
        int slotCount = FillTheSlots();
        long gold = Player.GetGoldCount();

        Click(Find(UIID.MainPanel, "BoatListBtn"));
        Click(Find(UIID.ShipListPanel, "List/Content/item0/BuyBtn"));

        Assert.Equal(12, slotCount);
        Assert.Equal(gold, Player.GetGoldCount());
        Assert.Equal(slotCount, GameDataMgr.S.GetShipInUseData().m_ShipInMergeContainerList.Count);
        // The refusal shows its reason in ShipTipsPanel.
        Assert.Equal("The Checker is full", Find(UIID.ShipTipsPanel, "Tip/Content").GetComponent<Text>().text);
    }

    [Theory]
    [InlineData(3, true)]
    [InlineData(2, false)]
    public void GoldBuy_OffersAFreeUpgrade_TakenForDiamondsOnlyWhenEnough(int diamonds, bool paid)
    {
        Boot();
        // With ship 1004 reached, ship 1001 may be upgraded (to 1002, for half its 7 diamonds).
        GameDataMgr.S.SendEvent(EventID.OnMergeShip, 1004);
        // The upgrade costs 7 / 2 = 3 in whole diamonds, so 3 is enough and 2 is not.
        Player.m_DiamondCount = diamonds;

        ClickAddBoat();
        // The gold buy holds the ship back while RandomUpPanel offers the upgrade.
        Assert.False(Slot(1).IsFilled);
        Click(Find(UIID.RandomUpPanel, "DiamondBtn"));

        Assert.Equal(paid, UIMgr.S.FindPanel(UIID.RandomUpPanel) == null);
        Assert.Equal(paid ? 1002 : 0, ShipIn(1));
        Assert.Equal(paid ? 0 : diamonds, (int)Player.m_DiamondCount);
    }

    [Fact]
    public void TwoEqualShips_MergeIntoTheNext_AndTheRevealGivesExp()
    {
        BootAfterFirstGuide();
        FillTheSlots();

        // A finger on the last slot's ship, as the board lays it over its slot.
        GameBoot.Drag(Slot(12).ShipMergeBtn.transform.position, Slot(1).transform.position);
        EngineLoop.Run(1f);

        Assert.Equal(1002, ShipIn(1));
        Assert.False(Slot(12).IsFilled);
        Assert.Equal(1002, SavedBestShip());

        // The first ship of its kind is revealed; closing the reveal sends its merge exp.
        Assert.IsType<ShipFirstMerge>(UIMgr.S.FindPanel(UIID.ShipFirstMergePanel));
        // The reveal gets time to finish before the exp baseline is read and the panel is closed.
        EngineLoop.Run(3f);
        int exp = Player.m_CurExp;
        Click(Find(UIID.ShipFirstMergePanel, "CloseBtn"));
        // The close gets time to complete, and the exp is sent with it.
        EngineLoop.Run(1.5f);
        Assert.Null(UIMgr.S.FindPanel(UIID.ShipFirstMergePanel));
        Assert.Equal(exp + TDShipTable.GetData(1002).mergeExp, (int)Player.m_CurExp);
    }

    [Fact]
    public void Ship_MovesToAnEmptySlot()
    {
        Boot();
        ClickAddBoat();
        EngineLoop.Run(1f);

        // Slot 5 is empty, so the drop moves the ship rather than merging.
        Drag(1, Slot(5).transform.position);

        Assert.False(Slot(1).IsFilled);
        Assert.Equal(1001, ShipIn(5));
        Assert.Equal(5, GameDataMgr.S.GetShipInUseData().m_ShipInMergeContainerList.Single().m_ContainerIndex);
    }

    [Fact]
    public void Ship_DroppedOnTheBag_IsGone()
    {
        Boot();
        ClickAddBoat();
        EngineLoop.Run(1f);

        // GarbageSkeleton is the drop point that discards a ship.
        Drag(1, Find(UIID.MainPanel, "GarbageSkeleton").position);

        Assert.False(Slot(1).IsFilled);
        Assert.Empty(GameDataMgr.S.GetShipInUseData().m_ShipInMergeContainerList);
    }

    [Fact]
    public void Ship_SentToSea_ComesBackFromTheStrip()
    {
        BootAfterFirstGuide();
        ClickAddBoat();
        EngineLoop.Run(1f);

        // The planet is above the slots: this drop lands on its water.
        Drag(1, new Vector2(540, 1700));
        EngineLoop.Run(0.5f);
        Assert.False(Slot(1).IsFilled);
        // Single fails unless the strip shows exactly one ship at sea.
        ShipItemInScroll item = ShipInUseMgr.S.m_lstShipItem.Single();
        Assert.Equal(1001, item.ShipId);

        // Tapping the strip item calls the ship back to the first free slot.
        Click(item.transform);
        EngineLoop.Run(0.5f);

        Assert.Equal(1001, ShipIn(1));
        Assert.True(Slot(1).ShipMergeBtn.gameObject.activeSelf);
        Assert.Empty(ShipInUseMgr.S.m_lstShipItem);
        Assert.Empty(GameDataMgr.S.GetShipInUseData().m_ShipInWorldList);

        // Three ships at sea called back by quick taps, a frame apart: each comes back once and
        // leaves the strip.
        GameDataMgr.S.SendEvent(EventID.OnAddGoldCount, 1000L);
        Drag(1, new Vector2(540, 1700));
        for (int i = 0; i < 2; i++)
        {
            ClickAddBoat();
            EngineLoop.Run(1f);
            Drag(1, new Vector2(540, 1700));
        }
        // ToArray copies the list, because recalled items leave it while the loop runs.
        foreach (ShipItemInScroll ship in ShipInUseMgr.S.m_lstShipItem.ToArray())
        {
            Click(ship.transform);
            // One step between taps reproduces quick taps a frame apart.
            EngineLoop.Step();
        }
        EngineLoop.Run(0.5f);
        Assert.Empty(ShipsMgr.S.ShipList);
        Assert.Empty(ShipInUseMgr.S.m_lstShipItem);
    }

    [Fact]
    public void Strip_MoreShipsButton_ScrollsToTheEnd()
    {
        BootAfterFirstGuide();
        GameDataMgr.S.SendEvent(EventID.OnAddGoldCount, 100000L);
        // Each ship is bought into slot 1 and then dropped on the water, so slot 1 is free again
        // for the next one.
        for (int i = 0; i < 6; i++)
        {
            ClickAddBoat();
            EngineLoop.Run(1f);
            Drag(1, new Vector2(540, 1700));
        }
        Transform more = Find(UIID.MainPanel, "ShipStrip/MoreShipBtn");
        RectTransform content = (RectTransform)Find(UIID.MainPanel, "ShipStrip/ShipList/Content");
        Assert.Equal(6, ShipInUseMgr.S.m_lstShipItem.Count);
        Assert.True(more.gameObject.activeSelf);

        Click(more);

        // Six 150 cells with 10 between are 50 wider than the 900 view.
        Assert.Equal(-50f, content.anchoredPosition.x, 3);
        // After the scroll to the end, the button dims to alpha 0.4.
        Assert.Equal(0.4f, more.GetComponent<Image>().color.a, 3);
    }

    [Fact]
    public void ClosedPanel_IsRebuiltOnTheNextOpen()
    {
        Boot();
        Click(Find(UIID.MainPanel, "BoatListBtn"));
        AbstractPanel first = UIMgr.S.FindPanel(UIID.ShipListPanel);
        int updates = 0;
        // The handler is registered after the first open, so only events from the close and the
        // reopen are counted.
        Ixberex.EventSystem.S.Register(EngineEventID.OnPanelUpdate, (key, args) => updates++);

        first.CloseSelfPanel();
        // One step lets the closed panel be destroyed, which makes first compare equal to null
        // below.
        EngineLoop.Step();
        Click(Find(UIID.MainPanel, "BoatListBtn"));

        Assert.True(first == null);
        Assert.NotSame(first, UIMgr.S.FindPanel(UIID.ShipListPanel));
        Assert.Equal(2, updates);
        Assert.False(UIMgr.S.IsOnlyExistMainUI());
        // The ship list counts as full-screen, as the UI style table flags it.
        Assert.True(UIMgr.S.IsExistFullScreenUI());
    }

    [Theory]
    [InlineData(1234567L, 1234567, "")]
    [InlineData(98765432L, 98765, "K")]
    [InlineData(1234567890L, 1234567, "K")]
    [InlineData(12345678901L, 12345, "M")]
    public void DigitMgr_CutsLongNumbersByThousands(long value, int shown, string sign)
    {
        // Up to seven digits are shown as they are. Eight to ten digits drop three digits and add
        // "K", and eleven drop six and add "M". For example, 98765432 has eight digits, giving
        // 98765 and "K".
        Assert.Equal(shown, DigitMgr.S.GetShowDigitSum(value));
        Assert.Equal(sign, DigitMgr.S.GetShowDigitSignByLength(value.ToString().Length));
        // N0 adds group separators, so the expected text is built with the same format rather than
        // written out.
        Assert.Equal(string.Format("{0:N0}{1}", shown, sign), DigitMgr.S.GetShowFormatDigitSumSign(value));
    }

    [Fact]
    public void DigitMgr_TimeTexts()
    {
        // Under an hour the text is mm:ss, and from an hour it is h:mm:ss. A negative count shows
        // 00:00.
        Assert.Equal("01:15", DigitMgr.S.GetCountDownBySum(75));
        Assert.Equal("1:02:05", DigitMgr.S.GetCountDownBySum(3725));
        Assert.Equal("00:00", DigitMgr.S.GetCountDownBySum(-3));
        // 90061 s is 25 h 1 min 1 s, and the hours are not folded into days.
        Assert.Equal("25:01:01", DigitMgr.S.GetGameTimeByS(90061));
        Assert.Equal("x1.5", DigitMgr.S.GetInComeByFloatValue(1.5f));
    }
}
