// Stand-in for part of Unity (UnityEngine.SceneManagement): scenes are not written here; SceneManager records the
// scenes loaded and answers GetSceneByName plainly.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string m_Name;

        public string name { get { return m_Name; } }
        public bool isLoaded { get { return m_Name != null; } }
        public bool IsValid() { return m_Name != null; }
    }

    public static class SceneManager
    {
        const string FirstScene = "Game";
        static readonly List<string> s_Loaded = new List<string> { FirstScene };

        /// <summary>The loaded scene of that name (the start's scene is "Game"), or an invalid scene.</summary>
        public static Scene GetSceneByName(string name) { return s_Loaded.Contains(name) ? new Scene { m_Name = name } : default(Scene); }

        /// <summary>Records the scene as loaded (no objects: scenes are not written here).</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) s_Loaded.Clear();
            if (!s_Loaded.Contains(sceneName)) s_Loaded.Add(sceneName);
        }

        internal static void Reset()
        {
            s_Loaded.Clear();
            s_Loaded.Add(FirstScene);
        }
    }
}
