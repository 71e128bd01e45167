// Stand-in for Unity's API: GameObject, its components, activation and lookup by name, path or tag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal Transform m_transform;
        [NonSerialized] internal bool activeSelf = true;
        /// <summary>For a root: the build index of its scene, DONT_DESTROY_SCENE or TEMPLATE_SCENE.</summary>
        [NonSerialized] internal int scene;
        internal string tagName = "Untagged";

        public int layer;
        public bool isStatic;

        public GameObject(string in_name)
        {
            name = in_name;
            m_transform = new Transform();
            m_transform.go = this;
            components.Add(m_transform);
            scene = Engine.NewObjectScene();
            if (scene != Engine.TEMPLATE_SCENE) { Engine.roots.Add(this); }
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return m_transform; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>True for objects in a loaded scene, false for templates loaded from Resources.</summary>
        internal bool InWorld { get { return !destroyed && m_transform.Root().gameObject.scene != Engine.TEMPLATE_SCENE; } }

        public void SetActive(bool in_value)
        {
            if (activeSelf == in_value) { return; }
            activeSelf = in_value;
            if (InWorld) { Engine.Refresh(this); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type in_type)
        {
            var component = (Component)Activator.CreateInstance(in_type, true);
            component.go = this;
            if (component is RectTransform rect)
            {
                rect.Replace(m_transform);
                components[0] = rect;
                m_transform = rect;
                return rect;
            }
            components.Add(component);
            if (InWorld) { Engine.Register(component); }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t && !c.destroyed) { return t; }
            }
            return default(T);
        }

        public static GameObject Find(string in_name)
        {
            return Engine.Find(in_name);
        }

        /// <summary>
        /// A tag that no object carries gives null here, while Unity throws when the tag is not
        /// defined in its tag list.
        /// </summary>
        public static GameObject FindWithTag(string in_tag)
        {
            GameObject found = null;
            Engine.Walk(go => { if (found == null && go.tagName == in_tag) { found = go; } return found == null; });
            return found;
        }
    }
}
