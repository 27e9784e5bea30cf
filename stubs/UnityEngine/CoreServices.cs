// Stand-in for the Unity engine's services: Debug (to the console), Resources (the Resources folder shipped beside the program:
// text files as TextAsset, *.prefab views as GameObjects), TextAsset, JsonUtility, Application, PlayerPrefs (kept in a file),
// Screen, SystemInfo and the common attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool logEnabled = true;
        static void Write(string kind, object m) { if (logEnabled) Console.WriteLine(kind + m); }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception e) => Write("Exception: ", e);
    }

    public partial class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public override string ToString() => text;
    }

    public static partial class Resources
    {
        public static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly string[] textExt = { ".txt", ".json", ".csv", ".xml", ".bytes", ".lua", ".html", ".htm", ".yaml" };
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        // A resource path has no extension; the first file of that name in the Resources folder is the asset.
        static string Locate(string path)
        {
            string baseName = Path.Combine(Root, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(baseName);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(baseName);
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name).OrderBy(f => f).FirstOrDefault();
        }
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            string file = Locate(path);
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset;
            if (ext == ".prefab") asset = LoadPrefab(file);
            else if (textExt.Contains(ext)) asset = new TextAsset(File.ReadAllBytes(file));
            else asset = MediaAsset(file, ext, type);
            if (asset == null || !type.IsInstanceOfType(asset)) return null;
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }
        static Func<string, string, Type, Object> mediaLoader;
        // Other stand-ins (textures, audio) hand in how their files load.
        public static void RegisterMediaLoader(Func<string, string, Type, Object> loader) => mediaLoader += loader;
        static Object MediaAsset(string file, string ext, Type type)
        {
            if (mediaLoader == null) return null;
            foreach (Func<string, string, Type, Object> l in mediaLoader.GetInvocationList()) { Object o = l(file, ext, type); if (o != null) return o; }
            return null;
        }

        // A view (*.prefab) is JSON: {"name", "active", "components": ["Type" | {"type": "Type", member: value}], "children": [...]}.
        internal static GameObject LoadPrefab(string file)
        {
            if (prefabs.TryGetValue(file, out GameObject cached)) return cached;
            GameObject g = Build(JsonNode.Parse(File.ReadAllText(file)), null);
            return prefabs[file] = g;
        }
        static GameObject Build(JsonNode node, Transform parent)
        {
            GameObject g = new GameObject((string)node["name"] ?? "GameObject", false);
            if (parent != null) g.transform.SetParentRaw(parent);
            if (node["active"] != null && !(bool)node["active"]) g.SetActive(false);
            if (node["position"] is JsonArray p) g.transform.localPosition = new Vector3((float)p[0], (float)p[1], p.Count > 2 ? (float)p[2] : 0);
            foreach (JsonNode c in node["components"]?.AsArray() ?? new JsonArray())
            {
                string typeName = c is JsonValue ? (string)c : (string)c["type"];
                Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(x => x != null)
                    ?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } }).FirstOrDefault(x => x.Name == typeName);
                if (t == null) { Debug.LogError("view " + g.name + ": no component type " + typeName); continue; }
                Component comp = g.AddComponent(t);
                if (c is JsonObject o)
                    foreach (var kv in o.Where(kv => kv.Key != "type"))
                    {
                        var prop = t.GetProperty(kv.Key); var field = t.GetField(kv.Key);
                        Type mt = prop?.PropertyType ?? field?.FieldType;
                        if (mt == null) continue;
                        object v = kv.Value.Deserialize(mt, JsonUtility.Options);
                        if (prop != null) prop.SetValue(comp, v); else field.SetValue(comp, v);
                    }
            }
            foreach (JsonNode ch in node["children"]?.AsArray() ?? new JsonArray()) Build(ch, g.transform);
            return g;
        }
    }

    public static class JsonUtility
    {
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, AllowTrailingCommas = true, ReadCommentHandling = JsonCommentHandling.Skip, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString };
        /// <summary>
        /// Uses System.Text.Json with fields included, so public properties are filled as well,
        /// unlike Unity's JsonUtility, which fills only serializable fields.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options);
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

    public static partial class Application
    {
        internal static bool quitting;
        static string persistent;
        /// <summary>
        /// Always reports LinuxPlayer, and isPlaying is always true, whereas Unity reports the
        /// platform actually running and gives false for isPlaying in the editor outside play mode.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        /// <summary>
        /// Starts at 30 here; in Unity it starts at -1, the platform default.
        /// </summary>
        public static int targetFrameRate { get; set; } = 30;
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string temporaryCachePath => Path.GetTempPath();
        // The folder for saved data; GAME_DATA_DIR points it elsewhere (tests give each run its own).
        public static string persistentDataPath
        {
            get
            {
                if (persistent == null)
                {
                    persistent = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(dataPath, "PersistentData");
                    Directory.CreateDirectory(persistent);
                }
                return persistent;
            }
            // Settable in this stub, unlike Unity, where persistentDataPath is read-only; setting
            // it here also creates the folder.
            set { persistent = value; Directory.CreateDirectory(value); }
        }
        /// <summary>
        /// Only sets the quitting flag and logs, whereas Unity shuts the player down.
        /// </summary>
        public static void Quit() { quitting = true; Debug.Log("Application.Quit"); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return values;
            }
        }
        /// <summary>
        /// Every set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, string v) { Values[key] = v; Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        public static void SetInt(string key, int v) => Set(key, v.ToString());
        public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int r) ? r : def;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 until SetResolution is called, whereas Unity reports the real
        /// screen or window size.
        /// </summary>
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; }
        /// <summary>
        /// Takes effect at once here; Unity applies the new resolution only when the current frame
        /// ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine name, unlike Unity, which gives a hashed device identifier.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
