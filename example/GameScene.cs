using System.Reflection;
using SydaTia.Game;
using UnityEngine;

/// <summary>
/// The Game scene's root objects: the ones the code looks for and cannot make itself, with the
/// values the editor would set on them. GameMgr, created last, starts the game on the first frame.
/// </summary>
public static class GameScene
{
    public static void Create()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 50, -200);
        camera.AddComponent<Camera>();
        camera.AddComponent<MainCamera>();
        new GameObject("PlanetBackground").transform.SetParent(camera.transform, false);

        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        // The touch plugin's object; its gesture messages (the double tap) go to the camera.
        new GameObject("EasyTouch").AddComponent<HedgehogTeam.EasyTouch.EasyTouch>().receiverObject = camera;

        GameObject worldBg = new GameObject("WorldBg");
        worldBg.AddComponent<SpriteRenderer>();
        worldBg.AddComponent<WorldBgController>();

        new GameObject("GameDataMgr").AddComponent<GameDataMgr>();
        // Play time is counted from the start, not from the first look at the statistics.
        new GameObject("TimeRecordMgr").AddComponent<TimeRecordMgr>();

        GameObject gameplay = new GameObject("GameplayMgr");
        GameplayMgr gameplayMgr = gameplay.AddComponent<GameplayMgr>();
        GameObject entityRoot = new GameObject("EntityRoot");
        entityRoot.transform.SetParent(gameplay.transform, false);
        // A serialized field the editor sets: the parent the world is built under.
        typeof(GameplayMgr).GetField("m_EntityRoot", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(gameplayMgr, entityRoot.transform);

        new GameObject("GameMgr").AddComponent<GameMgr>();
    }
}
