// Stand-in for part of Unity (UnityEngine.SceneManagement): scenes are not written here; loading one does nothing
// and a scene carries nothing (nothing of it is read).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Additive = 1 }

    public struct Scene
    {
    }

    public static class SceneManager
    {
        public static Scene GetSceneByName(string name) { return new Scene(); }

        /// <summary>Nothing to load: scenes are not written here.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
        }
    }
}
