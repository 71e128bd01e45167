// Stand-in for Unity's API: a plain physics of rigidbodies and box-shaped colliders with trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 in_force, ForceMode in_mode)
        {
            float scale = in_mode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime;
            velocity = velocity + in_force / mass * scale;
        }

        public void AddForce(float in_x, float in_y, float in_z, ForceMode in_mode) { AddForce(new Vector3(in_x, in_y, in_z), in_mode); }

        public void AddForce(float in_x, float in_y, float in_z) { AddForce(new Vector3(in_x, in_y, in_z), ForceMode.Force); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual void Bounds(out Vector3 in_min, out Vector3 in_max)
        {
            in_min = in_max = transform.position;
        }

        /// <summary>
        /// Clamps into the axis-aligned bounds, so for a sphere or a rotated box the point can lie
        /// off the real surface, unlike Unity, which uses the collider's true shape.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 in_position)
        {
            Bounds(out var min, out var max);
            return new Vector3(Mathf.Clamp(in_position.x, min.x, max.x), Mathf.Clamp(in_position.y, min.y, max.y), Mathf.Clamp(in_position.z, min.z, max.z));
        }

        protected void Box(Vector3 in_center, Vector3 in_size, out Vector3 in_min, out Vector3 in_max)
        {
            Vector3 s = transform.LossyScale();
            Vector3 c = transform.position + transform.rotation * new Vector3(in_center.x * s.x, in_center.y * s.y, in_center.z * s.z);
            Vector3 half = new Vector3(Math.Abs(in_size.x * s.x), Math.Abs(in_size.y * s.y), Math.Abs(in_size.z * s.z)) / 2f;
            in_min = c - half;
            in_max = c + half;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override void Bounds(out Vector3 in_min, out Vector3 in_max) { Box(center, size, out in_min, out in_max); }
    }

    public sealed class SphereCollider : Collider
    {
        internal float radius = 0.5f;

        /// <summary>
        /// A sphere is tested for overlap as the axis-aligned cube whose side is twice the radius,
        /// unlike Unity, which tests the sphere itself.
        /// </summary>
        internal override void Bounds(out Vector3 in_min, out Vector3 in_max) { Box(Vector3.zero, new Vector3(1f, 1f, 1f) * (radius * 2f), out in_min, out in_max); }
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int in_layer1, int in_layer2, bool in_ignore)
        {
            var key = (Math.Min(in_layer1, in_layer2), Math.Max(in_layer1, in_layer2));
            if (in_ignore) { ignored.Add(key); } else { ignored.Remove(key); }
        }

        public static void IgnoreLayerCollision(int in_layer1, int in_layer2) { IgnoreLayerCollision(in_layer1, in_layer2, true); }

        internal static void Reset()
        {
            touching.Clear();
            ignored.Clear();
        }

        static Rigidbody BodyOf(Collider in_c)
        {
            for (var t = in_c.transform; t != null; t = t.parent)
            {
                var body = t.gameObject.GetComponent<Rigidbody>();
                if (body != null) { return body; }
            }
            return null;
        }

        /// <summary>Moves the bodies, then sends Enter, Stay and Exit for every overlapping pair.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var colliders = new List<Collider>();
            Engine.Walk(go =>
            {
                foreach (var c in go.components.ToArray())
                {
                    if (c is Rigidbody body)
                    {
                        if (body.useGravity) { body.velocity = body.velocity + gravity * dt; }
                        // Velocity is only integrated: touching solid colliders are reported but
                        // never pushed apart, and constraints are not read, unlike Unity, which
                        // resolves contacts.
                        body.transform.position = body.transform.position + body.velocity * dt;
                    }
                    else if (c is Collider col && col.enabled) { colliders.Add(col); }
                }
                return true;
            });
            var now = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject) { continue; }
                    if (BodyOf(a) == null && BodyOf(b) == null) { continue; }
                    if (ignored.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))) { continue; }
                    if (Overlap(a, b)) { now.Add((a, b)); }
                }
            }
            // Exits go first, so a body moving from one collider onto the next ends touching.
            foreach (var pair in touching)
            {
                if (!now.Contains(pair) && !pair.Item1.destroyed && !pair.Item2.destroyed) { Send(pair.Item1, pair.Item2, "Exit"); }
            }
            var before = new HashSet<(Collider, Collider)>(touching);
            touching.Clear();
            touching.UnionWith(now);
            foreach (var pair in now) { Send(pair.Item1, pair.Item2, before.Contains(pair) ? "Stay" : "Enter"); }
        }

        static bool Overlap(Collider in_a, Collider in_b)
        {
            in_a.Bounds(out var amin, out var amax);
            in_b.Bounds(out var bmin, out var bmax);
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        /// <summary>The normal points out of the other collider along the axis of least overlap.</summary>
        static Vector3 Normal(Collider in_self, Collider in_other)
        {
            in_self.Bounds(out var amin, out var amax);
            in_other.Bounds(out var bmin, out var bmax);
            float[] over = { Math.Min(amax.x, bmax.x) - Math.Max(amin.x, bmin.x), Math.Min(amax.y, bmax.y) - Math.Max(amin.y, bmin.y), Math.Min(amax.z, bmax.z) - Math.Max(amin.z, bmin.z) };
            int axis = over[0] <= over[1] && over[0] <= over[2] ? 0 : (over[1] <= over[2] ? 1 : 2);
            float selfCenter = axis == 0 ? amin.x + amax.x : (axis == 1 ? amin.y + amax.y : amin.z + amax.z);
            float otherCenter = axis == 0 ? bmin.x + bmax.x : (axis == 1 ? bmin.y + bmax.y : bmin.z + bmax.z);
            float sign = selfCenter >= otherCenter ? 1f : -1f;
            return new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
        }

        static void Send(Collider in_a, Collider in_b, string in_phase)
        {
            bool trigger = in_a.isTrigger || in_b.isTrigger;
            Deliver(in_a, in_b, in_phase, trigger);
            Deliver(in_b, in_a, in_phase, trigger);
        }

        static void Deliver(Collider in_self, Collider in_other, string in_phase, bool in_trigger)
        {
            object arg = in_trigger ? (object)in_other : new Collision { contacts = new[] { new ContactPoint { normal = Normal(in_self, in_other) } } };
            string message = (in_trigger ? "OnTrigger" : "OnCollision") + in_phase;
            // Messages reach only behaviours on the collider's own GameObject, while Unity also
            // sends them to a parent GameObject that holds the attached Rigidbody.
            foreach (var c in in_self.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.live && !mb.destroyed) { Engine.Send(mb, message, arg); }
            }
        }
    }
}
