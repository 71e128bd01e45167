// Stand-in for Unity's API: Object, its null test, Instantiate, Destroy and DontDestroyOnLoad, and the attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object in_object) { return ReferenceEquals(in_object, null) || in_object.destroyed; }

        public static bool operator ==(Object in_a, Object in_b)
        {
            bool aNull = IsNull(in_a), bNull = IsNull(in_b);
            if (aNull || bNull) { return aNull && bNull; }
            return ReferenceEquals(in_a, in_b);
        }

        public static bool operator !=(Object in_a, Object in_b) { return !(in_a == in_b); }

        public static implicit operator bool(Object in_object) { return !IsNull(in_object); }

        public override bool Equals(object in_other) { return in_other is Object o ? this == o : (in_other == null && IsNull(this)); }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name; }

        /// <summary>Clones a GameObject with its hierarchy (or a component's GameObject) into the active scene.</summary>
        public static Object Instantiate(Object in_original)
        {
            if (in_original is GameObject go) { return Prefab.Clone(go); }
            if (in_original is Component c)
            {
                var copy = Prefab.Clone(c.gameObject);
                int index = c.gameObject.components.IndexOf(c);
                return copy.components[index];
            }
            // A plain Object that is neither a GameObject nor a component is copied with
            // MemberwiseClone, so its fields that refer to other objects or collections still
            // share them with the original, unlike Unity, which copies the serialized data.
            var other = (Object)in_original.MemberwiseClone();
            other.name = in_original.name + "(Clone)";
            return other;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object in_object)
        {
            if (!IsNull(in_object)) { Engine.pendingDestroy.Add(in_object); }
        }

        public static void DontDestroyOnLoad(Object in_object)
        {
            GameObject go = in_object as GameObject ?? (in_object as Component)?.gameObject;
            if (go == null) { return; }
            go.transform.Root().gameObject.scene = Engine.DONT_DESTROY_SCENE;
        }
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
        public SerializeField() { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        internal readonly int order;
        public DefaultExecutionOrder(int in_order) { order = in_order; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
        public ExecuteInEditMode() { }
    }

    public enum RuntimeInitializeLoadType
    {
        BeforeSceneLoad,
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        internal readonly RuntimeInitializeLoadType loadType;
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType in_loadType) { loadType = in_loadType; }
    }
}
