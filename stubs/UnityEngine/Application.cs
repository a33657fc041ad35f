// Stand-in for part of Unity (UnityEngine): Application (records OpenURL), Debug (writes to the console),
// Input, Screen, Handheld (plays nothing), Gizmos (editor drawing: nothing) and their enums.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public enum SystemLanguage
    {
        English = 10
    }

    public static class Application
    {
        static string s_PersistentDataPath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every message Debug writes (also written to the console).</summary>
        public static event LogCallback logMessageReceived;

        public static bool isPlaying { get { return true; } }

        /// <summary>
        /// Folder of the saved data (PlayerPrefs file). Settable; default: a folder under the user's local
        /// application data (or the app's base folder when there is none).
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(s_PersistentDataPath))
                {
                    string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    s_PersistentDataPath = string.IsNullOrEmpty(root)
                        ? System.IO.Path.Combine(AppContext.BaseDirectory, "PersistentData")
                        : System.IO.Path.Combine(root, "SydaTia.Game");
                }
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        /// <summary>Addresses given to OpenURL, in order (nothing is opened).</summary>
        public static readonly List<string> openedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void ResetRecords()
        {
            openedURLs.Clear();
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    /// <summary>Writes to the console (and to Application.logMessageReceived).</summary>
    public static class Debug
    {
        static void Write(LogType type, string text, string stack)
        {
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "[Warning] " : type == LogType.Exception ? "[Exception] " : "[Error] ";
            Console.WriteLine(prefix + text);
            if (stack != null) Console.WriteLine(stack);
            Application.RaiseLog(text, stack ?? "", type);
        }

        static string Str(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(LogType.Log, Str(message), null); }
        public static void LogWarning(object message) { Write(LogType.Warning, Str(message), null); }
        public static void LogError(object message) { Write(LogType.Error, Str(message), null); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
    }

    public enum KeyCode
    {
        Escape = 27, W = 119
    }

    /// <summary>
    /// Input. No device here: the pointer position and keys are what a test (or another stand-in) sets:
    /// mousePosition is settable, PressKey(key) makes GetKeyDown(key) true during the next frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Next = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>Marks the key down for the next frame (not a Unity member: there is no keyboard here).</summary>
        public static void PressKey(KeyCode key) { s_Next.Add(key); }

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Down.UnionWith(s_Next);
            s_Next.Clear();
        }

        internal static void EndFrame() { s_Down.Clear(); }

        internal static void Reset()
        {
            s_Down.Clear();
            s_Next.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Screen size, settable (default 1080x1920, portrait phone).</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum FullScreenMovieControlMode { Hidden = 3 }

    public static class Handheld
    {
        /// <summary>Nothing plays here; the movie counts as played.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return true; }
    }

    /// <summary>Editor scene-view drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
