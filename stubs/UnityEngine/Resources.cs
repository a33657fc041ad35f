// Stand-in for part of Unity (UnityEngine): Resources (loads from a folder: .prefab views, .txt text), TextAsset,
// PlayerPrefs (kept in a file in Application.persistentDataPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        /// <summary>
        /// Only the raw bytes are exposed here, unlike Unity's TextAsset, which also offers the
        /// content as text.
        /// </summary>
        public byte[] bytes { get { return m_Bytes; } }
    }

    /// <summary>
    /// Loads from the folder Resources.Root (settable; default &lt;AppContext.BaseDirectory&gt;/Resources):
    /// "&lt;path&gt;.prefab" → a GameObject template (not in the scene, no messages; Instantiate makes live copies),
    /// "&lt;path&gt;.txt" (or .bytes/.json) → TextAsset; art types (Texture, Texture2D, Sprite, AudioClip, Material,
    /// Mesh) not found → a blank placeholder of the asked type; anything else not found → null.
    /// Loaded assets are cached per path and type.
    /// </summary>
    public static class Resources
    {
        static string s_Root;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static string Root
        {
            get { return s_Root ?? (s_Root = Path.Combine(AppContext.BaseDirectory, "Resources")); }
            set { s_Root = value; ClearCache(); }
        }

        internal static void ClearCache() { s_Cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            string basePath = Path.Combine(Root, path.Replace('\\', '/'));
            bool any = type == typeof(Object);
            if (any || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = Cached("prefab|" + path, () =>
                {
                    string prefab = basePath + ".prefab";
                    return File.Exists(prefab) ? ViewLoader.Load(prefab, Path.GetFileName(path)) : null;
                }) as GameObject;
                if (go != null) return any || type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            if (any || typeof(TextAsset).IsAssignableFrom(type))
            {
                Object text = Cached("text|" + path, () =>
                {
                    foreach (string ext in new[] { ".txt", ".bytes", ".json", ".csv", ".xml" })
                    {
                        string file = basePath + ext;
                        if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                    }
                    return null;
                });
                if (text != null) return text;
            }
            // A missing art asset gives a blank placeholder here, and any other missing asset
            // gives null; Unity's Resources.Load returns null for every asset it cannot find.
            return Cached(type.FullName + "|" + path, () => Placeholder(type, Path.GetFileName(path)));
        }

        static Object Cached(string key, Func<Object> load)
        {
            Object o;
            if (s_Cache.TryGetValue(key, out o) && Object.IsAlive(o)) return o;
            o = load();
            if (o != null) s_Cache[key] = o;
            return o;
        }

        /// <summary>Blank stand-in for missing art of the asked type, else null.</summary>
        internal static Object Placeholder(Type type, string name)
        {
            Object o = null;
            if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(4, 4);
            else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
            else if (type == typeof(AudioClip)) o = new AudioClip();
            else if (type == typeof(Material)) o = new Material(Shader.Find("Standard"));
            else if (type == typeof(Mesh)) o = new Mesh();
            if (o != null) o.name = name;
            return o;
        }
    }

    /// <summary>
    /// PlayerPrefs kept in the file "PlayerPrefs.txt" in Application.persistentDataPath, read when first needed
    /// (again when that folder or the file changes) and written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static string s_LoadedFrom;
        static DateTime s_LoadedStamp;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        static DateTime Stamp(string file) { return File.Exists(file) ? File.GetLastWriteTimeUtc(file) : DateTime.MinValue; }

        static void Ensure()
        {
            string file = FilePath;
            if (s_LoadedFrom == file && s_LoadedStamp == Stamp(file)) return;
            s_LoadedFrom = file;
            s_LoadedStamp = Stamp(file);
            s_Values.Clear();
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[0]), value = Unescape(parts[2]);
                switch (parts[1])
                {
                    case "i": int i; if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) s_Values[key] = i; break;
                    default: s_Values[key] = value; break;
                }
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        static void Write()
        {
            string file = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var sb = new StringBuilder();
            foreach (var kv in s_Values)
            {
                string kind = kv.Value is int ? "i" : "s";
                string value = kv.Value is int iv ? iv.ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
                sb.Append(Escape(kv.Key)).Append('\t').Append(kind).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
            s_LoadedStamp = Stamp(file);
        }

        /// <summary>
        /// Every change is written to the file at once here, unlike Unity, which keeps changes in
        /// memory until Save or application quit.
        /// </summary>
        static void Set(string key, object value) { Ensure(); s_Values[key] = value; Write(); }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value); }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { Ensure(); object v; return s_Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { Ensure(); object v; return s_Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static bool HasKey(string key) { Ensure(); return s_Values.ContainsKey(key); }
        public static void Save() { Ensure(); Write(); }
    }
}
