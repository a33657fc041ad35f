using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using GoogleMobileAds.Api;
using HedgehogTeam.EasyTouch;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UEventSystem = UnityEngine.EventSystems.EventSystem;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared test start: a fresh engine, fresh singletons and saved data in a new temp folder;
/// optionally the Game scene, run until the start process has finished and the gameplay started.
/// </summary>
public static class GameBoot
{
    /// <summary>
    /// Empties the engine and every singleton; PlayerPrefs and saves go to a new temp folder,
    /// which is returned.
    /// </summary>
    public static string Fresh()
    {
        EngineLoop.Reset();
        ClearSingletons();
        string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        return dir;
    }

    /// <summary>
    /// Fresh, then the Game scene, then frames until the start process has finished and the
    /// frame after it (gameplay started, main screen open) has run.
    /// </summary>
    public static void Start()
    {
        Fresh();
        Run();
    }

    /// <summary>
    /// The Game scene on what is set up now, then frames until the start has finished and the
    /// frame after it has run.
    /// </summary>
    public static void Run()
    {
        GameScene.Create();
        for (int i = 0; i < 100 && !IsStarted(); i++)
        {
            EngineLoop.Step();
        }
        EngineLoop.Step();
    }

    /// <summary>
    /// The start, then a few frames so the main screen's Start methods have run.
    /// </summary>
    public static void Boot()
    {
        Start();
        EngineLoop.Run(0.2f);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Step();
        }
    }

    public static PlayerInfoData Player
    {
        get { return GameDataMgr.S.GetPlayerInfoData(); }
    }

    /// <summary>
    /// A field by path, e.g. "m_GemTab.m_GemItemList[0].m_ItemButton" (any access, base types too).
    /// </summary>
    public static T Get<T>(object target, string path)
    {
        foreach (string part in path.Split('.'))
        {
            string name = part.Split('[')[0];
            FieldInfo field = null;
            for (Type t = target.GetType(); field == null; t = t.BaseType)
            {
                field = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            target = field.GetValue(target);
            if (part.Contains("["))
            {
                target = ((System.Collections.IList)target)[int.Parse(part.Split('[', ']')[1])];
            }
        }
        return (T)target;
    }

    /// <summary>
    /// A pointer click on the object, as the UI event system sends it.
    /// </summary>
    public static void Click(Component target)
    {
        ExecuteEvents.Execute(target.gameObject, new PointerEventData(UEventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    /// <summary>
    /// A finger put down at down, moved to up and lifted there, as the phone reports it: the touch
    /// events of EasyTouch and the UI event system's press and release, EasyTouch first each time.
    /// </summary>
    public static void Drag(Vector2 down, Vector2 up)
    {
        EasyTouch.FireTouchStart(new Gesture { position = down });
        UEventSystem.current.Press(down);
        EasyTouch.FireDrag(new Gesture { position = up, swipeVector = up - down });
        EasyTouch.FireTouchUp(new Gesture { position = up });
        UEventSystem.current.Release(up);
    }

    /// <summary>
    /// A finger tap on the screen point of the object.
    /// </summary>
    public static void Tap(Transform target)
    {
        Drag(target.position, target.position);
    }

    /// <summary>
    /// A click on the button (or toggle) in the owner's field at path.
    /// </summary>
    public static void Click(object owner, string path)
    {
        Click(Get<Component>(owner, path));
    }

    public static Transform Find(UIID id, string path)
    {
        return Find(UIMgr.S.FindPanel(id), path);
    }

    public static Transform Find(AbstractPanel panel, string path)
    {
        return panel.transform.Find(path);
    }

    /// <summary>
    /// A ship sent to sea at a point, as the merge slot sends it; the newest ship at sea (none
    /// until the world has loaded).
    /// </summary>
    public static ShipController SendShipToSea(int shipId, Vector3 pos)
    {
        Ixberex.EventSystem.S.Send(EventID.OnSpawnShipInWorld, shipId, ShipsMgr.GetShipUid(), pos);
        return System.Linq.Enumerable.LastOrDefault(ShipsMgr.S.ShipList);
    }

    /// <summary>
    /// The lines logged while the action runs, as "Type: text" (e.g. "Error: ...").
    /// </summary>
    public static List<string> Logs(Action action)
    {
        List<string> logs = new List<string>();
        Application.LogCallback record = (text, stack, type) => logs.Add(type + ": " + text);
        Application.logMessageReceived += record;
        try
        {
            action();
        }
        finally
        {
            Application.logMessageReceived -= record;
        }
        return logs;
    }

    /// <summary>
    /// The test with the ad network giving this answer; set back to Rewarded after.
    /// </summary>
    public static void WithAd(AdAnswer answer, Action test)
    {
        AdNetworkStandIn.Answer = answer;
        try
        {
            test();
        }
        finally
        {
            AdNetworkStandIn.Answer = AdAnswer.Rewarded;
        }
    }

    public static bool IsStarted()
    {
        StartProcessModule process = GameMgr.S.GetComponent<StartProcessModule>();
        return process != null && process.isFinish;
    }

    private static void ClearSingletons()
    {
        foreach (Type type in typeof(GameMgr).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition)
            {
                continue;
            }
            if (typeof(MonoBehaviour).IsAssignableFrom(type))
            {
                ClearStatic(typeof(TMonoSingleton<>).MakeGenericType(type), "s_Instance");
            }
            for (Type b = type.BaseType; b != null; b = b.BaseType)
            {
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(TSingleton<>))
                {
                    ClearStatic(b, "s_Instance");
                }
            }
            // The game's own S fields, set in Awake.
            FieldInfo s = type.GetField("S", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            if (s != null && s.FieldType == type && !s.IsInitOnly)
            {
                s.SetValue(null, null);
            }
        }
    }

    private static void ClearStatic(Type type, string name)
    {
        type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }
}
