// Stand-in for Unity's API: Resources (files under Resources/ beside the game, blank placeholders for missing art)
// and the asset types it gives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset(string in_text) { content = in_text; }

        public string text { get { return content; } }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>Seconds, from the WAV header.</summary>
        internal float length;
    }

    /// <summary>Blank art: a sprite is a name (host API: the constructor).</summary>
    public sealed class Sprite : Object
    {
        public Sprite(string in_name) { name = in_name; }

        internal Sprite() { }
    }

    public class Texture2D : Object
    {
    }

    public class Cubemap : Object
    {
    }

    public class Font : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static string FileFor(string in_path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, in_path));
            if (!Directory.Exists(dir)) { return null; }
            string name = Path.GetFileName(in_path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name && Path.GetExtension(f) != ".meta");
        }

        /// <summary>Reads Resources/path.(prefab|json|txt|wav); null when there is no file.</summary>
        public static Object Load(string in_path)
        {
            if (cache.TryGetValue(in_path, out var cached)) { return cached; }
            string file = FileFor(in_path);
            if (file == null) { return null; }
            Object loaded;
            switch (Path.GetExtension(file))
            {
                case ".prefab": loaded = Prefab.Read(file); break;
                case ".wav": loaded = new AudioClip { length = WavLength(file) }; break;
                default: loaded = new TextAsset(File.ReadAllText(file)); break;
            }
            loaded.name = Path.GetFileNameWithoutExtension(file);
            cache[in_path] = loaded;
            return loaded;
        }

        static float WavLength(string in_file)
        {
            byte[] data = File.ReadAllBytes(in_file);
            int byteRate = BitConverter.ToInt32(data, 28);
            int pos = 12;
            while (pos + 8 <= data.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(data, pos, 4);
                int size = BitConverter.ToInt32(data, pos + 4);
                if (id == "data") { return byteRate == 0 ? 0f : (float)size / byteRate; }
                pos += 8 + size;
            }
            return 0f;
        }

        /// <summary>A typed load with no file gives a blank placeholder named after the path (missing art).</summary>
        public static Object Load(string in_path, Type in_type)
        {
            Object loaded = Load(in_path);
            if (loaded != null && in_type.IsInstanceOfType(loaded)) { return loaded; }
            if (loaded != null || in_type == typeof(GameObject) || in_type == typeof(TextAsset) || in_type == typeof(AudioClip)) { return null; }
            string key = in_path + "|" + in_type.Name;
            if (!cache.TryGetValue(key, out var blank))
            {
                // Unity's Resources.Load returns null when no asset is found, but here other types
                // get one placeholder, cached per path and type, so repeated loads return the same
                // object.
                blank = (Object)Activator.CreateInstance(in_type, true);
                blank.name = Path.GetFileName(in_path);
                cache[key] = blank;
            }
            return blank;
        }

        public static T Load<T>(string in_path) where T : Object { return (T)Load(in_path, typeof(T)); }

        public static T[] LoadAll<T>(string in_path) where T : Object
        {
            string dir = Path.Combine(Root, in_path);
            var found = new List<T>();
            if (Directory.Exists(dir))
            {
                foreach (var f in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                {
                    if (Load(Path.Combine(in_path, Path.GetFileNameWithoutExtension(f)).Replace('\\', '/')) is T t) { found.Add(t); }
                }
            }
            // An empty or missing folder yields one placeholder instead of Unity's empty array.
            if (found.Count == 0) { found.Add((T)Load(in_path + "/" + typeof(T).Name, typeof(T))); }
            return found.ToArray();
        }

        public static Object GetBuiltinResource(Type in_type, string in_path)
        {
            return Load("__builtin/" + in_path, in_type);
        }
    }
}
