using System.Collections.Generic;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;
using static GameBoot;

public class StartTests
{
    [Fact]
    public void StartRunsItsNodesInOrderThenStartsTheGameplay()
    {
        List<string> nodes = Logs(GameBoot.Start).FindAll(l => l.StartsWith("Log: ExecuteNode:"));
        Assert.Equal(new[] { "Log: ExecuteNode:InitEnvironmentNode", "Log: ExecuteNode:LoadTableNode",
            "Log: ExecuteNode:InitModuleNode", "Log: ExecuteNode:LoginNode" }, nodes);
        // Modules in the order the nodes add them, after the start process itself.
        List<string> modules = new List<string>();
        foreach (AbstractModule module in GameMgr.S.gameObject.GetComponents<AbstractModule>())
        {
            modules.Add(module.GetType().Name);
        }
        Assert.Equal(new[] { "StartProcessModule", "TableModule", "UIDataModule", "InputModule",
            "CommonResModule", "GuideModule" }, modules);

        // Then the gameplay: the world under the entity root, the main screen open, and the
        // first time check has started the play time record.
        Assert.NotNull(GameplayMgr.S.GetComponentInChildren<WorldController>());
        Assert.NotNull(UIMgr.S.FindPanel(UIID.MainPanel));
        Assert.NotNull(UIMgr.S.FindPanel(UIID.TopPanal));
        Assert.False(string.IsNullOrEmpty(GameData.LastPlayTimeString));
    }

    [Fact]
    public void BackgroundIsTintedForTheNewWorldOnTheFrameAfterItIsInPlace()
    {
        GameBoot.Start();
        SpriteRenderer bg = WorldBgController.S.GetComponent<SpriteRenderer>();
        GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex = 2;

        // WorldLoader's event for a new world, heard under the int name EventId.InitFinishWhenSceneShow.
        EventSystem.S.Send(EventID.OnWorldInstantiated);
        Assert.Equal(Color.white, bg.color);
        // Sent as in the coming frame; the tint comes on the frame after it.
        Frames(2);

        Assert.Equal(new Color(148f / 255, 214f / 255, 192f / 255), bg.color);
    }

    [Fact]
    public void TimerFiresOnceByDefaultCountsRepeatsAndStopsWhenCancelled()
    {
        GameBoot.Fresh();
        List<string> fired = new List<string>();
        Timer.S.Post2Scale(i => fired.Add("once" + i), 0.3f);
        Timer.S.Post2Really(i => fired.Add("real" + i), 1f, 2);
        int forever = 0;
        forever = Timer.S.Post2Scale(i => { fired.Add("scaled" + i); if (i == 3) Timer.S.Cancel(forever); }, 1f, -1);

        EngineLoop.Run(8f);

        Assert.Equal(new[] { "once1", "real1", "scaled1", "real2", "scaled2", "scaled3" }, fired);
    }
}
