// Stand-in for Unity's API: Time, Input, Screen, Application, SplashScreen, Debug, PlayerPrefs, LayerMask and JsonUtility.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = FixedTimestep();

        internal static void Reset()
        {
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            timeScale = 1f;
            fixedDeltaTime = FixedTimestep();
        }

        /// <summary>The project's Fixed Timestep from ProjectSettings/TimeManager.asset beside the game; Unity's 0.02 without it.</summary>
        static float FixedTimestep()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TimeManager.asset");
            if (!File.Exists(file)) { return 0.02f; }
            string line = File.ReadLines(file).Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("Fixed Timestep:"));
            return line == null ? 0.02f : float.Parse(line.Substring("Fixed Timestep:".Length), CultureInfo.InvariantCulture);
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly List<Touch> nextTouches = new List<Touch>();
        internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();

        internal static void BeginFrame()
        {
            current = nextTouches.ToArray();
            nextTouches.Clear();
            keys.Clear();
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
        }

        public static Touch[] touches { get { return (Touch[])current.Clone(); } }

        public static int touchCount { get { return current.Length; } }

        public static bool GetKeyDown(KeyCode in_key) { return keys.Contains(in_key); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 whatever the display, unlike Unity, which reports the real
        /// resolution.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
    }

    /// <summary>The host's default is a desktop platform, 13 (Unity's LinuxPlayer, which the game never names).</summary>
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform { get; internal set; } = DESKTOP;
        internal const RuntimePlatform DESKTOP = (RuntimePlatform)13;

        public static void OpenURL(string in_url) { Host.openedUrls.Add(in_url); }

        /// <summary>
        /// Only counts the call and the process keeps running, unlike a Unity player, which exits.
        /// </summary>
        public static void Quit() { Host.quitCount++; }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        sealed class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object in_message)
        {
            if (unityLogger.logEnabled) { Console.WriteLine(in_message); }
        }

        public static void LogError(object in_message)
        {
            if (unityLogger.logEnabled) { Console.WriteLine("Error: " + in_message); }
        }
    }

    /// <summary>Kept in memory for the process; Save keeps them there.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string in_key, int in_default) { return values.TryGetValue(in_key, out var v) && v is int i ? i : in_default; }

        public static int GetInt(string in_key) { return GetInt(in_key, 0); }

        public static float GetFloat(string in_key, float in_default) { return values.TryGetValue(in_key, out var v) && v is float f ? f : in_default; }

        public static string GetString(string in_key) { return values.TryGetValue(in_key, out var v) && v is string s ? s : ""; }

        public static void SetInt(string in_key, int in_value) { values[in_key] = in_value; }

        public static void SetFloat(string in_key, float in_value) { values[in_key] = in_value; }

        public static void SetString(string in_key, string in_value) { values[in_key] = in_value; }

        public static void Save() { }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
        };

        /// <summary>Built-in names keep their numbers; any other name gets the next free number from 8.</summary>
        public static int NameToLayer(string in_name)
        {
            if (!layers.TryGetValue(in_name, out int layer))
            {
                // Unity returns -1 for a name not defined in the project, but here the first new
                // name gets 8 + 5 - 5 = 8 and the next one gets 9.
                layer = 8 + layers.Count - 5;
                layers[in_name] = layer;
            }
            return layer;
        }
    }

    public static class JsonUtility
    {
        static readonly System.Text.Json.JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Fills public fields and properties, while Unity's JsonUtility also fills private
        /// [SerializeField] fields and ignores properties.
        /// </summary>
        public static T FromJson<T>(string in_json) { return System.Text.Json.JsonSerializer.Deserialize<T>(in_json, options); }
    }
}

namespace UnityEngine.Rendering
{
    public static class SplashScreen
    {
        public static bool isFinished { get { return true; } }
    }
}
