// Stand-in for Unity's API: the UI components as plain values (nothing is drawn), with buttons a host can tap,
// and the sprite atlas.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        Color graphicColor = Color.white;

        public virtual Color color { get { return graphicColor; } set { graphicColor = value; } }

        public virtual void SetNativeSize() { }
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        public override void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        string content = "";
        public Font font;
        public int fontSize = 14;

        public virtual string text { get { return content; } set { content = value; } }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        public virtual bool IsInteractable() { return interactable; }
    }

    /// <summary>Host API: the listeners a scene wires to a UI event.</summary>
    public sealed class UIEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action in_listener) { listeners.Add(in_listener); }

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray()) { listener(); }
        }
    }

    /// <summary>Host API: the listeners a scene wires to a UI event with a value.</summary>
    public sealed class UIEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();

        public void AddListener(Action<T> in_listener) { listeners.Add(in_listener); }

        public void Invoke(T in_value)
        {
            foreach (var listener in listeners.ToArray()) { listener(in_value); }
        }
    }

    public sealed class Button : Selectable
    {
        /// <summary>Host API: wired by the scene; Tap invokes it.</summary>
        [NonSerialized] public readonly UIEvent onClick = new UIEvent();

        /// <summary>Host API: taps the button when it is active, enabled and interactable.</summary>
        public bool Tap()
        {
            if (!isActiveAndEnabled || !IsInteractable()) { return false; }
            onClick.Invoke();
            return true;
        }
    }

    public sealed class InputField : Selectable
    {
        string content = "";
        /// <summary>Host API: called with the new text whenever it changes.</summary>
        [NonSerialized] public readonly UIEvent<string> onValueChanged = new UIEvent<string>();

        public string text
        {
            get { return content; }
            set
            {
                string v = value ?? "";
                if (v == content) { return; }
                content = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public sealed class ScrollRect : Behaviour
    {
        public bool vertical = true;
        public float verticalNormalizedPosition = 1f;
    }

    public sealed class CanvasScaler : Behaviour
    {
        public enum ScaleMode
        {
            ScaleWithScreenSize = 1,
        }

        public enum ScreenMatchMode
        {
            Expand = 1,
        }

        public ScaleMode uiScaleMode;
        public ScreenMatchMode screenMatchMode;
        public Vector2 referenceResolution = new Vector2(800f, 600f);
    }

    public sealed class GraphicRaycaster : Behaviour
    {
    }
}

namespace UnityEngine.U2D
{
    /// <summary>A set of named blank sprites (host API: the constructor takes the names).</summary>
    public sealed class SpriteAtlas : Object
    {
        readonly List<Sprite> sprites = new List<Sprite>();

        public SpriteAtlas(params string[] in_names)
        {
            foreach (var n in in_names) { sprites.Add(new Sprite(n)); }
        }

        public int spriteCount { get { return sprites.Count; } }

        public Sprite GetSprite(string in_name) { return sprites.Find(s => s.name == in_name); }

        public int GetSprites(Sprite[] in_sprites)
        {
            int n = Math.Min(in_sprites.Length, sprites.Count);
            for (int i = 0; i < n; i++) { in_sprites[i] = sprites[i]; }
            return n;
        }
    }
}
