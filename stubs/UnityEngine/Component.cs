// Stand-in for Unity's API: Component, Behaviour, MonoBehaviour and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return go.transform; } }

        public override string name { get { return go.name; } set { go.name = value; } }

        /// <summary>
        /// Any tag is accepted here; Unity throws when the tag is not defined in the tag manager.
        /// </summary>
        public string tag { get { return go.tagName; } set { go.tagName = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        /// <summary>Components of this object and its active descendants, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(transform, list, true);
            return list.ToArray();
        }

        static void Collect<T>(Transform in_transform, List<T> in_list, bool in_self)
        {
            if (!in_self && !in_transform.gameObject.activeSelf) { return; }
            foreach (var c in in_transform.gameObject.components)
            {
                if (c is T t && !c.destroyed) { in_list.Add(t); }
            }
            foreach (var child in in_transform.children) { Collect(child, in_list, false); }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) { return; }
                isEnabled = value;
                if (this is MonoBehaviour mb && go.InWorld) { Engine.RefreshBehaviour(mb); }
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool live;
        [NonSerialized] internal int serial;
        [NonSerialized] internal int order;

        public Coroutine StartCoroutine(IEnumerator in_routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return new Coroutine(this) { done = true };
            }
            return Engine.StartCoroutine(this, in_routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitFor;
        internal float resumeAt;
        internal int lastFrame;

        internal Coroutine(MonoBehaviour in_owner) { owner = in_owner; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float in_seconds) { seconds = in_seconds; }
    }
}
