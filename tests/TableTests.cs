/*
 * Loads the game's tables from a fresh state and checks them through the game's own table code and
 * captured log lines. It checks that every table TableConfig lists is parsed, that the shipped
 * rows hold what gameplay lookups ask for, and how Parse treats headers, empty cells, duplicate
 * ids and unknown keys. Table data is held statically, so tests that feed Parse hand-made text
 * re-parse the shipped resource in finally. Hand-made text is tab-separated with a header row and
 * is encoded by Bytes; Shipped loads the bytes the game ships.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;
using static GameBoot;

/// <summary>
/// Tables: the start loads every table from the shipped data, the game's lookups find their rows,
/// and the parse rules the tables rest on, all through the game's own table code.
/// </summary>
public class TableTests
{
    [Fact]
    public void Start_LoadsEveryListedTable_ThenBuildsTheConstArrays()
    {
        GameBoot.Fresh();
        // Logs collects the lines written during the action. The module has finished loading by
        // the time AddCom returns, since the flag is already true.
        List<string> logs = Logs(() => Assert.True(GameMgr.S.AddCom<TableModule>().isTableLoadFinish));

        // Each listed table is parsed with its row count, and the const arrays are built after the last.
        int lastTable = -1;
        foreach (TDTableMetaData table in TableConfig.preLoadTableArray)
        {
            // Each pass overwrites lastTable, so it ends as the index of the last listed table's
            // line, which the order check below compares against.
            lastTable = logs.FindIndex(log => log.StartsWith("Log: Table " + table.tableName + " loaded: "));
            Assert.True(lastTable >= 0, table.tableName);
        }
        // Thirty ship rows match the ids 1001 to 1030 checked further down.
        Assert.Contains("Log: Table Ship loaded: 30 rows", logs);
        // The finish line, after which the const arrays exist, must come after every table's load
        // line.
        Assert.True(logs.IndexOf("Log: Load table finished") > lastTable);
        // A constant answers only after the arrays are built, so this confirms that step ran.
        Assert.Equal("sound_button_click", TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
    }

    [Fact]
    public void ShippedTables_HoldEveryRowAndKeyTheGameLooksUp()
    {
        GameBoot.Fresh();
        // On a device whose culture writes decimals with a comma, the tables' '.' decimals read the same.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            // Tables are loaded here while the comma culture is current.
            GameMgr.S.AddCom<TableModule>();
            // A new start has none of the data Init builds; an earlier start's would come first.
            ((IList)typeof(TDTalentTable).GetField("m_TalentDataList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            ((IList)typeof(TDMonsterTable).GetField("m_MonsterDataList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            // GameplayMgr.InitGameplay's table calls throw on a missing row.
            TDTalentTable.Init();
            TDMonsterTable.Init();
            TDTreasureBoxConfigTable.Init();
            // Exact float matches such as 0.5f here would fail if the '.' in the data were read as
            // a grouping mark under de-DE.
            Assert.Equal(0.5f, TDGlobalConfigTable.GetLongClickTimeCounter());
            TDMonsterTable.MonsterData monster = TDMonsterTable.GetMonsterData((int)MonsterController.MonsterType.Hydra);
            Assert.Equal(new[] { 1.35f, 1.12f, 1f }, new[] { monster.hpRatio, monster.minHPRatio, monster.baseGoldRewardRatio });
            Assert.Equal(0.1f, TDTalentTable.GetTalentData(TalentData.TalentType.BoatIncome).talentEffect[0]);
            TDTalentTable.Data offline = TDTalentTable.GetTalentData(TalentData.TalentType.OfflineProfit);
            Assert.Equal(new[] { 0.1f, 0.3f }, new[] { offline.normalOfflineEffect[0], offline.videoOfflineEffect[0] });
            Assert.Equal(1.08f, TDShipTable.GetShipData(1001).costIncreaseFactorArray[0]);
            Assert.Equal(1.04f, TDShipTable.GetShipSpeed(1002));
            Assert.Equal(new Vector3(-5.25f, 0, 1), TDHarborTable.GetHarborStartPos(1001));
        }
        finally
        {
            // The old culture is restored before the checks that do not depend on it.
            CultureInfo.CurrentCulture = culture;
        }

        // These are the first ship ids of worlds 1, 2 and 3, all in one id space that ends at
        // 1030.
        int[] firstShip = { 1001, 1009, 1018 };
        for (int world = 1; world <= 3; world++)
        {
            // Orders run 1..n over consecutive ids from the world's first ship; incomes rise.
            Assert.Equal(firstShip[world - 1], TDShipTable.GetFirstShipIdInWorld(world));
            for (int i = 0; i < TDShipTable.GetWorldShipCount(world); i++)
            {
                Assert.Equal(firstShip[world - 1] + i, TDShipTable.GetShipDataByIndex(world, i).shipID);
                // Index 0 has no predecessor. Every later ship must earn strictly more than the
                // one before it in the same world.
                Assert.True(i == 0 || TDShipTable.GetShipIncomeInWorld(world, firstShip[world - 1] + i) > TDShipTable.GetShipIncomeInWorld(world, firstShip[world - 1] + i - 1));
            }
            // A new world starts with the initial gold and no ship, so its first ship must be affordable.
            TDShip first = TDShipTable.GetShipData(firstShip[world - 1]);
            // The cost is taken for the world being checked, since GetDataInWorld picks a world's
            // entry from the ship's cost array.
            Assert.True(first.GetDataInWorld(first.costGoldArray, world) <= TDGlobalConfigTable.GetInitGold());
            Assert.Equal(2, TDHarborTable.GetInitUnlockedHarborIdList(world).Count);
        }
        Assert.Equal(1030, TDShipTable.GetMaxShipId());
        Assert.True(TDHarborTable.GetHarborUnlockCost(1003) > 0);

        // The last level's exp is out of reach; every level's diamond reward is integer text.
        int maxLevel = TDLevelTable.GetPlayerMaxLevel();
        Assert.True(TDLevelTable.GetData(maxLevel).upgradeExp > 100000000);
        for (int level = 1; level <= maxLevel; level++)
        {
            // int.Parse throws on non-integer text, which fails the test. The parsed value itself
            // is not used.
            int.Parse(TDLevelTable.GetData(level).diamondReward);
        }

        foreach (TalentData.TalentType type in Enum.GetValues(typeof(TalentData.TalentType)))
        {
            if (type == TalentData.TalentType.None)
            {
                continue;
            }
            TDTalentTable.Data talent = TDTalentTable.GetTalentData(type);
            // A talent keeps its per-level values in talentEffect or, like OfflineProfit above, in
            // normalOfflineEffect. Whichever it has must hold an entry for every level up to
            // talentMaxLv, as must the cost array.
            Assert.True((talent.talentEffect ?? talent.normalOfflineEffect).Length >= talent.talentMaxLv);
            Assert.True(talent.talentCost.Length >= talent.talentMaxLv);
            // These checks count Get returning its own key as missing text, so a translated key
            // must come back different.
            Assert.NotEqual(talent.talentName, TDLanguageTable.Get(talent.talentName));
            Assert.NotEqual(talent.talentDes, TDLanguageTable.Get(talent.talentDes));
        }

        Assert.Equal(2, TDMonsterTable.GetMonsterData((int)MonsterController.MonsterType.Hydra).monsterSpawnInterval.Length);
        Assert.InRange(TDMonsterTable.GetDiamondReward((int)MonsterController.MonsterType.Octopus), 1, 100);
        Assert.InRange(TDTreasureBoxConfigTable.GetRareBoxTP(), 1, 100);
        // The pair is read from one '|'-separated cell, the same format the duplicate-id test
        // feeds as "1|2".
        Assert.Equal(2, TDShopItemTable.GetFreeAdAddDiamond().Length);
        Assert.InRange(TDShopItemTable.GetAdAddGoldTime(), 1, 3600);
        for (int id = 2001; id <= 2006; id++)
        {
            // Items 2004 to 2006 are the tool prices ShopTests parses. The gold pack shares the id
            // range.
            int.Parse(TDShopItemTable.GetData(id).value);
        }
        Assert.True(TDUIStyleTable.GetScreenIsFullByUIId((int)UIID.ShopPanel));
        Assert.False(TDUIStyleTable.GetScreenIsFullByUIId((int)UIID.MainPanel));

        foreach (ConstType key in Enum.GetValues(typeof(ConstType)))
        {
            // An empty string is what a constant with no value and no default gives (see the last
            // test), so every ConstType needs a value.
            Assert.NotEqual(string.Empty, TDConstTable.QueryString(key));
        }

        // These are the fixed UI keys, split on single spaces. Ship names and harbor names and
        // descriptions are added from the loaded rows.
        var keys = new List<string>(("AboutText BattleLosePanel_ADText BattleWinPanel_BtnOK BattleWinPanel_DamageText BattleWinPanel_TimeText "
            + "BoostPanel_FreeButton BoostPanel_SpeedText BoostPanel_TimeText BoostPanel_Title Evolve_StoneToBronze Evolve_BronzeToViking "
            + "GoalListPanel_BtnText GoalListPanel_BtnmMaxIsland MainGamePanel_IncomeUnit OfflinePanel_ADButton OfflinePanel_DiamondButton "
            + "OfflinePanel_Tip OfflinePanel_Title Panel_TapClose PlayerInfoPanel_BoatCount PlayerInfoPanel_HarborCount PlayerInfoPanel_IncomeRate "
            + "PlayerInfoPanel_PlayerLv PlayerInfoPanel_TechPoint PlayerInfoPanel_Title PlayerInfoPanel_TotalIncome PlayerInfoPanel_Treasure "
            + "PlayerinfoPanel_PlayTIme SettingPanel_Title ShipFreeUpgradePanel_Title ShipHandbookPanel_Title ShipPanel_ShipProperty1 "
            + "ShipPanel_ShipProperty2 ShipPanel_Title ShopPanel_ADsTitle ShopPanel_DiamondLack ShopPanel_GemTab ShopPanel_GemTitle "
            + "ShopPanel_MemberTab ShopPanel_PropTab ShopPanel_PropTitle ShopProp_Telescope ShopProp_CraftBoat ShopProp_Cargo TalentPanel_Title").Split(' '));
        TDShipTable.dataList.ForEach(ship => keys.Add(ship.shipName));
        TDHarborTable.dataList.ForEach(harbor => keys.AddRange(new[] { harbor.harborName, harbor.harborDescription }));
        foreach (string key in keys)
        {
            Assert.NotEqual(key, TDLanguageTable.Get(key));
        }

        for (int i = 1; i <= 6; i++)
        {
            // Purchase prices p1 to p6 must rise strictly, and p1 must only be above zero.
            Assert.True(TDPurchaseTable.GetData("p" + i).price > (i == 1 ? 0 : TDPurchaseTable.GetData("p" + (i - 1)).price));
        }
        Assert.NotNull(TDAdPlacementTable.GetData("ShopReward"));
    }

    [Fact]
    public void Parse_MatchesColumnsByHeaderName_AndMissingColumnsOrEmptyCellsKeepTheDefault()
    {
        GameBoot.Fresh();
        try
        {
            // The columns are out of order and include an unknown "Extra". UnlockCost and HarborID
            // are found by header name, the TpValue cell is empty, and lines end in \r\n.
            TDHarborTable.Parse(Bytes("Extra\tUnlockCost\tHarborID\tTpValue\r\nx\t750\t1005\t\r\n"));

            TDHarbor harbor = TDHarborTable.GetData(1005);
            Assert.Equal(750L, TDHarborTable.GetHarborUnlockCost(1005));
            Assert.Equal(0, harbor.tpValue);
            // isUnlock and harborName have no column in this text, so they keep their defaults.
            Assert.False(harbor.isUnlock);
            Assert.Null(harbor.harborName);
        }
        finally
        {
            // The shipped rows are re-parsed so later tests see the real harbors rather than the
            // single test row.
            TDHarborTable.Parse(Shipped("Harbor"));
        }
    }

    [Fact]
    public void Parse_DropsADuplicateId_AndAnUnknownIdWarnsAndGivesNull()
    {
        GameBoot.Fresh();
        try
        {
            // The same id appears twice with different values.
            List<string> logs = Logs(() => TDShopItemTable.Parse(Bytes("Id\tValue\n1013\t1|2\n1013\t3|4\n")));

            // A count of 1 shows both that Parse replaced the shipped rows and that the second
            // 1013 was dropped.
            Assert.Equal(1, TDShopItemTable.count);
            // The kept value is the first row's "1|2", split on '|'.
            Assert.Equal(new[] { 1, 2 }, TDShopItemTable.GetFreeAdAddDiamond());
            Assert.Contains("Error: Invaild,  TDShopItemTable Id already exists 1013", logs);
            // An unknown id gives null and logs exactly one warning naming the key and the table.
            Assert.Equal(new[] { "Warning: Can't find key 2001 in TDShopItem" }, Logs(() => Assert.Null(TDShopItemTable.GetData(2001))));
        }
        finally
        {
            TDShopItemTable.Parse(Shipped("ShopItem"));
        }
    }

    [Fact]
    public void ConstQuery_WithoutAValue_GivesTheDefault_OrEmptyWithAWarning()
    {
        GameBoot.Fresh();
        try
        {
            TDConstTable.Parse(Bytes("Key\tValue\nSOUND_HIT\thit\n"));
            // InitArrays runs after Parse, as the module's load does, before any QueryString.
            TDConstTable.InitArrays(typeof(ConstType));

            Assert.Equal("hit", TDConstTable.QueryString(ConstType.SOUND_HIT, "x"));
            Assert.Equal("x", TDConstTable.QueryString(ConstType.SOUND_WARNING, "x"));
            // With no default given, a missing value comes back as an empty string plus a single
            // warning.
            Assert.Equal(new[] { "Warning: No const value for SOUND_WARNING" }, Logs(() => Assert.Equal(string.Empty, TDConstTable.QueryString(ConstType.SOUND_WARNING))));
        }
        finally
        {
            // The shipped constants are restored and their arrays rebuilt, so later lookups see
            // the real values.
            TDConstTable.Parse(Shipped("ConstTable"));
            TDConstTable.InitArrays(typeof(ConstType));
        }
    }

    private static byte[] Bytes(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }

    private static byte[] Shipped(string tableName)
    {
        // Resources.Load gives null for a missing name, and the `as` keeps that null, so .bytes
        // would throw.
        return (Resources.Load(tableName, typeof(TextAsset)) as TextAsset).bytes;
    }
}
