// Stand-in for Unity's API: renderers, cameras, canvases and lightmap settings as plain values (nothing is drawn),
// and the pass that sends OnWillRenderObject.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset;
        public int sortingOrder;
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public int cullingMask = -1;

        public static Camera current { get; private set; }

        /// <summary>
        /// Returns the given point unchanged, unlike Unity, which maps screen pixels and depth
        /// through the camera into world space.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 in_position) { return in_position; }

        /// <summary>For each enabled camera, sends OnWillRenderObject to every active object with a renderer.</summary>
        internal static void RenderPass()
        {
            var cameras = new System.Collections.Generic.List<Camera>();
            Engine.Walk(go => { var cam = go.GetComponent<Camera>(); if (cam != null && cam.enabled) { cameras.Add(cam); } return true; });
            foreach (var cam in cameras)
            {
                current = cam;
                Engine.Walk(go =>
                {
                    if (go.GetComponent<Renderer>() == null) { return true; }
                    foreach (var c in go.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.live) { Engine.Send(mb, "OnWillRenderObject"); }
                    }
                    return true;
                });
            }
            current = null;
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
    }

    public sealed class LightmapData
    {
        public Texture2D lightmapColor;
        public Texture2D lightmapDir;

        public LightmapData() { }
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
    }

    public static class RenderSettings
    {
        public static Cubemap customReflection;
    }
}
