// Stands in for Unity's Application, Time, Screen, PlayerPrefs (one JSON file), Resources (the Assets registry) and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Application
    {
        internal static int level = -1;
        internal static string levelName = "";

        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        /// <summary>
        /// Only prints the address as a "url&gt;" line, while Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Output.Print("url> " + url); }
        public static string loadedLevelName { get { return levelName; } }
        public static int loadedLevel { get { return level; } }
        /// <summary>
        /// Fixed to Android here, while Unity reports the platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static string dataPath { get { return "/data/app/game.apk"; } }
    }

    public static class Time
    {
        internal static double now, fixedNow;
        internal static float dt, unscaled, real, fixedDt = 0.02f, scale = 1f;
        internal static bool inFixed;

        internal static void Reset()
        {
            now = fixedNow = 0;
            dt = unscaled = real = 0f;
            fixedDt = 0.02f;
            scale = 1f;
            inFixed = false;
        }

        public static float deltaTime { get { return inFixed ? fixedDt : dt; } }
        public static float fixedDeltaTime { get { return fixedDt; } set { fixedDt = value; } }
        public static float time { get { return (float)(inFixed ? fixedNow : now); } }
        public static float timeScale { get { return scale; } set { scale = value; } }
        public static float unscaledDeltaTime { get { return unscaled; } }
        public static float realtimeSinceStartup { get { return real; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size here, while Unity reports the current screen resolution.
        /// </summary>
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                return string.IsNullOrEmpty(p) ? "PlayerPrefs.json" : p;
            }
        }

        static PlayerPrefs() { Load(); }

        internal static void Load()
        {
            data = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    data[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)(p.Value.TryGetInt32(out int n) ? n : 0) : p.Value.GetString();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(data, options)); }
        public static bool HasKey(string key) { return data.ContainsKey(key); }
        public static int GetInt(string key) { return data.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static string GetString(string key, string defaultValue = "") { return data.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        /// <summary>
        /// Each set rewrites the whole file at once, while Unity keeps the change in memory until
        /// Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { data[key] = value; Save(); }
        public static void SetString(string key, string value) { data[key] = value; Save(); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Assets.All(path, typeof(Object), false).FirstOrDefault(); }
        public static T Load<T>(string path) where T : Object { return (T)Assets.All(path, typeof(T), false).FirstOrDefault(); }
        public static Object[] LoadAll(string path) { return Assets.All(path, typeof(Object), true).ToArray(); }
        public static T[] LoadAll<T>(string path) where T : Object { return Assets.All(path, typeof(T), true).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindAll(type, true).ToArray(); }
        /// <summary>
        /// Does nothing here, while Unity unloads assets that are no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Debug
    {
        static void Line(string kind, object message)
        {
            // Line breaks are flattened into spaces so each message prints as one line, while
            // Unity keeps them.
            Output.Print(kind + "> " + (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace('\n', ' '));
        }

        public static void Log(object message, Object context = null) { Line("log", message); }
        public static void LogWarning(object message) { Line("warning", message); }
        public static void LogError(object message) { Line("error", message); }
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default) { }
    }
}
