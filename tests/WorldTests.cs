/*
 * These xUnit tests drive the game from a fresh start through fired touches, events and stepped
 * frames, then check world objects, saved data, player values and open panels. Each test calls
 * Boot, which resets the game, marks the listed guides finished in PlayerPrefs, runs the start and
 * advances half a second of frames. The constructor hooks Unity's log so that error and exception
 * messages collect in a list, and most tests end by asserting that list is empty. TouchOn searches
 * screen points until one both misses the UI and raycasts onto the target, so fired gestures land
 * on the intended object. Timed behaviour such as income, spawns and timeouts is reached by
 * shortening a spawn timer and running the loop for set durations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Path = SydaTia.Game.Path;
using HedgehogTeam.EasyTouch;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameBoot;

/// <summary>
/// The world: loading, turning and zooming, ships at sea, harbour and world unlocks, monsters
/// and treasure boxes, run from the start on the shipped world views: harbours 1001 and 1002
/// (unlocked at the start) joined by a path through a waypoint, harbour 1003 (locked, behind a
/// cloud) one path further, and so on to 1008.
/// </summary>
public class WorldTests : IDisposable
{
    /// <summary>
    /// Holds the text of every error or exception logged while this instance's hook is attached, so
    /// a test fails on any logged error even when all its other asserts pass.
    /// </summary>
    private readonly List<string> m_Errors = new List<string>();
    /// <summary>
    /// Kept in a field so Dispose can remove the very delegate that was added; removing a fresh
    /// lambda would not match it and the hook would stay.
    /// </summary>
    private readonly Application.LogCallback m_LogHook;

    public WorldTests()
    {
        // Only Error and Exception types are kept; warnings, asserts and plain logs are ignored.
        m_LogHook = (text, stack, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception)
            {
                m_Errors.Add(text);
            }
        };
        // xUnit builds a new instance for each test, so each test hooks the log with its own empty
        // list.
        Application.logMessageReceived += m_LogHook;
    }

    public void Dispose()
    {
        // Detaching stops later tests' logs from landing in this instance's list.
        Application.logMessageReceived -= m_LogHook;
    }

    #region Helpers
    /// <summary>
    /// Runs the start with every guide finished.
    /// </summary>
    internal static void Boot()
    {
        // The guide keys are set after Fresh and before Run, so the start that Run performs
        // already sees them.
        GameBoot.Fresh();
        // The enum value is cast to int so its number, not its name, goes into the key.
        foreach (int guideId in new[] { 2, 3, 4, (int)GuideID.GuideSevenFingerBreak, 50001 })
        {
            // For example, guide 2 gives the key "GuideFinish_2" with the value 1.
            PlayerPrefs.SetInt("GuideFinish_" + guideId, 1);
        }
        GameBoot.Run();
        // The gameplay starts, and the world runs its first frames.
        EngineLoop.Run(0.5f);
    }

    /// <summary>
    /// A finger on the object where the screen shows it and no UI covers it (the pointer too).
    /// </summary>
    internal static Gesture TouchOn(Transform target)
    {
        Camera cam = Camera.main;
        // Screen point of the target's pivot, the first place tried.
        Vector3 centre = cam.WorldToScreenPoint(target.position);
        // Probes rings from 0 to 200 pixels out in steps of 10, eight directions 45 degrees apart:
        // 21 rings times 8, so at most 168 points; at radius 0 the same centre is tried eight
        // times.
        for (int r = 0; r <= 200; r += 10)
        {
            for (int a = 0; a < 360; a += 45)
            {
                // The pointer position is written before the checks because both the UI test and
                // the ray below read it, and it stays at the chosen point afterwards.
                Input.mousePosition = centre + new Vector3(Mathf.Cos(a * Mathf.Deg2Rad), Mathf.Sin(a * Mathf.Deg2Rad), 0) * r;
                RaycastHit hit;
                // The hit must be the target's own transform; a collider on a child, or a nearer
                // object in the way, rejects that point.
                if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()
                    && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) && hit.transform == target)
                {
                    // Only the position is filled; every other gesture field keeps its default.
                    return new Gesture { position = Input.mousePosition };
                }
            }
        }
        // Reached when no probe worked, for example when the target is off screen or covered by UI
        // everywhere within 200 pixels.
        throw new Exception(target.name + " cannot be touched");
    }

    private static Transform Find(string name)
    {
        // Transform.Find looks below the world's root and takes a slash-separated path; it returns
        // null when nothing matches, so a wrong name shows up later as a NullReferenceException.
        return WorldController.S.transform.Find(name);
    }

    private static int Tp
    {
        // Read anew on each use, so a value taken before an action can be compared with one taken
        // after.
        get { return GameDataMgr.S.GetTalentData().m_TPCount; }
    }

    #endregion

    [Fact]
    public void StartLoadsTheWorldWithItsPoolsAndNoError()
    {
        Boot();

        // The first world's name begins with WorldStone; the world unlock test later expects
        // WorldBronze.
        Assert.StartsWith("WorldStone", WorldController.S.name);
        // The world hangs two levels below the gameplay manager's transform.
        Assert.Same(GameplayMgr.S.transform, WorldController.S.transform.parent.parent);
        // Counts pool children by name; repeated names add up, which is how the pool sizes below
        // are read.
        Dictionary<string, int> cached = new Dictionary<string, int>();
        Transform pools = GameObjectPoolMgr.S.transform;
        for (int i = 0; i < pools.childCount; i++)
        {
            Transform child = pools.GetChild(i);
            // With TryGetValue, a name already seen n times goes to n + 1 and a new name starts at
            // 1.
            cached[child.name] = cached.TryGetValue(child.name, out int n) ? n + 1 : 1;
            // Every pooled child starts inactive.
            Assert.False(child.gameObject.activeSelf);
        }
        for (int i = 1; i <= 30; i++)
        {
            // Ship1 to Ship30 each appear exactly once; a name that is absent throws
            // KeyNotFoundException and fails the test.
            Assert.Equal(1, cached["Ship" + i]);
        }
        // The expected counts are in the same order as the looked-up names.
        Assert.Equal(new[] { 1, 1, 1, 1, 10, 5, 10 }, new[] { cached["Monster1"], cached["Monster2"],
            cached["TreasureBoxBig"], cached["TreasureBoxSmall"], cached["ShipTrail"], cached["CoinEffect"],
            cached["ShipDotTrail"] });
        // The boost wind has its pool too, empty until a ship asks.
        Assert.NotNull(GameObjectPoolMgr.S.Allocate("WindEffect").GetComponent<WindEffect>());
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void SwipeTurnsThePlanetUnlessDraggingIsHeldBack()
    {
        Boot();
        Quaternion rotation = WorldController.S.transform.rotation;
        // A 54-pixel sideways swipe over 0.02 seconds, fired at the same point both times.
        Gesture swipe = new Gesture { position = new Vector2(540, 1650), deltaPosition = new Vector2(54, 0),
            swipeVector = new Vector2(54, 0), deltaTime = 0.02f };

        // As while a harbour's cloud fades or a monster is in focus.
        InputMgr.S.IsDragEnabled = false;
        EasyTouch.FireTouchStart(swipe);
        EasyTouch.FireDrag(swipe);
        // The rotation must be exactly unchanged while dragging is off.
        Assert.Equal(rotation, WorldController.S.transform.rotation);

        // The touch already started is reused; only the drag is fired again.
        InputMgr.S.IsDragEnabled = true;
        EasyTouch.FireDrag(swipe);
        Assert.NotEqual(rotation, WorldController.S.transform.rotation);
    }

    [Fact]
    public void AuthoringMenuPlacesAMainWayPointOnTheCameraSideOfTheSea()
    {
        Boot();

        // The editor runs PathMgr's context menu "Create MainWayPoint".
        typeof(PathMgr).GetMethod("CreateMainWayPoint", System.Reflection.BindingFlags.Instance
            | System.Reflection.BindingFlags.NonPublic).Invoke(PathMgr.S, null);

        // The menu is expected to add a child named MainWayPoint under PathMgr.
        Transform point = PathMgr.S.transform.Find("MainWayPoint");
        Assert.Equal(WayPoint.Type.MainPoint, point.GetComponent<WayPoint>().m_Type);
        Vector3 centre = WorldController.S.GetWorldCenterPos();
        // 150 units from the world's centre, compared to 2 decimal places.
        Assert.Equal(150f, Vector3.Distance(point.position, centre), 2);
        // Within one degree of the line from the centre towards the camera.
        Assert.InRange(Vector3.Angle(point.position - centre, Camera.main.transform.position - centre), 0f, 1f);
    }

    [Fact]
    public void DoubleTapOverTheSeaZoomsInThenOutAndOverUIDoesNothing()
    {
        Boot();
        Transform sea = Find("Water_plan_b");
        Vector3 start = Camera.main.transform.position;
        // Zooming in moves the camera by (0, 20, 170) from where the start left it.
        Vector3 zoomedIn = start + new Vector3(0, 20, 170);
        // Taken at the add boat button, so this double tap lands over UI.
        Gesture overUI = new Gesture { position = GameBoot.Find(UIID.MainPanel, "BottomBtn/AddBoatBtn").position };

        EasyTouch.FireDoubleTap(TouchOn(sea));
        // Half a second lets the camera move finish before its position is compared.
        EngineLoop.Run(0.5f);
        Assert.Equal(zoomedIn, Camera.main.transform.position);
        EasyTouch.FireDoubleTap(overUI);
        EngineLoop.Run(0.5f);
        // The tap over UI leaves the zoomed-in position as it was.
        Assert.Equal(zoomedIn, Camera.main.transform.position);
        EasyTouch.FireDoubleTap(TouchOn(sea));
        EngineLoop.Run(0.5f);
        // A second double tap over the sea goes back exactly to the start position.
        Assert.Equal(start, Camera.main.transform.position);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void ShipSentToSeaSailsTheHarbourPathAndEarnsGoldAtTheNextHarbour()
    {
        Boot();
        long gold = Player.GetGoldCount();
        // A Vector3 is a value, so h1 keeps the harbour's first position and the later check can
        // see the planet turn.
        Vector3 h1 = Find("Harbor1001").position;

        ShipController ship = SendShipToSea(1001, h1);

        Assert.Equal("Ship1", ship.name);
        Assert.Equal(1001, ship.ShipIndex);
        Assert.Equal(h1, ship.transform.position);
        // Sails at the table speed (1 x 5, +-1) along harbour 1001 - waypoint - 1002, some 50
        // units: it pays nothing at 1001, where it starts, and about 2 gold a second at 1002.
        // (The planet turns to bring the ship into view, so distances are taken in its frame.)
        EngineLoop.Run(3f);
        // Measured from the harbour's current position, not from h1, because the planet has turned
        // since.
        Assert.InRange(Vector3.Distance(ship.transform.position, Find("Harbor1001").position), 8f, 20f);
        // No gold yet: the ship left 1001 and has not reached 1002.
        Assert.Equal(gold, Player.GetGoldCount());
        Assert.NotEqual(h1, Find("Harbor1001").position);
        EngineLoop.Run(12f);
        // After 15 seconds in all, the ship has reached 1002 and earned there for some seconds.
        Assert.InRange(Player.GetGoldCount() - gold, 10, 40);

        // Called back from the strip, it leaves the sea for the pool.
        EventSystem.S.Send(EventID.OnRemoveShipFromWorld, 1001, ship.Uid);
        // Removal also empties the manager's ship list.
        Assert.Empty(ShipsMgr.S.ShipList);
        Assert.False(ship.gameObject.activeSelf);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void SavedBoardIsRestoredOnTheNextStart()
    {
        Boot();
        // Kept so the second start can be pointed back at the same save folder.
        string dir = Application.persistentDataPath;
        Transform buy = GameBoot.Find(UIID.MainPanel, "BottomBtn/AddBoatBtn");
        // Two purchases fill merge slots 1 and 2 with ship 1001, as checked after the restart.
        buy.GetComponent<Button>().onClick.Invoke();
        buy.GetComponent<Button>().onClick.Invoke();
        SendShipToSea(1002, Find("Harbor1001").position);
        // Unlocking 1003 also unlocks Path2, which is checked after the restart.
        EventSystem.S.Send(EventID.OnHarborUnlocked, 1003);
        // One frame lets the unlock be handled before the save.
        EngineLoop.Step();
        GameDataMgr.S.Save();

        // A new start on the same save.
        GameBoot.Fresh();
        // Set after Fresh and before Run, so the new start reads the save just written.
        Application.persistentDataPath = dir;
        GameBoot.Run();
        EngineLoop.Run(0.5f);

        // Assert.Single returns the only ship and fails on none or more than one.
        ShipController ship = Assert.Single(ShipsMgr.S.ShipList);
        Assert.Equal(1002, ship.ShipIndex);
        Assert.True(Find("Harbor1003").GetComponent<Harbor>().IsUnlocked);
        Assert.True(Find("Path2").GetComponent<Path>().m_IsUnLocked);
        for (int slot = 1; slot <= 2; slot++)
        {
            ShipMergeBtnContainer container = ShipMergeBtnContainerMgr.S.GetContainerByIndex(slot);
            // An empty slot maps to 0, so slots 1 and 2 must both hold ship 1001.
            Assert.Equal(1001, container.IsFilled ? container.ShipMergeBtn.ShipID : 0);
        }
        Assert.False(ShipMergeBtnContainerMgr.S.GetContainerByIndex(3).IsFilled);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void HarbourUnlocksForItsGoldAndOpensItsPath()
    {
        Boot();
        Harbor h3 = Find("Harbor1003").GetComponent<Harbor>();
        Path p2 = Find("Path2").GetComponent<Path>();
        Assert.False(h3.IsUnlocked);
        Assert.False(p2.m_IsUnLocked);

        // The tip waits over the first locked harbour; a tap on it opens that harbour's panel.
        Transform tip = HarborUnlockTip.S.transform;
        // Shown at the start because 1003 is the first locked harbour.
        Assert.True(tip.gameObject.activeSelf);
        EasyTouch.FireTouchUp(TouchOn(tip));
        object body = Get<UnlockHarborPanelBody>(UIMgr.S.FindPanel(UIID.UnlockHarborPanel), "m_UnlockHarborPanelBody");
        // 200 gold is short of the 500 it costs.
        Assert.False(Get<Button>(body, "m_BtnUpgrade").enabled);

        // 200 + 1000 gives 1200 gold.
        EventSystem.S.Send(EventID.OnAddGoldCount, 1000L);
        // The mask click closes the panel; two frames are stepped before checking that it is gone.
        Click(body, "m_BtnMask");
        EngineLoop.Step();
        EngineLoop.Step();
        Assert.Null(UIMgr.S.FindPanel(UIID.UnlockHarborPanel));
        // The panel is opened again so its button reflects the new gold.
        EasyTouch.FireTouchUp(TouchOn(tip));
        body = Get<UnlockHarborPanelBody>(UIMgr.S.FindPanel(UIID.UnlockHarborPanel), "m_UnlockHarborPanelBody");
        Assert.True(Get<Button>(body, "m_BtnUpgrade").enabled);
        int tp = Tp;
        Click(body, "m_BtnUpgrade");

        // 1200 - 500 leaves 700.
        Assert.Equal(700, Player.GetGoldCount());
        Assert.True(h3.IsUnlocked);
        Assert.True(p2.m_IsUnLocked);
        // The stored list elements are converted to int so Contains can compare with 1003.
        Assert.Contains(1003, GameDataMgr.S.GetAreaUnlockedData().m_UnlockedHarborList.ConvertAll(x => (int)x));
        Assert.False(tip.gameObject.activeSelf);
        // The cloud fades for a second; then the harbour's TP comes in.
        EngineLoop.Run(1.5f);
        // Harbour 1003 adds 2 TP.
        Assert.Equal(tp + 2, Tp);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void WorldUnlocksIntoTheNextWorldAndResetsShipsGoldAndLevel()
    {
        Boot();
        SendShipToSea(1001, Find("Harbor1001").position);
        EventSystem.S.Send(EventID.OnAddGoldCount, 5000L);
        // Level 4 makes the reset to level 1 visible.
        Player.m_Level = 4;
        int diamonds = Player.m_DiamondCount;

        // The island list lets the world go only once all its harbours are unlocked.
        Transform islandList = GameBoot.Find(UIID.MainPanel, "IslandHeader/ShowUnlockInfoPanelBtn");
        Tap(islandList);
        object list = Get<HarborUnlockedInfoPanelBody>(UIMgr.S.FindPanel(UIID.HarborUnlockedInfoPanel), "m_HarborUnlockedInfoPanel");
        // 2 of 8 harbours open at the start, so the unlock button is not interactable.
        Assert.Equal("2/8", Get<Text>(list, "m_UnlockCount").text);
        Assert.False(Get<Button>(list, "m_BtnOpenUnlockPanel").interactable);
        UIMgr.S.ClosePanelAsUIID(UIID.HarborUnlockedInfoPanel);
        // Harbours 1003 to 1008 are unlocked by event, with two frames after each.
        for (int harbor = 1003; harbor <= 1008; harbor++)
        {
            EventSystem.S.Send(EventID.OnHarborUnlocked, harbor);
            Frames(2);
        }
        Tap(islandList);
        list = Get<HarborUnlockedInfoPanelBody>(UIMgr.S.FindPanel(UIID.HarborUnlockedInfoPanel), "m_HarborUnlockedInfoPanel");
        Assert.True(Get<Button>(list, "m_BtnOpenUnlockPanel").interactable);
        Click(list, "m_BtnOpenUnlockPanel");
        // Opening the world unlock panel closes the island list.
        Assert.Null(UIMgr.S.FindPanel(UIID.HarborUnlockedInfoPanel));
        int tp = Tp;
        Click(UIMgr.S.FindPanel(UIID.WorldUnlockPanel), "m_BtnUnlock");

        AreaUnlockData area = GameDataMgr.S.GetAreaUnlockedData();
        // The next world has index 2, and its first harbour 2001 is unlocked.
        Assert.Equal(2, area.m_NewGameIndex);
        Assert.Contains(2001, area.m_UnlockedHarborList.ConvertAll(x => (int)x));
        // A world unlock pays 100 TP.
        Assert.Equal(tp + 100, Tp);
        // Gold goes back to 200, the start amount, dropping the 5000 added; diamonds stay the
        // same.
        Assert.Equal(200, Player.GetGoldCount());
        Assert.Equal(1, (int)Player.m_Level);
        Assert.Equal(diamonds, (int)Player.m_DiamondCount);
        Assert.Empty(ShipsMgr.S.ShipList);
        Assert.Empty(GameDataMgr.S.GetShipInUseData().GetShipListInWorld());
        Assert.Null(UIMgr.S.FindPanel(UIID.WorldUnlockPanel));
        // The old world goes, and the next frame brings the Bronze one in its place.
        EngineLoop.Run(0.2f);
        WorldController[] worlds = GameplayMgr.S.GetComponentsInChildren<WorldController>();
        // Exactly one world is left under the gameplay manager.
        Assert.Single(worlds);
        Assert.StartsWith("WorldBronze", worlds[0].name);
        Assert.Same(worlds[0], WorldController.S);
        HarborMgr harbors = worlds[0].GetComponent<HarborMgr>();
        Assert.Equal(2001, harbors.GetHarborByIndex(0).m_HarborId);
        // The Bronze world has 8 harbours, 2 of them unlocked.
        Assert.Equal(new[] { 8, 2 }, new[] { harbors.GetAllHarborCount(), harbors.GetHarborUnlockedCount() });
        // The top bar shows the Bronze player's head.
        Assert.True(GameBoot.Find(UIID.TopPanal, "HeadBtn/Head2").gameObject.activeSelf);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void MonsterTrapsAShipIsFoughtDownByTapsAndPays()
    {
        Boot();
        ShipController ship = SendShipToSea(1001, Find("Harbor1001").position);
        EngineLoop.Run(1f);
        long gold = Player.GetGoldCount();
        int diamonds = Player.m_DiamondCount;

        // Once the spawn interval (counted in one-second ticks) has passed, a monster traps a ship.
        MonstersMgr.S.SpawnMonsterTime = 1000;
        // 1.1 seconds lets one tick pass, which spawns the monster.
        EngineLoop.Run(1.1f);
        MonsterController monster = UnityEngine.Object.FindObjectOfType<MonsterController>();
        Assert.NotNull(monster);
        // The trapped ship's gravity body is frozen.
        Assert.True(ship.GetGravityBody().IsFreezed);

        // 300 HP at 5 a tap (ship 1001's damage).
        int taps = 0;
        // The cap of 100 taps stops the loop if the victory view never opens.
        while (taps < 100 && UIMgr.S.FindPanel(UIID.ADUIPanel) == null)
        {
            EasyTouch.FireTouchStart(TouchOn(monster.transform));
            EngineLoop.Step();
            taps++;
        }
        // 300 HP / 5 per tap = 60 taps.
        Assert.Equal(60, taps);
        // A tap while it dies kills it no second time.
        EasyTouch.FireTouchStart(TouchOn(monster.transform));
        // The kill count for Octopus stays at 1.
        Assert.Equal(1, Player.GetMonsterKilledCount((int)MonsterController.MonsterType.Octopus, 1));
        Assert.False(ship.GetGravityBody().IsFreezed);

        // The victory view pays 60 s of the fleet's income (2 a second) and 3 to 7 diamonds.
        Click(UIMgr.S.FindPanel(UIID.ADUIPanel), "m_GetRewardButton");
        // 60 seconds at 2 gold a second is 120.
        Assert.Equal(gold + 120, Player.GetGoldCount());
        Assert.InRange(Player.m_DiamondCount - diamonds, 3, 7);
        EngineLoop.Run(1.5f);
        // 1.5 seconds later the monster is back in the pool, inactive.
        Assert.False(monster.gameObject.activeSelf);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void VictoryViewClosedGivesUpTheRewardAndTheNextMonsterComes()
    {
        Boot();
        SendShipToSea(1001, Find("Harbor1001").position);
        EngineLoop.Run(1f);
        Vector3 cameraStart = Camera.main.transform.position;
        MonstersMgr.S.SpawnMonsterTime = 1000;
        EngineLoop.Run(1.1f);
        MonsterController monster = UnityEngine.Object.FindObjectOfType<MonsterController>();
        while (UIMgr.S.FindPanel(UIID.ADUIPanel) == null)
        {
            EasyTouch.FireTouchStart(TouchOn(monster.transform));
            EngineLoop.Step();
        }
        // Gold after the fight, before the victory view is closed.
        long gold = Player.GetGoldCount();

        Click(UIMgr.S.FindPanel(UIID.ADUIPanel), "closeButton");
        EngineLoop.Run(1.5f);

        Assert.Null(UIMgr.S.FindPanel(UIID.ADUIPanel));
        // Closing pays nothing, and the camera ends back at its start.
        Assert.Equal(gold, Player.GetGoldCount());
        Assert.Equal(cameraStart, Camera.main.transform.position);
        // The timer is shortened again to show that spawning resumes.
        MonstersMgr.S.SpawnMonsterTime = 1000;
        EngineLoop.Run(1.1f);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MonsterController>());
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void SideButtonTurnsThePlanetToTheMonsterAndStartsTheFight()
    {
        Boot();
        SendShipToSea(1001, Find("Harbor1001").position);
        EngineLoop.Run(1f);
        MonstersMgr.S.SpawnMonsterTime = 1000;
        EngineLoop.Run(1.1f);
        MonsterController monster = UnityEngine.Object.FindObjectOfType<MonsterController>();
        // The monster's data member, read for its HP.
        MonsterData data = Get<MonsterData>(monster, "m_MonsterData");
        Vector3 cameraStart = Camera.main.transform.position;

        Click(Get<GamePanelRightCtrl>(UIMgr.S.FindPanel(UIID.MainPanel), "m_GamePanelRightCtrl"), "m_GuaiWuBtn");
        EngineLoop.Run(1f);

        // HP below its initial value shows the fight has started with a hit.
        Assert.True(data.CurHP < data.InitHP);
        Vector3 centre = WorldController.S.transform.position;
        // The planet has turned so the monster lies within one degree of the camera's direction
        // from the centre.
        Assert.InRange(Vector3.Angle(monster.transform.position - centre, cameraStart - centre), 0f, 1f);
        // The same zoomed-in offset as the double tap.
        Assert.Equal(cameraStart + new Vector3(0, 20, 170), Camera.main.transform.position);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void MonsterLeftAloneLeavesFreesItsShipAndTheNextOneCanCome()
    {
        Boot();
        ShipController ship = SendShipToSea(1001, Find("Harbor1001").position);
        MonstersMgr.S.SpawnMonsterTime = 1000;
        EngineLoop.Run(1.1f);
        MonsterController monster = UnityEngine.Object.FindObjectOfType<MonsterController>();

        // It stays 30 s, then moves off for a second; a tap then starts no fight.
        EngineLoop.Run(29.9f);
        EasyTouch.FireTouchStart(TouchOn(monster.transform));
        EngineLoop.Run(2f);
        // Dragging stays enabled and no fight panel opens.
        Assert.True(InputMgr.S.IsDragEnabled);
        Assert.Null(UIMgr.S.FindPanel(UIID.PlaySeaMonsterPanel));
        Assert.False(monster.gameObject.activeSelf);
        Assert.False(ship.GetGravityBody().IsFreezed);
        // Leaving counts as no kill.
        Assert.Equal(0, Player.GetMonsterKilledCount((int)MonsterController.MonsterType.Octopus, 1));

        MonstersMgr.S.SpawnMonsterTime = 1000;
        EngineLoop.Run(1.1f);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MonsterController>());
        Assert.Empty(m_Errors);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void MonsterTimeOut_FleesOrOffersExtraTimeWhenLow(bool lowHp)
    {
        Boot();
        ShipController ship = SendShipToSea(1001, Find("Harbor1001").position);
        MonstersMgr.S.SpawnMonsterTime = 1000;
        EngineLoop.Run(1.1f);
        MonsterController monster = UnityEngine.Object.FindObjectOfType<MonsterController>();
        MonsterData data = Get<MonsterData>(monster, "m_MonsterData");
        // The first tap starts the 15 s attack time; low is 30 % of the HP or less.
        do
        {
            EasyTouch.FireTouchStart(TouchOn(monster.transform));
            EngineLoop.Step();
        }
        while (lowHp && data.CurHP * 100 > data.InitHP * 30);

        // The 15-second attack time runs out.
        EngineLoop.Run(15f);
        AbstractPanel escape = UIMgr.S.FindPanel(UIID.ADUIPanel);
        // The extra-time offer opens only when the HP is low.
        Assert.Equal(lowHp, escape != null);
        if (lowHp)
        {
            // Taps are held until the extra time is taken, then the fight goes on for 10 s.
            int hp = data.CurHP;
            EasyTouch.FireTouchStart(TouchOn(monster.transform));
            // The tap before taking extra time leaves HP unchanged.
            Assert.Equal(hp, data.CurHP);
            Click(escape, "m_AddTimerButton");
            EasyTouch.FireTouchStart(TouchOn(monster.transform));
            Assert.True(data.CurHP < hp);
            // The 10 extra seconds run out with the monster still alive.
            EngineLoop.Run(10f);
        }

        // Time out with the monster alive: it flees and frees its ship.
        EngineLoop.Run(6f);
        // The monster has gone back to the pool and its ship is free.
        Assert.False(monster.gameObject.activeSelf);
        Assert.False(ship.GetGravityBody().IsFreezed);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void TreasureBoxComesOnceItsTalentIsLearnedAndATapCollectsIt()
    {
        Boot();
        TreasureBoxesMgr.S.SpawnTreasureBoxTime = 1000;
        EngineLoop.Run(1.1f);
        // No box spawns while the talent is unlearned.
        Assert.Null(UnityEngine.Object.FindObjectOfType<TreasureBoxController>());

        // Learning level 1 of the treasure box talent lets a box spawn.
        EventSystem.S.Send(EventID.OnAddTalentLevel, (int)TalentData.TalentType.FindTresureBox, 1);
        TreasureBoxesMgr.S.SpawnTreasureBoxTime = 1000;
        EngineLoop.Run(1.1f);
        TreasureBoxController box = UnityEngine.Object.FindObjectOfType<TreasureBoxController>();
        Assert.NotNull(box);
        long gold = Player.GetGoldCount();
        int diamonds = Player.m_DiamondCount;

        // A tap on the box opens its reward panel; closing that panel pays.
        EasyTouch.FireTouchStart(TouchOn(box.transform));
        Click(UIMgr.S.FindPanel(UIID.TreasureBoxRewardPanel), "m_BtnClose");

        // A small box: 20 to 59 gold (no fleet income yet) and 1 or 2 diamonds.
        Assert.InRange(Player.GetGoldCount() - gold, 20, 59);
        Assert.InRange(Player.m_DiamondCount - diamonds, 1, 2);
        // The collected box count becomes 1.
        Assert.Equal(1, Player.m_TreasureBoxCollectedCount);
        Assert.False(box.gameObject.activeSelf);
        Assert.Empty(m_Errors);
    }
}
