// Stand-in for the Unity engine (UnityEngine): Vector2/3, Quaternion, Mathf, Random, Color, LayerMask,
// Ray, RaycastHit and Physics ray casts against enabled colliders' boxes.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine;

/// <summary>
/// Vector and rotation maths follow Unity's formulas and tolerances, while Physics builds its hits
/// by walking Engine.scene, and Raycast simply takes the first of RaycastAll's sorted results.
/// </summary>
public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    
    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 forward => new(0, 0, 1);
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 down => new(0, -1, 0);
    public static Vector3 right => new(1, 0, 0);

    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => (float)Math.Sqrt(sqrMagnitude);
    internal Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.99999944e-11f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override bool Equals(object o) => o is Vector3 v && x == v.x && y == v.y && z == v.z;
    public override int GetHashCode() => HashCode.Combine(x, y, z);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);

    internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    internal static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    internal static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static float Angle(Vector3 from, Vector3 to)
    {
        float den = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
        return den < 1e-15f ? 0f : (float)Math.Acos(Mathf.Clamp(Dot(from, to) / den, -1f, 1f)) * Mathf.Rad2Deg;
    }

    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0f);
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new(0, 0, 0, 1);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var u = new Vector3(q.x, q.y, q.z);
        var t = 2f * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }
    public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 0.999999f;
    public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
    public override bool Equals(object o) => o is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w;
    public override int GetHashCode() => HashCode.Combine(x, y, z, w);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);

    static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
    internal static Quaternion Inverse(Quaternion q)
    {
        float n = Dot(q, q);
        return n > 0f ? new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n) : identity;
    }
    internal static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        axis = axis.normalized;
        if (axis.sqrMagnitude == 0f) return identity;
        double h = angle * Mathf.Deg2Rad * 0.5;
        float s = (float)Math.Sin(h);
        return new(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
    }
    // Unity's order: z about forward, then x about right, then y about up.
    public static Quaternion Euler(float x, float y, float z) =>
        AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    public Vector3 eulerAngles
    {
        get
        {
            var q = Normalize(this);
            float sx = Mathf.Clamp(-2f * (q.y * q.z - q.w * q.x), -1f, 1f);
            double ex = Math.Asin(sx), ey, ez;
            if (Math.Abs(sx) < 0.99999f)
            {
                ey = Math.Atan2(2f * (q.x * q.z + q.w * q.y), 1f - 2f * (q.x * q.x + q.y * q.y));
                ez = Math.Atan2(2f * (q.x * q.y + q.w * q.z), 1f - 2f * (q.x * q.x + q.z * q.z));
            }
            else
            {
                ez = 0;
                ey = Math.Atan2(-2f * (q.x * q.z - q.w * q.y), 1f - 2f * (q.y * q.y + q.z * q.z));
            }
            return new(Deg(ex), Deg(ey), Deg(ez));
        }
        set => this = Euler(value);
    }
    static float Deg(double rad)
    {
        double d = rad * 180.0 / Math.PI % 360.0;
        if (d < 0) d += 360.0;
        return d >= 359.99999 ? 0f : (float)d;
    }
    static Quaternion Normalize(Quaternion q)
    {
        float n = (float)Math.Sqrt(Dot(q, q));
        return n > 1e-12f ? new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n) : identity;
    }

    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
    // Yaw and pitch turn forward onto the direction, then a roll about it brings up next to upwards.
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        var f = forward.normalized;
        if (f.sqrMagnitude == 0f) return identity;
        var q = Euler(-(float)Math.Asin(Mathf.Clamp(f.y, -1f, 1f)) * Mathf.Rad2Deg, (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0f);
        var r = Vector3.Cross(upwards, f);
        if (r.sqrMagnitude < 1e-10f) return q;
        Vector3 u0 = q * Vector3.up, u = Vector3.Cross(f, r.normalized);
        return AngleAxis((float)Math.Atan2(Vector3.Dot(Vector3.Cross(u0, u), f), Vector3.Dot(u0, u)) * Mathf.Rad2Deg, f) * q;
    }

    static Quaternion Lerp(Quaternion a, Quaternion b, float t)
    {
        t = Mathf.Clamp01(t);
        if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
        return Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
    }
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
        t = Mathf.Clamp01(t);
        float d = Dot(a, b);
        if (d < 0f) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
        if (d > 0.9995f) return Lerp(a, b, t);
        double th = Math.Acos(d), s = Math.Sin(th);
        float wa = (float)(Math.Sin((1 - t) * th) / s), wb = (float)(Math.Sin(t * th) / s);
        return new(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
    }
}

public static class Mathf
{
    public const float Infinity = float.PositiveInfinity;
    public const float Deg2Rad = (float)Math.PI / 180f;
    internal const float Rad2Deg = 180f / (float)Math.PI;

    public static float Sin(float f) => (float)Math.Sin(f);
    public static float Sqrt(float f) => (float)Math.Sqrt(f);
    public static float Abs(float f) => Math.Abs(f);
    public static int Abs(int v) => Math.Abs(v);
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
    internal static float Clamp01(float v) => Clamp(v, 0f, 1f);
}

public static class Random
{
    static System.Random rng = new System.Random();
    /// <summary>
    /// Seeding gives System.Random's sequence, so a seed repeats runs of this stub but not the
    /// numbers Unity produces for the same seed.
    /// </summary>
    public static void InitState(int seed) => rng = new System.Random(seed);
    public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? rng.Next(minInclusive, maxExclusive) : minInclusive;
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);
    static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public Color(float r, float g, float b) : this(r, g, b, 1f) { }
    public static Color white => new(1, 1, 1);
    public static Color red => new(1, 0, 0);
    public static Color grey => new(0.5f, 0.5f, 0.5f);
    public static Color gray => grey;
    /// <summary>
    /// Colours count as equal here when the sum of absolute channel differences is below 1e-5,
    /// whereas Unity compares them as Vector4 values with a squared-distance tolerance, so
    /// near-equal colours can compare differently.
    /// </summary>
    public static bool operator ==(Color x, Color y) => Math.Abs(x.r - y.r) + Math.Abs(x.g - y.g) + Math.Abs(x.b - y.b) + Math.Abs(x.a - y.a) < 1e-5f;
    public static bool operator !=(Color x, Color y) => !(x == y);
    public override bool Equals(object o) => o is Color c && r == c.r && g == c.g && b == c.b && a == c.a;
    public override int GetHashCode() => HashCode.Combine(r, g, b, a);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
}

public struct LayerMask
{
    int mask;
    public static implicit operator int(LayerMask m) => m.mask;
    public static implicit operator LayerMask(int v) => new LayerMask { mask = v };

    static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
    /// <summary>
    /// Only the built-in layer names are known, so any project-defined layer name gives -1 here,
    /// while Unity finds layers named in the project's tag and layer settings.
    /// </summary>
    public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
}

public struct Ray
{
    public Vector3 origin { get; set; }
    /// <summary>
    /// The constructor normalises the direction but this setter stores the value as given, unlike
    /// Unity, whose setter also normalises it.
    /// </summary>
    public Vector3 direction { get; set; }
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public struct RaycastHit
{
    public Vector3 point { get; set; }
    public float distance { get; set; }
    public Collider collider { get; set; }
    public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
}

// Ray casts test the enabled colliders of active scene objects as axis-aligned boxes centred on
// the transform's position with the size of its lossy scale (a BoxCollider's center and size scale
// that box); a ray starting inside a box does not hit it.
public static class Physics
{
    public const int DefaultRaycastLayers = ~(1 << 2);

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
        var hits = RaycastAll(origin, direction, maxDistance, layerMask);
        hitInfo = hits.Length > 0 ? hits[0] : default;
        return hits.Length > 0;
    }
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
        Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
    public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
        RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);

    public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
        var hits = new List<RaycastHit>();
        var d = direction.normalized;
        if (d.sqrMagnitude == 0f) return hits.ToArray();
        foreach (var g in Engine.scene)
        {
            if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
            foreach (var c in g.components)
            {
                if (!(c is Collider col) || !col.enabled) continue;
                var box = col as BoxCollider;
                var ctr = box != null ? g.tr.TransformPoint(box.center) : g.tr.position;
                var sc = box != null ? Vector3.Scale(g.tr.lossyScale, box.size) : g.tr.lossyScale;
                float tmin = 0f, tmax = float.PositiveInfinity; bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = C(origin, i), dir = C(d, i), half = Math.Abs(C(sc, i)) * 0.5f;
                    float lo = C(ctr, i) - half, hi = C(ctr, i) + half;
                    if (Math.Abs(dir) < 1e-12f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    tmin = Math.Max(tmin, t1);
                    tmax = Math.Min(tmax, t2);
                    miss = tmin > tmax;
                }
                if (!miss && tmin > 0f && tmin <= maxDistance) hits.Add(new RaycastHit { point = origin + d * tmin, distance = tmin, collider = col });
            }
        }
        // Unity does not guarantee any order for RaycastAll results, but this stub always returns
        // them nearest first.
        hits.Sort((a, b) => a.distance.CompareTo(b.distance));
        return hits.ToArray();
    }
    static float C(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
}
