// Stand-in for Unity's UnityEngine.Rect, Bounds, Ray and LayerMask (engine not available here).
using System;

namespace UnityEngine;

[Serializable]
public struct Rect : IEquatable<Rect>
{
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }
    public static Rect zero => new Rect(0, 0, 0, 0);
    public Vector2 position { get => new Vector2(x, y); set { x = value.x; y = value.y; } }
    public Vector2 size { get => new Vector2(width, height); set { width = value.x; height = value.y; } }
    public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);
    public Vector2 min => new Vector2(xMin, yMin);
    public Vector2 max => new Vector2(xMax, yMax);
    public float xMin => x;
    public float yMin => y;
    public float xMax => x + width;
    public float yMax => y + height;
    public bool Contains(Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
    public bool Contains(Vector3 p) => Contains((Vector2)p);
    public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
    public static bool operator !=(Rect a, Rect b) => !(a == b);
    public bool Equals(Rect o) => this == o;
    public override bool Equals(object o) => o is Rect r && this == r;
    public override int GetHashCode() => HashCode.Combine(x, y, width, height);
    public override string ToString() => $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})";
}

[Serializable]
public struct Bounds
{
    [SerializeField] Vector3 m_Center, m_Extent;
    public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extent = size * 0.5f; }
    public Vector3 center { get => m_Center; set => m_Center = value; }
    public Vector3 size { get => m_Extent * 2f; set => m_Extent = value * 0.5f; }
    public Vector3 extents { get => m_Extent; set => m_Extent = value; }
    public Vector3 min => m_Center - m_Extent;
    public Vector3 max => m_Center + m_Extent;
    public void SetMinMax(Vector3 min, Vector3 max) { m_Extent = (max - min) * 0.5f; m_Center = min + m_Extent; }
    public void Encapsulate(Vector3 p) => SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p));
    public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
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
    public Vector3 GetPoint(float distance) => origin + m_Direction * distance;
}

[Serializable]
public struct LayerMask
{
    [SerializeField] int m_Mask;
    // Unity's built-in layers; the project's own (its TagManager) are named by the host, and stay across EngineHost.Reset.
    static readonly string[] s_Names = new string[32];
    static LayerMask() { ResetLayerNames(); }

    public int value { get => m_Mask; set => m_Mask = value; }
    public static implicit operator int(LayerMask mask) => mask.m_Mask;
    public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
    public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? s_Names[layer] ?? "" : "";
    public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(s_Names, layerName);
    public static int GetMask(params string[] layerNames)
    {
        int mask = 0;
        foreach (var n in layerNames) { int l = NameToLayer(n); if (l != -1) mask |= 1 << l; }
        return mask;
    }
    // Stand-in only: the host names a layer, as the project's TagManager would.
    public static void SetLayerName(int layer, string name) { if (layer >= 0 && layer < 32) s_Names[layer] = string.IsNullOrEmpty(name) ? null : name; }
    // Stand-in only: back to the built-in layers alone.
    public static void ResetLayerNames()
    {
        Array.Clear(s_Names, 0, 32);
        s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast"; s_Names[4] = "Water"; s_Names[5] = "UI";
    }
}
