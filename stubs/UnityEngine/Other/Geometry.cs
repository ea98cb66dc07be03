// Stand-in for Unity's UnityEngine.Rect, Bounds, Ray and LayerMask (engine not available here).
using System;

namespace UnityEngine;

[Serializable]
public struct Rect : IEquatable<Rect>
{
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public Vector2 position { get => new Vector2(x, y); set { x = value.x; y = value.y; } }
    public Vector2 size { get => new Vector2(width, height); set { width = value.x; height = value.y; } }
    public float xMax => x + width;
    public float yMax => y + height;
    public bool Equals(Rect o) => x == o.x && y == o.y && width == o.width && height == o.height;
    public override bool Equals(object o) => o is Rect r && Equals(r);
    public override int GetHashCode() => HashCode.Combine(x, y, width, height);
    /// <summary>
    /// Unlike Vector2 and Vector3 here, this formats with the current culture, so under a culture
    /// with a decimal comma 1.5 prints as 1,50, where Unity's Rect prints 1.50.
    /// </summary>
    public override string ToString() => $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})";
}

[Serializable]
public struct Bounds
{
    [SerializeField] Vector3 m_Center, m_Extent;
    public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extent = size * 0.5f; }
    public Vector3 size { get => m_Extent * 2f; set => m_Extent = value * 0.5f; }
    public Vector3 min => m_Center - m_Extent;
    public Vector3 max => m_Center + m_Extent;
    public bool Intersects(Bounds o) { Vector3 a = min, b = max, c = o.min, d = o.max; return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z; }
    // Slab test; the distance is 0 when the ray starts inside.
    public bool IntersectRay(Ray ray, out float distance)
    {
        distance = 0;
        float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
        for (int i = 0; i < 3; i++)
        {
            float o = C(ray.origin, i), d = C(ray.direction, i), lo = C(min, i), hi = C(max, i);
            if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            tMin = Math.Max(tMin, Math.Min(t1, t2)); tMax = Math.Min(tMax, Math.Max(t1, t2));
        }
        if (tMax < 0 || tMin > tMax) return false;
        distance = Math.Max(0, tMin);
        return true;
    }
    static float C(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
}

public struct Ray
{
    Vector3 m_Direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }
    public Vector3 origin { get; set; }
    public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
}

[Serializable]
public struct LayerMask
{
    [SerializeField] int m_Mask;
    // Unity's built-in layers (the project names none of its own).
    static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

    public static implicit operator int(LayerMask mask) => mask.m_Mask;
    public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
    public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(s_Names, layerName);
}
