// Stand-in for part of Unity (UnityEngine.SceneManagement): scenes are not written here; SceneManager records the
// scenes asked for and answers GetSceneByName/GetActiveScene plainly.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string m_Name;
        internal bool m_Loaded;
        internal int m_Index;

        public string name { get { return m_Name; } }
        public bool isLoaded { get { return m_Loaded; } }
        public int buildIndex { get { return m_Index; } }
        public string path { get { return m_Name == null ? null : "Assets/Scenes/" + m_Name + ".unity"; } }
        public int handle { get { return m_Name == null ? 0 : m_Name.GetHashCode(); } }
        public bool IsValid() { return m_Name != null; }
        public int rootCount { get { return GetRootGameObjects().Length; } }

        /// <summary>Root objects of the scene (every scene object here lives in the one active scene).</summary>
        public GameObject[] GetRootGameObjects()
        {
            var l = new List<GameObject>();
            foreach (GameObject go in EngineLoop.SceneObjects()) if (go.transform.parent == null) l.Add(go);
            return l.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Name == b.m_Name; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Name != b.m_Name; }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        const string FirstScene = "Game";
        static readonly List<string> s_Loaded = new List<string> { FirstScene };
        static string s_Active = FirstScene;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static int sceneCount { get { return s_Loaded.Count; } }

        /// <summary>Scene names given to LoadScene/LoadSceneAsync, in order.</summary>
        public static readonly List<string> loadRequests = new List<string>();

        static Scene Make(string name) { return new Scene { m_Name = name, m_Loaded = s_Loaded.Contains(name), m_Index = s_Loaded.IndexOf(name) }; }

        public static Scene GetActiveScene() { return Make(s_Active); }
        public static bool SetActiveScene(Scene scene) { if (!scene.isLoaded) return false; s_Active = scene.name; return true; }

        /// <summary>The loaded scene of that name, or an invalid scene.</summary>
        public static Scene GetSceneByName(string name) { return s_Loaded.Contains(name) ? Make(name) : default(Scene); }
        public static Scene GetSceneAt(int index) { return Make(s_Loaded[index]); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        /// <summary>Records the scene as loaded (no objects: scenes are not written here).</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            loadRequests.Add(sceneName);
            if (mode == LoadSceneMode.Single) { s_Loaded.Clear(); s_Active = sceneName; }
            if (!s_Loaded.Contains(sceneName)) s_Loaded.Add(sceneName);
            sceneLoaded?.Invoke(Make(sceneName), mode);
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene("Scene" + sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { LoadScene(sceneName, mode); return new AsyncOperation(); }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Scene s = Make(sceneName);
            s_Loaded.Remove(sceneName);
            sceneUnloaded?.Invoke(s);
            return new AsyncOperation();
        }

        internal static void Reset()
        {
            s_Loaded.Clear();
            s_Loaded.Add(FirstScene);
            s_Active = FirstScene;
            loadRequests.Clear();
        }
    }
}
