using System;
using System.Reflection;
using System.IO;
using Ixberex;
using SydaTia.Game;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared test start: a fresh engine, fresh singletons and saved data in a new temp folder;
/// optionally the Game scene, run until the start process has finished and the gameplay started.
/// </summary>
public static class GameBoot
{
    private static readonly System.Collections.Generic.Dictionary<string, string> s_LayoutDirs =
        new System.Collections.Generic.Dictionary<string, string>();

    /// <summary>
    /// Empties the engine and every singleton; PlayerPrefs and saves go to a new temp folder,
    /// which is returned.
    /// </summary>
    public static string Fresh()
    {
        EngineLoop.Reset();
        ClearSingletons();
        string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        System.IO.Directory.CreateDirectory(dir);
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
    /// The shipped resources, but with layout as the WorldStone view: the small level layout a
    /// test builds, since the level design is not written.
    /// </summary>
    public static void UseWorldLayout(string layout)
    {
        string dir;
        if (!s_LayoutDirs.TryGetValue(layout, out dir))
        {
            dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-res-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(Resources.Root))
            {
                File.Copy(file, System.IO.Path.Combine(dir, System.IO.Path.GetFileName(file)));
            }
            File.WriteAllText(System.IO.Path.Combine(dir, "WorldStone.prefab"), layout);
            s_LayoutDirs[layout] = dir;
        }
        Resources.Root = dir;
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
