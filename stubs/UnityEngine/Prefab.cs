// Stand-in for Unity's prefab assets and Instantiate (not part of Unity's API): reads the plain JSON prefab files
// of Resources/ into templates, and clones hierarchies with their serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Prefab
    {
        const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static GameObject Read(string in_file)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(in_file));
            bool wasLoading = Engine.loadingTemplate;
            Engine.loadingTemplate = true;
            try { return Build(doc.RootElement, null); }
            finally { Engine.loadingTemplate = wasLoading; }
        }

        internal static Type FindType(string in_name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetTypes().FirstOrDefault(x => x.Name == in_name && typeof(Component).IsAssignableFrom(x));
                if (t != null) { return t; }
            }
            throw new InvalidDataException("prefab component type not found: " + in_name);
        }

        static GameObject Build(JsonElement in_json, Transform in_parent)
        {
            var go = new GameObject(Str(in_json, "name", "GameObject"));
            if (in_json.TryGetProperty("components", out var comps))
            {
                foreach (var c in comps.EnumerateArray())
                {
                    var component = go.AddComponent(FindType(c.GetProperty("type").GetString()));
                    foreach (var p in c.EnumerateObject())
                    {
                        if (p.Name != "type") { Set(component, p.Name, p.Value); }
                    }
                }
            }
            if (in_parent != null) { go.transform.SetParent(in_parent, false); }
            go.activeSelf = !in_json.TryGetProperty("active", out var active) || active.GetBoolean();
            go.tagName = Str(in_json, "tag", "Untagged");
            go.layer = LayerMask.NameToLayer(Str(in_json, "layer", "Default"));
            if (in_json.TryGetProperty("position", out var pos)) { go.transform.localPosition = (Vector3)Convert(pos, typeof(Vector3)); }
            if (in_json.TryGetProperty("rotation", out var rot)) { go.transform.localRotation = Quaternion.Euler((Vector3)Convert(rot, typeof(Vector3))); }
            if (in_json.TryGetProperty("scale", out var scale)) { go.transform.scale = (Vector3)Convert(scale, typeof(Vector3)); }
            if (in_json.TryGetProperty("children", out var children))
            {
                foreach (var child in children.EnumerateArray()) { Build(child, go.transform); }
            }
            return go;
        }

        static string Str(JsonElement in_json, string in_name, string in_default)
        {
            return in_json.TryGetProperty(in_name, out var v) ? v.GetString() : in_default;
        }

        static void Set(object in_target, string in_name, JsonElement in_value)
        {
            for (var t = in_target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(in_name, FIELDS | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(in_target, Convert(in_value, f.FieldType)); return; }
                var p = t.GetProperty(in_name, FIELDS | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(in_target, Convert(in_value, p.PropertyType)); return; }
            }
            throw new InvalidDataException("prefab member not found: " + in_target.GetType().Name + "." + in_name);
        }

        static object Convert(JsonElement in_v, Type in_type)
        {
            if (in_type == typeof(bool)) { return in_v.GetBoolean(); }
            if (in_type == typeof(string)) { return in_v.GetString(); }
            if (in_type.IsEnum) { return Enum.Parse(in_type, in_v.GetString()); }
            if (in_type.IsPrimitive) { return System.Convert.ChangeType(in_v.GetDouble(), in_type); }
            float[] a = in_v.EnumerateArray().Select(e => (float)e.GetDouble()).ToArray();
            float At(int i, float d) => i < a.Length ? a[i] : d;
            if (in_type == typeof(Vector2)) { return new Vector2(At(0, 0f), At(1, 0f)); }
            if (in_type == typeof(Vector3)) { return new Vector3(At(0, 0f), At(1, 0f), At(2, 0f)); }
            if (in_type == typeof(Vector4)) { return new Vector4(At(0, 0f), At(1, 0f), At(2, 0f), At(3, 0f)); }
            if (in_type == typeof(Color)) { return new Color(At(0, 0f), At(1, 0f), At(2, 0f), At(3, 1f)); }
            if (in_type == typeof(Quaternion)) { return Quaternion.Euler(At(0, 0f), At(1, 0f), At(2, 0f)); }
            throw new InvalidDataException("prefab value of type " + in_type.Name + " is not read");
        }

        // ---- Instantiate ------------------------------------------------------------------------

        /// <summary>A field that Instantiate copies: every field of the engine's own components but its
        /// bookkeeping, and the public or [SerializeField] fields of the game's.</summary>
        static bool Copied(FieldInfo in_f)
        {
            if (in_f.IsStatic || in_f.IsInitOnly || (in_f.Attributes & FieldAttributes.NotSerialized) != 0) { return false; }
            if (in_f.DeclaringType.Assembly == typeof(Object).Assembly) { return true; }
            if (!in_f.IsPublic && in_f.GetCustomAttribute<SerializeField>() == null) { return false; }
            Type t = in_f.FieldType;
            return !typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface && (!t.IsGenericType || t.GetGenericTypeDefinition() == typeof(List<>));
        }

        internal static GameObject Clone(GameObject in_original)
        {
            var map = new Dictionary<object, object>();
            Engine.BeginDefer();
            try
            {
                var copy = CloneObject(in_original, null, map);
                copy.name = in_original.name + "(Clone)";
                foreach (var pair in map.ToArray())
                {
                    if (!(pair.Key is Component source)) { continue; }
                    for (var t = source.GetType(); t != typeof(Object); t = t.BaseType)
                    {
                        foreach (var f in t.GetFields(FIELDS | BindingFlags.DeclaredOnly))
                        {
                            if (Copied(f)) { f.SetValue(pair.Value, Remap(f.GetValue(source), map)); }
                        }
                    }
                }
                foreach (var pair in map)
                {
                    if (pair.Value is Component c && !(c is Transform)) { Engine.Register(c); }
                }
                return copy;
            }
            finally { Engine.EndDefer(); }
        }

        static GameObject CloneObject(GameObject in_source, Transform in_parent, Dictionary<object, object> in_map)
        {
            var go = new GameObject(in_source.name);
            in_map[in_source] = go;
            go.activeSelf = in_source.activeSelf;
            go.tagName = in_source.tagName;
            go.layer = in_source.layer;
            go.isStatic = in_source.isStatic;
            foreach (var c in in_source.components)
            {
                if (c is Transform && !(c is RectTransform)) { in_map[c] = go.transform; continue; }
                var component = (Component)Activator.CreateInstance(c.GetType(), true);
                component.go = go;
                if (component is RectTransform rect)
                {
                    rect.Replace(go.transform);
                    go.components[0] = rect;
                    go.m_transform = rect;
                }
                else { go.components.Add(component); }
                in_map[c] = component;
            }
            if (in_parent != null)
            {
                Engine.roots.Remove(go);
                go.transform.parentTransform = in_parent;
                in_parent.children.Add(go.transform);
            }
            foreach (var child in in_source.transform.children) { CloneObject(child.gameObject, go.transform, in_map); }
            return go;
        }

        static object Remap(object in_value, Dictionary<object, object> in_map)
        {
            if (in_value == null) { return null; }
            if (in_value is Object o) { return in_map.TryGetValue(o, out var mapped) ? mapped : o; }
            if (in_value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) { copy.SetValue(Remap(copy.GetValue(i), in_map), i); }
                return copy;
            }
            if (in_value is IList list && in_value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(in_value.GetType());
                foreach (var item in list) { copy.Add(Remap(item, in_map)); }
                return copy;
            }
            // Other values, including arrays of plain values and instances of ordinary classes,
            // are returned as they are, so the clone shares them with the original, while Unity's
            // Instantiate gives the clone its own copies of serialized data.
            return in_value;
        }
    }
}
