using System;
using System.Collections.Generic;
using System.IO;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;
using static GameBoot;

/// <summary>
/// The saved game: data events through EventSystem to a live GameDataMgr,
/// found in the save after a reload; the last play time and the play time in PlayerPrefs.
/// </summary>
public class SaveTests
{
    #region Helpers

    /// <summary>
    /// Fresh engine and save folder, the tables, then a live GameDataMgr after its Init, as the
    /// start does (without the rest of the gameplay).
    /// </summary>
    private static GameDataMgr Boot()
    {
        GameBoot.Fresh();
        new GameObject("Tables").AddComponent<TableModule>();
        TDTalentTable.Init();
        GameDataMgr mgr = new GameObject("GameDataMgr").AddComponent<GameDataMgr>();
        mgr.Init();
        return mgr;
    }

    /// <summary>
    /// The save as the next start reads it: a new handler over the same folder.
    /// </summary>
    private static GameData Reload()
    {
        return new GameDataHandler().GetGameData();
    }

    private static void Send(EventID id, params object[] args)
    {
        EventSystem.S.Send(id, args);
    }

    #endregion

    /// <summary>
    /// Saving: a new save starts from each part's defaults, and auto-save writes them without a
    /// forced save.
    /// </summary>
    [Fact]
    public void NewSave_GetsEachPartsDefaults_AndAutoSaveWritesThem()
    {
        Boot();
        Assert.False(File.Exists(GameDataHandler.s_path));

        EngineLoop.Run(6f);

        Assert.True(File.Exists(GameDataHandler.s_path));
        GameData data = Reload();
        Assert.Equal(1, (int)data.m_PlayerInfoData.m_Level);
        Assert.Equal(TDGlobalConfigTable.GetInitGold(), data.m_PlayerInfoData.GetGoldCount());
        Assert.Equal(TDGlobalConfigTable.GetInitDiamond(), (int)data.m_PlayerInfoData.m_DiamondCount);
        Assert.Equal(new[] { 1001, 1009, 1018 }, data.m_ShipBoughtData.m_ShipUnlockedIndexInWorld);
        Assert.Equal(1, data.m_AreaUnlockData.m_NewGameIndex);
        Assert.Equal(100, data.m_AreaUnlockData.m_UnlockAddRatio);
        List<int> harbors = TDHarborTable.GetInitUnlockedHarborIdList(1);
        Assert.NotEmpty(harbors);
        Assert.Equal(harbors, data.m_AreaUnlockData.m_UnlockedHarborList.ConvertAll(h => (int)h));
        Assert.Equal(0, data.m_TalentData.m_TPCount);
        Assert.Empty(data.m_ShipInUseData.m_ShipInWorldList);
    }

    /// <summary>
    /// Data events, player: gold as a boxed long, diamonds as a boxed int, exp with a level-up,
    /// a box, a monster kill; a payload of the wrong shape is logged and ignored.
    /// </summary>
    [Fact]
    public void PlayerEvents_AreInTheSaveAfterReload()
    {
        Boot();
        long gold = TDGlobalConfigTable.GetInitGold();
        int diamonds = TDGlobalConfigTable.GetInitDiamond();
        int levelUpExp = TDLevelTable.GetData(1).upgradeExp;

        Send(EventID.OnAddGoldCount, 500L);
        Send(EventID.OnAddGoldCount, -100L);
        Send(EventID.OnAddDiamondCount, 7);
        Send(EventID.OnAddExp, levelUpExp + 5);
        Send(EventID.OnTreasureBoxCollected, 1);
        Send(EventID.OnMonsterKilled, (int)MonsterController.MonsterType.Octopus);
        List<string> log = Logs(() =>
        {
            Send(EventID.OnAddGoldCount, 1L, 2L);
            Send(EventID.OnAddDiamondCount);
        });
        GameDataMgr.S.Save();

        Assert.Contains("Error: Handle msg OnAddGoldCount, but param pattern wrong!", log);
        Assert.Contains("Error: Handle msg OnAddDiamondCount, but param pattern wrong!", log);
        PlayerInfoData info = Reload().m_PlayerInfoData;
        Assert.Equal(gold + 400, info.GetGoldCount());
        Assert.Equal(500, info.GetTotalGoldCount());
        Assert.Equal(diamonds + 7, (int)info.m_DiamondCount);
        Assert.Equal(2, (int)info.m_Level);
        Assert.Equal(5, (int)info.m_CurExp);
        Assert.Equal(1, info.m_TreasureBoxCollectedCount);
        Assert.Equal(1, info.GetMonsterKilledCount((int)MonsterController.MonsterType.Octopus, 1));
    }

    /// <summary>
    /// Data events, ship, talent and area: then a new world, each found after a reload.
    /// </summary>
    [Fact]
    public void ShipTalentAndAreaEvents_AreInTheSaveAfterReload()
    {
        Boot();
        int harbor = TDHarborTable.GetInitUnlockedHarborIdList(2)[0];

        Send(EventID.OnNewShipBought, 1, 1002, 2, 0, true);
        Send(EventID.OnNewShipBought, 1, 1002, 1, 1, false);
        Send(EventID.OnMergeShip, 1003);
        Send(EventID.OnAddTalentLevel, (int)TalentData.TalentType.FindTresureBox, 1);
        Send(EventID.OnAddTalentLevel, (int)TalentData.TalentType.FindTresureBox, 2);
        Send(EventID.OnAddTPCount, 5);
        Send(EventID.OnAddTPCount, -2);
        Send(EventID.OnHarborUnlocked, harbor);
        GameDataMgr.S.Save();

        GameData data = Reload();
        Assert.Equal(3, (int)data.m_ShipBoughtData.GetTotalShipBoughtData(1, 1002).shipBoughtCount);
        Assert.Equal(2, (int)data.m_ShipBoughtData.GetShipBoughtByGoldData(1, 1002).shipBoughtCount);
        Assert.Equal(1003, data.m_ShipBoughtData.m_ShipUnlockedIndexInWorld[0]);
        Assert.Equal(2, data.m_TalentData.GetTalentLevel((int)TalentData.TalentType.FindTresureBox));
        Assert.Equal(3, data.m_TalentData.m_TPCount);
        Assert.Equal(5, data.m_TalentData.m_TPAddTotalCount);
        Assert.Contains(harbor, data.m_AreaUnlockData.m_UnlockedHarborList.ConvertAll(h => (int)h));
        Assert.Equal(110, data.m_AreaUnlockData.m_UnlockAddRatio);

        Send(EventID.OnAddGoldCount, 500L);
        Send(EventID.OnNewWorldUnlocked, 1);
        GameDataMgr.S.Save();

        data = Reload();
        Assert.Equal(2, data.m_AreaUnlockData.m_NewGameIndex);
        Assert.Equal(100, data.m_AreaUnlockData.m_UnlockAddRatio);
        Assert.Equal(TDGlobalConfigTable.GetInitGold(), data.m_PlayerInfoData.GetGoldCount());
        Assert.Equal(3, data.m_TalentData.m_TPCount);
    }

    /// <summary>
    /// Data events, drags: each records where the ships in the merge slots are now, as the
    /// slots on the main screen hold them.
    /// </summary>
    [Fact]
    public void DragEvents_SaveTheShipsInTheMergeSlots()
    {
        GameBoot.Start();
        SortedDictionary<int, ShipMergeBtnContainer> slots = TMonoSingleton<ShipMergeBtnContainerMgr>.S.m_ShipMergeBtnContainerDic;
        slots[1].CreatShip(1002);
        ShipMergeBtn ship = slots[1].ShipMergeBtn;

        slots[1].Release(false);
        slots[3].Fill(ship);
        Send(EventID.OnDragShipFromWorldToMergeContainer);
        GameDataMgr.S.Save();
        ShipInUseData.ShipInUseItem saved = Assert.Single(Reload().m_ShipInUseData.m_ShipInMergeContainerList);
        Assert.Equal(1002, saved.m_ShipId);
        Assert.Equal(3, saved.m_ContainerIndex);

        slots[3].Release(false);
        slots[5].Fill(ship);
        Send(EventID.OnDragShipFromMergeContainerToAnother);
        GameDataMgr.S.Save();
        Assert.Equal(5, Assert.Single(Reload().m_ShipInUseData.m_ShipInMergeContainerList).m_ContainerIndex);

        slots[5].Release();
        Send(EventID.OnRemoveShipFromMergeContainer);
        GameDataMgr.S.Save();
        Assert.Empty(Reload().m_ShipInUseData.m_ShipInMergeContainerList);
    }

    /// <summary>
    /// Last play time: the start records it (kept with the PlayerPrefs of the save folder)
    /// and saves; a resume measures the time away from it and records again; then it is recorded
    /// every real minute.
    /// </summary>
    [Fact]
    public void LastPlayTime_IsRecordedEveryMinute_AndCheckedOnResume()
    {
        GameBoot.Start();
        Assert.True(File.Exists(GameDataHandler.s_path));
        string recorded = GameData.LastPlayTimeString;
        string dir = Application.persistentDataPath;
        Application.persistentDataPath = dir + "-other";
        Assert.Equal(string.Empty, GameData.LastPlayTimeString);
        Application.persistentDataPath = dir;
        Assert.Equal(recorded, GameData.LastPlayTimeString);
        Assert.True(long.Parse(recorded) >= long.Parse(UnityExtensions.GetTimeStamp()) - 10000);

        GameData.LastPlayTimeString = (long.Parse(UnityExtensions.GetTimeStamp()) - 90500).ToString();
        List<string> log = Logs(() => EngineLoop.Pause(false));

        Assert.Contains(log, line => line.EndsWith(" offline time is: 90"));
        Assert.True(long.Parse(GameData.LastPlayTimeString) >= long.Parse(UnityExtensions.GetTimeStamp()) - 1000);

        // A second pause and resume: still one record a minute.
        EngineLoop.Pause(true);
        EngineLoop.Pause(false);
        GameData.LastPlayTimeString = "1";
        log = Logs(() => EngineLoop.Run(61f));
        Assert.NotEqual("1", GameData.LastPlayTimeString);
        Assert.Single(log, line => line.EndsWith("OnGameTimeRecord : 1"));
    }

    /// <summary>
    /// Play time: it is the saved total plus this session, written when TimeRecordMgr is
    /// destroyed and read by the next one.
    /// </summary>
    [Fact]
    public void PlayTime_AddsTheSessionToTheSavedTotal_AcrossARestart()
    {
        GameBoot.Fresh();
        PlayerPrefs.SetString("m_StrTimeRecordName", "100");
        TimeRecordMgr first = TMonoSingleton<TimeRecordMgr>.S;

        EngineLoop.Run(42.7f);
        Assert.Equal(142, first.GameTotalTime);

        EngineLoop.Reset();
        Assert.Equal("142", PlayerPrefs.GetString("m_StrTimeRecordName"));
        Assert.Equal(142, TMonoSingleton<TimeRecordMgr>.S.GameTotalTime);
    }
}
