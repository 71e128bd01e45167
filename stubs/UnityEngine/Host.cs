// Host API of the engine stand-in (not part of Unity's API): boot, scene builders, frames, input, and what the game
// played, opened, showed or quit, for the example and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public readonly struct Sound
        {
            public readonly AudioSource source;
            public readonly AudioClip clip;
            public readonly bool muted;

            public Sound(AudioSource in_source, AudioClip in_clip, bool in_muted) { source = in_source; clip = in_clip; muted = in_muted; }
        }

        /// <summary>Every Play and PlayOneShot, in order.</summary>
        public static readonly List<Sound> sounds = new List<Sound>();
        /// <summary>Exceptions thrown by the game's messages and coroutines (Unity logs them and goes on).</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        public static readonly List<string> openedUrls = new List<string>();
        public static int quitCount;
        public static AndroidDialog dialog;

        public static int frameCount { get { return Engine.frameCount; } }

        public static int activeScene { get { return Engine.activeScene; } }

        public static RuntimePlatform platform { get { return Application.platform; } set { Application.platform = value; } }

        /// <summary>Clears the world and everything recorded; PlayerPrefs and the game's statics stay.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Physics.Reset();
            Input.nextTouches.Clear();
            Input.nextKeys.Clear();
            Input.BeginFrame();
            sounds.Clear();
            errors.Clear();
            openedUrls.Clear();
            quitCount = 0;
            dialog = null;
            Application.platform = Application.DESKTOP;
            Debug.unityLogger.logEnabled = true;
        }

        public static void Seed(int in_seed) { Random.source = new System.Random(in_seed); }

        public static void DeleteAllPlayerPrefs() { PlayerPrefs.values.Clear(); }

        /// <summary>Registers the builder that creates a scene's objects when that build index loads.</summary>
        public static void RegisterScene(int in_buildIndex, Action in_builder) { Engine.builders[in_buildIndex] = in_builder; }

        /// <summary>Runs every [RuntimeInitializeOnLoadMethod(BeforeSceneLoad)] method of the game assembly, then loads scene 0.</summary>
        public static void Boot()
        {
            var game = Assembly.Load("Assembly-CSharp");
            foreach (var type in game.GetTypes())
            {
                foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var attr = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                    if (attr != null && attr.loadType == RuntimeInitializeLoadType.BeforeSceneLoad) { m.Invoke(null, null); }
                }
            }
            LoadScene(0);
        }

        /// <summary>Loads a scene at once, as a single load.</summary>
        public static void LoadScene(int in_buildIndex) { Engine.LoadScene(in_buildIndex, false); }

        public static void Frame(float in_dt = 1f / 60f) { Engine.Frame(in_dt); }

        /// <summary>Runs frames until the condition holds; false when the frame limit passed first.</summary>
        public static bool RunUntil(Func<bool> in_condition, int in_maxFrames = 3600, float in_dt = 1f / 60f)
        {
            for (int i = 0; i < in_maxFrames; i++)
            {
                if (in_condition()) { return true; }
                Engine.Frame(in_dt);
            }
            return in_condition();
        }

        public static void Frames(int in_count, float in_dt = 1f / 60f)
        {
            for (int i = 0; i < in_count; i++) { Engine.Frame(in_dt); }
        }

        /// <summary>A touch seen by Input during the next frame.</summary>
        public static void Touch(int in_fingerId, TouchPhase in_phase, Vector2 in_position)
        {
            Input.nextTouches.Add(new Touch { fingerId = in_fingerId, phase = in_phase, position = in_position });
        }

        /// <summary>A key pressed during the next frame.</summary>
        public static void KeyDown(KeyCode in_key) { Input.nextKeys.Add(in_key); }

        /// <summary>Calls a method by name on every script of an object, as Unity's SendMessage does for native plug-ins.</summary>
        public static void SendMessage(string in_objectName, string in_method, string in_value)
        {
            var go = GameObject.Find(in_objectName);
            if (go == null) { return; }
            foreach (var c in go.components.OfType<MonoBehaviour>().ToArray()) { Engine.Send(c, in_method, in_value); }
        }

        /// <summary>The names of the sounds played so far.</summary>
        public static IEnumerable<string> Played { get { return sounds.Select(s => s.clip.name); } }

        /// <summary>The root objects of that name in the loaded scenes, inactive ones too (pooled copies, say).</summary>
        public static List<GameObject> Roots(string in_name) { return Engine.roots.FindAll(r => r.name == in_name); }
    }
}
