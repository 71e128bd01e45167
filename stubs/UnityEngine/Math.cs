// Stand-in for Unity's API: vectors, quaternions, colours, Mathf, Random and Rect, as Unity defines them.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float in_x, float in_y) { x = in_x; y = in_y; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public Vector2 normalized
        {
            get { var v = this; v.Normalize(); return v; }
        }

        public void Normalize()
        {
            float m = magnitude;
            if (m > 1e-5f) { x /= m; y /= m; } else { x = 0f; y = 0f; }
        }

        public static float Dot(Vector2 in_a, Vector2 in_b) { return in_a.x * in_b.x + in_a.y * in_b.y; }

        public static Vector2 operator +(Vector2 in_a, Vector2 in_b) { return new Vector2(in_a.x + in_b.x, in_a.y + in_b.y); }

        public static Vector2 operator -(Vector2 in_a, Vector2 in_b) { return new Vector2(in_a.x - in_b.x, in_a.y - in_b.y); }

        public static implicit operator Vector2(Vector3 in_v) { return new Vector2(in_v.x, in_v.y); }

        public static implicit operator Vector3(Vector2 in_v) { return new Vector3(in_v.x, in_v.y, 0f); }

        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ")"; }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float in_x, float in_y, float in_z) { x = in_x; y = in_y; z = in_z; }

        public Vector3(float in_x, float in_y) { x = in_x; y = in_y; z = 0f; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public Vector3 normalized
        {
            get
            {
                float m = magnitude;
                return m > 1e-5f ? this / m : zero;
            }
        }

        public static float Dot(Vector3 in_a, Vector3 in_b) { return in_a.x * in_b.x + in_a.y * in_b.y + in_a.z * in_b.z; }

        internal static Vector3 Cross(Vector3 in_a, Vector3 in_b)
        {
            return new Vector3(in_a.y * in_b.z - in_a.z * in_b.y, in_a.z * in_b.x - in_a.x * in_b.z, in_a.x * in_b.y - in_a.y * in_b.x);
        }

        /// <summary>Turns current toward target by at most maxRadiansDelta and changes its length by at most maxMagnitudeDelta.</summary>
        public static Vector3 RotateTowards(Vector3 in_current, Vector3 in_target, float in_maxRadiansDelta, float in_maxMagnitudeDelta)
        {
            float curMag = in_current.magnitude, tarMag = in_target.magnitude;
            if (curMag < 1e-6f || tarMag < 1e-6f)
            {
                Vector3 d = in_target - in_current;
                float len = d.magnitude;
                return len <= in_maxMagnitudeDelta || len == 0f ? in_target : in_current + d / len * in_maxMagnitudeDelta;
            }
            Vector3 from = in_current / curMag, to = in_target / tarMag;
            float angle = (float)Math.Acos(Mathf.Clamp(Dot(from, to), -1f, 1f));
            float mag = curMag + Mathf.Clamp(tarMag - curMag, -in_maxMagnitudeDelta, in_maxMagnitudeDelta);
            if (angle <= in_maxRadiansDelta) { return to * mag; }
            Vector3 axis = Cross(from, to);
            if (axis.magnitude < 1e-6f) { axis = Math.Abs(from.x) < 0.9f ? Cross(from, new Vector3(1f, 0f, 0f)) : Cross(from, new Vector3(0f, 1f, 0f)); }
            return Quaternion.AngleAxis(in_maxRadiansDelta * Mathf.Rad2Deg, axis) * from * mag;
        }

        public static Vector3 operator +(Vector3 in_a, Vector3 in_b) { return new Vector3(in_a.x + in_b.x, in_a.y + in_b.y, in_a.z + in_b.z); }

        public static Vector3 operator -(Vector3 in_a, Vector3 in_b) { return new Vector3(in_a.x - in_b.x, in_a.y - in_b.y, in_a.z - in_b.z); }

        public static Vector3 operator *(Vector3 in_a, float in_d) { return new Vector3(in_a.x * in_d, in_a.y * in_d, in_a.z * in_d); }

        public static Vector3 operator *(float in_d, Vector3 in_a) { return in_a * in_d; }

        public static Vector3 operator /(Vector3 in_a, float in_d) { return new Vector3(in_a.x / in_d, in_a.y / in_d, in_a.z / in_d); }

        public static bool operator ==(Vector3 in_a, Vector3 in_b) { Vector3 d = in_a - in_b; return Dot(d, d) < 9.99999944E-11f; }

        public static bool operator !=(Vector3 in_a, Vector3 in_b) { return !(in_a == in_b); }

        public override bool Equals(object in_other) { return in_other is Vector3 v && x == v.x && y == v.y && z == v.z; }

        public override int GetHashCode() { return HashCode.Combine(x, y, z); }

        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }
    }

    public struct Vector4
    {
        internal float x;
        internal float y;
        internal float z;
        internal float w;

        internal Vector4(float in_x, float in_y, float in_z, float in_w) { x = in_x; y = in_y; z = in_z; w = in_w; }

        public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }
    }

    public struct Quaternion
    {
        internal float x;
        internal float y;
        internal float z;
        internal float w;

        internal Quaternion(float in_x, float in_y, float in_z, float in_w) { x = in_x; y = in_y; z = in_z; w = in_w; }

        internal static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        /// <summary>Rotates about Z, then X, then Y (Unity's order), in degrees.</summary>
        public static Quaternion Euler(float in_x, float in_y, float in_z)
        {
            return Mul(Mul(AngleAxis(in_y, new Vector3(0f, 1f, 0f)), AngleAxis(in_x, new Vector3(1f, 0f, 0f))), AngleAxis(in_z, new Vector3(0f, 0f, 1f)));
        }

        public static Quaternion Euler(Vector3 in_euler) { return Euler(in_euler.x, in_euler.y, in_euler.z); }

        internal static Quaternion AngleAxis(float in_angle, Vector3 in_axis)
        {
            Vector3 n = in_axis.normalized;
            double half = in_angle * Mathf.Deg2Rad * 0.5;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        internal static Quaternion Inverse(Quaternion in_q) { return new Quaternion(-in_q.x, -in_q.y, -in_q.z, in_q.w); }

        /// <summary>Degrees in 0..360, read back in Unity's Z-X-Y order.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                double m12 = 2.0 * (y * z - w * x);
                double ex, ey, ez;
                if (Math.Abs(m12) < 0.999999)
                {
                    ex = Math.Asin(-m12);
                    ey = Math.Atan2(2.0 * (x * z + w * y), 1.0 - 2.0 * (x * x + y * y));
                    ez = Math.Atan2(2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z));
                }
                else
                {
                    ex = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
                    ey = Math.Atan2(-2.0 * (x * z - w * y), 1.0 - 2.0 * (y * y + z * z));
                    ez = 0.0;
                }
                return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
            }
        }

        static float Wrap(double in_radians)
        {
            double d = in_radians * 180.0 / Math.PI % 360.0;
            if (d < 0) { d += 360.0; }
            if (d >= 359.9999) { d = 0.0; }
            return (float)d;
        }

        public static Quaternion LookRotation(Vector3 in_forward)
        {
            Vector3 f = in_forward.normalized;
            // A zero forward gives identity here with nothing logged, while Unity also returns
            // identity but logs that the look rotation viewing vector is zero.
            if (f.magnitude < 1e-6f) { return identity; }
            Vector3 up = new Vector3(0f, 1f, 0f);
            Vector3 r = Vector3.Cross(up, f);
            if (r.magnitude < 1e-6f) { r = new Vector3(1f, 0f, 0f); }
            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            // columns r, u, f form the rotation matrix
            float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
            float trace = m00 + m11 + m22;
            Quaternion q;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            else if (m00 > m11 && m00 > m22)
            {
                float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            else if (m11 > m22)
            {
                float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            else
            {
                float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
                q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
            }
            return q.Normalized();
        }

        Quaternion Normalized()
        {
            float m = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
            return m < 1e-9f ? identity : new Quaternion(x / m, y / m, z / m, w / m);
        }

        static float Dot(Quaternion in_a, Quaternion in_b) { return in_a.x * in_b.x + in_a.y * in_b.y + in_a.z * in_b.z + in_a.w * in_b.w; }

        static float Angle(Quaternion in_a, Quaternion in_b)
        {
            float d = Math.Min(Math.Abs(Dot(in_a, in_b)), 1f);
            return d > 1f - 1e-6f ? 0f : (float)(Math.Acos(d) * 2.0 * 180.0 / Math.PI);
        }

        public static Quaternion Slerp(Quaternion in_a, Quaternion in_b, float in_t)
        {
            return SlerpUnclamped(in_a, in_b, Mathf.Clamp(in_t, 0f, 1f));
        }

        static Quaternion SlerpUnclamped(Quaternion in_a, Quaternion in_b, float in_t)
        {
            float d = Dot(in_a, in_b);
            if (d < 0f) { in_b = new Quaternion(-in_b.x, -in_b.y, -in_b.z, -in_b.w); d = -d; }
            float wa, wb;
            if (d > 0.9995f) { wa = 1f - in_t; wb = in_t; }
            else
            {
                double theta = Math.Acos(d), sin = Math.Sin(theta);
                wa = (float)(Math.Sin((1 - in_t) * theta) / sin);
                wb = (float)(Math.Sin(in_t * theta) / sin);
            }
            return new Quaternion(wa * in_a.x + wb * in_b.x, wa * in_a.y + wb * in_b.y, wa * in_a.z + wb * in_b.z, wa * in_a.w + wb * in_b.w).Normalized();
        }

        public static Quaternion RotateTowards(Quaternion in_from, Quaternion in_to, float in_maxDegreesDelta)
        {
            float angle = Angle(in_from, in_to);
            if (angle == 0f) { return in_to; }
            return SlerpUnclamped(in_from, in_to, Math.Min(1f, in_maxDegreesDelta / angle));
        }

        internal static Quaternion Mul(Quaternion in_a, Quaternion in_b)
        {
            return new Quaternion(
                in_a.w * in_b.x + in_a.x * in_b.w + in_a.y * in_b.z - in_a.z * in_b.y,
                in_a.w * in_b.y + in_a.y * in_b.w + in_a.z * in_b.x - in_a.x * in_b.z,
                in_a.w * in_b.z + in_a.z * in_b.w + in_a.x * in_b.y - in_a.y * in_b.x,
                in_a.w * in_b.w - in_a.x * in_b.x - in_a.y * in_b.y - in_a.z * in_b.z);
        }

        public static Vector3 operator *(Quaternion in_q, Vector3 in_v)
        {
            Vector3 u = new Vector3(in_q.x, in_q.y, in_q.z);
            Vector3 t = 2f * Vector3.Cross(u, in_v);
            return in_v + in_q.w * t + Vector3.Cross(u, t);
        }

        public static bool operator ==(Quaternion in_a, Quaternion in_b) { return Dot(in_a, in_b) > 0.999999f; }

        public static bool operator !=(Quaternion in_a, Quaternion in_b) { return !(in_a == in_b); }

        public override bool Equals(object in_other) { return in_other is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w; }

        public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float in_r, float in_g, float in_b, float in_a) { r = in_r; g = in_g; b = in_b; a = in_a; }

        public Color(float in_r, float in_g, float in_b) : this(in_r, in_g, in_b, 1f) { }

        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

        public override string ToString() { return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")"; }
    }

    public struct Rect
    {
        public Vector2 position;
        public Vector2 size;

        internal Rect(float in_x, float in_y, float in_width, float in_height)
        {
            position = new Vector2(in_x, in_y);
            size = new Vector2(in_width, in_height);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        internal const float Rad2Deg = 180f / PI;

        public static float Sin(float in_f) { return (float)Math.Sin(in_f); }

        public static float Cos(float in_f) { return (float)Math.Cos(in_f); }

        public static float Acos(float in_f) { return (float)Math.Acos(in_f); }

        public static float Atan2(float in_y, float in_x) { return (float)Math.Atan2(in_y, in_x); }

        public static float Pow(float in_f, float in_p) { return (float)Math.Pow(in_f, in_p); }

        public static int FloorToInt(float in_f) { return (int)Math.Floor(in_f); }

        public static float Clamp(float in_value, float in_min, float in_max)
        {
            return in_value < in_min ? in_min : (in_value > in_max ? in_max : in_value);
        }

        public static float Lerp(float in_a, float in_b, float in_t) { return in_a + (in_b - in_a) * Clamp(in_t, 0f, 1f); }

        static float Repeat(float in_t, float in_length) { return Clamp(in_t - (float)Math.Floor(in_t / in_length) * in_length, 0f, in_length); }

        public static float LerpAngle(float in_a, float in_b, float in_t)
        {
            float delta = Repeat(in_b - in_a, 360f);
            if (delta > 180f) { delta -= 360f; }
            return in_a + delta * Clamp(in_t, 0f, 1f);
        }

        public static float PingPong(float in_t, float in_length)
        {
            in_t = Repeat(in_t, in_length * 2f);
            return in_length - Math.Abs(in_t - in_length);
        }

        public static float SmoothStep(float in_from, float in_to, float in_t)
        {
            in_t = Clamp(in_t, 0f, 1f);
            in_t = -2f * in_t * in_t * in_t + 3f * in_t * in_t;
            return in_to * in_t + in_from * (1f - in_t);
        }
    }

    public static class Random
    {
        internal static System.Random source = new System.Random();

        /// <summary>Inclusive of both ends.</summary>
        public static float Range(float in_min, float in_max) { return in_min + (float)source.NextDouble() * (in_max - in_min); }

        /// <summary>Excludes the top.</summary>
        public static int Range(int in_min, int in_max) { return in_max <= in_min ? in_min : source.Next(in_min, in_max); }
    }
}
