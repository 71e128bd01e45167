// Stand-in for Unity's API: Transform and RectTransform, the hierarchy and poses composed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        internal Vector3 scale = new Vector3(1f, 1f, 1f);

        internal Transform Root()
        {
            var t = this;
            while (t.parentTransform != null) { t = t.parentTransform; }
            return t;
        }

        /// <summary>Takes over the place of another transform on the same object (AddComponent of RectTransform).</summary>
        internal void Replace(Transform in_old)
        {
            localPosition = in_old.localPosition;
            localRotation = in_old.localRotation;
            scale = in_old.scale;
            parentTransform = in_old.parentTransform;
            if (parentTransform != null) { parentTransform.children[parentTransform.children.IndexOf(in_old)] = this; }
            foreach (var child in in_old.children) { child.parentTransform = this; children.Add(child); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform in_parent, bool in_worldPositionStays)
        {
            Vector3 pos = position, lossy = LossyScale();
            Quaternion rot = rotation;
            bool wasActive = go.activeInHierarchy;
            if (parentTransform != null) { parentTransform.children.Remove(this); }
            else { Engine.roots.Remove(go); }
            parentTransform = in_parent;
            if (in_parent != null) { in_parent.children.Add(this); }
            else if (go.scene != Engine.TEMPLATE_SCENE) { go.scene = Engine.NewObjectScene(); Engine.roots.Add(go); }
            if (in_worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 parentScale = in_parent == null ? new Vector3(1f, 1f, 1f) : in_parent.LossyScale();
                scale = new Vector3(Div(lossy.x, parentScale.x), Div(lossy.y, parentScale.y), Div(lossy.z, parentScale.z));
            }
            if (go.InWorld && wasActive != go.activeInHierarchy) { Engine.Refresh(go); }
        }

        static float Div(float in_a, float in_b) { return in_b == 0f ? 0f : in_a / in_b; }

        /// <summary>
        /// Scales multiply per axis through the parents, leaving rotation out, unlike Unity's
        /// lossyScale, which takes rotated parents into account; the two agree unless a scaled
        /// parent is rotated. Position and SetParent build on this.
        /// </summary>
        internal Vector3 LossyScale()
        {
            if (parentTransform == null) { return scale; }
            Vector3 p = parentTransform.LossyScale();
            return new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z);
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) { return localPosition; }
                Vector3 s = parentTransform.LossyScale();
                return parentTransform.position + parentTransform.rotation * new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
            }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 s = parentTransform.LossyScale();
                Vector3 v = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                localPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
            }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : Quaternion.Mul(parentTransform.rotation, localRotation); }
            set { localRotation = parentTransform == null ? value : Quaternion.Mul(Quaternion.Inverse(parentTransform.rotation), value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector3 forward { get { return rotation * new Vector3(0f, 0f, 1f); } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int in_index) { return children[in_index]; }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        /// <summary>Finds a child by name or by a path of names below this transform, inactive ones too.</summary>
        public Transform Find(string in_name)
        {
            Transform t = this;
            foreach (var part in in_name.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) { return null; }
            }
            return t;
        }

        List<Transform> Siblings()
        {
            if (parentTransform != null) { return parentTransform.children; }
            return Engine.roots.ConvertAll(g => g.transform);
        }

        public int GetSiblingIndex() { return Siblings().IndexOf(this); }

        public void SetSiblingIndex(int in_index)
        {
            if (parentTransform == null)
            {
                Engine.roots.Remove(go);
                Engine.roots.Insert(Math.Clamp(in_index, 0, Engine.roots.Count), go);
                return;
            }
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Clamp(in_index, 0, parentTransform.children.Count), this);
        }

        public void Rotate(float in_x, float in_y, float in_z) { Rotate(new Vector3(in_x, in_y, in_z)); }

        public void Rotate(Vector3 in_eulers) { localRotation = Quaternion.Mul(localRotation, Quaternion.Euler(in_eulers)); }

        /// <summary>
        /// The space argument is ignored, so the turn is always applied in world space, as Unity
        /// does for Space.World.
        /// </summary>
        public void Rotate(Vector3 in_eulers, Space in_space) { rotation = Quaternion.Mul(Quaternion.Euler(in_eulers), rotation); }

        public void Rotate(Vector3 in_axis, float in_angle)
        {
            localRotation = Quaternion.Mul(localRotation, Quaternion.AngleAxis(in_angle, in_axis));
        }

        public void LookAt(Transform in_target) { LookAt(in_target.position); }

        public void LookAt(Vector3 in_target)
        {
            Vector3 dir = in_target - position;
            if (dir.magnitude > 1e-6f) { rotation = Quaternion.LookRotation(dir); }
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Unlike Unity, where this is measured from the anchor reference point, this stub reads
        /// and writes localPosition directly, ignoring anchorMin, anchorMax and pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }
    }
}
