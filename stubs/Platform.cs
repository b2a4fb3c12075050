// Stands in for the Unity engine's platform services: Input, Debug, Application, PlayerPrefs (kept
// in a text file in persistentDataPath), Random, Resources and JsonUtility.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown;
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only the left button (0) can ever read as held here; Unity reports the right and middle
        /// buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
        internal static void EndFrame() { keysDown.Clear(); }
        internal static void Clear() { keysDown.Clear(); mouseDown = false; mousePosition = Vector3.zero; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        /// <summary>
        /// Platform and isEditor are fixed values here, whatever machine runs the program.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxEditor; } }
        public static bool isEditor { get { return true; } }

        /// <summary>
        /// UNITY_PERSISTENT_DATA_PATH, when set, gives each run or test a folder of its own.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "llama-runner");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// The address is only printed, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        public static void Quit() { Host.quit = true; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, object> Prefs { get { if (prefs == null) Load(); return prefs; } }

        internal static void Load()
        {
            prefs = new Dictionary<string, object>();
            if (!System.IO.File.Exists(File)) return;
            foreach (string line in System.IO.File.ReadAllLines(File))
            {
                string[] p = line.Split('\t');
                if (p.Length < 3) continue;
                string value = Uri.UnescapeDataString(p[2]);
                prefs[Uri.UnescapeDataString(p[1])] = p[0] == "int" ? int.Parse(value, CultureInfo.InvariantCulture)
                    : p[0] == "float" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
            }
        }

        public static void Save()
        {
            System.IO.File.WriteAllLines(File, Prefs.Select(kv => (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t"
                + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteAll() { Prefs.Clear(); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
    }

    public static class Random
    {
        static System.Random random;

        /// <summary>
        /// UNITY_RANDOM_SEED, when set, makes a run repeatable.
        /// </summary>
        internal static void Seed()
        {
            string seed = Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED");
            random = string.IsNullOrEmpty(seed) ? new System.Random() : new System.Random(int.Parse(seed));
        }

        static System.Random Generator { get { if (random == null) Seed(); return random; } }
        public static int Range(int min, int max) { return max <= min ? min : Generator.Next(min, max); }
        // Both ends can come up, as in Unity.
        public static float Range(float min, float max) { return min + Generator.Next(0, 1 << 24) / (float)((1 << 24) - 1) * (max - min); }
        /// <summary>
        /// System.Random.NextDouble never returns 1, so the upper end cannot come up here, unlike
        /// Unity, whose value includes both 0 and 1.
        /// </summary>
        public static float value { get { return (float)Generator.NextDouble(); } }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads a text file shipped under a Resources folder beside the program.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            // Only TextAsset can be loaded here; any other type gives null, where Unity loads any
            // asset type.
            if (typeof(T) != typeof(TextAsset) || !Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            if (file == null) return null;
            return (T)(Object)new TextAsset(System.IO.File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            // Only components of live game objects are returned, inactive ones included; Unity
            // also returns game objects and assets.
            return GameObject.live.SelectMany(g => g.components).OfType<T>().ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Fills the object's serialized fields, and those of its nested serializable classes and
        /// arrays, from the JSON's members of the same names.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) Fill(doc.RootElement, objectToOverwrite);
        }

        static void Fill(JsonElement e, object o)
        {
            foreach (JsonProperty p in e.EnumerateObject())
            {
                // Any field of the same name is filled, private ones without [SerializeField]
                // included, unlike Unity, which fills only public or [SerializeField] fields.
                FieldInfo f = o.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) f.SetValue(o, Value(p.Value, f.FieldType, f.GetValue(o)));
            }
        }

        static object Value(JsonElement e, Type t, object existing)
        {
            if (t == typeof(string)) return e.GetString();
            if (t == typeof(bool)) return e.GetBoolean();
            if (t == typeof(int)) return e.GetInt32();
            if (t == typeof(float)) return e.GetSingle();
            if (t == typeof(double)) return e.GetDouble();
            if (t.IsArray)
            {
                var old = existing as Array;
                Array a = Array.CreateInstance(t.GetElementType(), e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray())
                {
                    object prior = old != null && i < old.Length ? old.GetValue(i) : null;
                    a.SetValue(Value(item, t.GetElementType(), prior), i++);
                }
                return a;
            }
            object target = existing ?? Activator.CreateInstance(t);
            Fill(e, target);
            return target;
        }
    }
}
