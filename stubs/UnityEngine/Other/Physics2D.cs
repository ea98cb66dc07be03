// Stand-in for Unity's 2D physics: Rigidbody2D, Collider2D, BoxCollider2D, Collision2D, RaycastHit2D and Physics2D queries (engine not available here; no simulation: queries are answered from the enabled colliders' shapes in world space, collisions are sent by the host).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
public enum CollisionDetectionMode2D { Continuous = 1 }
public enum ForceMode2D { Force = 0 }

public sealed class Rigidbody2D : Component
{
    [SerializeField] RigidbodyType2D m_BodyType;
    [SerializeField] bool m_Simulated = true;
    [SerializeField] bool m_UseAutoMass;
    [SerializeField] float m_Mass = 1f;
    [SerializeField] CollisionDetectionMode2D m_CollisionDetection;
    // motion is not serialized, so a copy starts at rest, as in Unity
    [NonSerialized] Vector2 m_Velocity;

    public RigidbodyType2D bodyType { get => m_BodyType; set { m_BodyType = value; if (value == RigidbodyType2D.Static) m_Velocity = Vector2.zero; } }
    public bool isKinematic { get => m_BodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
    public bool simulated { get => m_Simulated; set => m_Simulated = value; }
    public bool useAutoMass { get => m_UseAutoMass; set => m_UseAutoMass = value; }
    // With useAutoMass: the area of the enabled attached colliders times their density (1), as Unity works it out.
    public float mass { get => m_UseAutoMass ? Math.Max(0.0001f, Attached().Sum(c => c.Area)) : m_Mass; set { if (!m_UseAutoMass) m_Mass = Math.Max(0.0001f, value); } }
    public CollisionDetectionMode2D collisionDetectionMode { get => m_CollisionDetection; set => m_CollisionDetection = value; }
    public Vector2 velocity { get => m_Velocity; set { if (m_BodyType != RigidbodyType2D.Static) m_Velocity = value; } }
    IEnumerable<Collider2D> Attached() => GetComponentsInChildren<Collider2D>(true).Where(c => c.enabled && c.gameObject.activeInHierarchy && c.attachedRigidbody == this);

    // No simulation runs: the spin is not kept.
    public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) { }
}

// Each shape is a box in world space: centre, axes (the object's rotation about z) and half size (scaled).
public abstract class Collider2D : Behaviour
{
    [SerializeField] bool m_IsTrigger;
    public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
    public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>(true);
    public bool OverlapPoint(Vector2 point) => isActiveAndEnabled && Distance(point) <= 0;

    internal Vector3 Center => transform.position;
    internal Vector2 Scale { get { var s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
    internal abstract (Vector2 c, Vector2 u, Vector2 v, Vector2 h) Shape { get; }
    internal abstract float Area { get; }
    Vector2 Local(Vector2 p, out Vector2 h) { var s = Shape; h = s.h; var d = p - s.c; return new Vector2(Vector2.Dot(d, s.u), Vector2.Dot(d, s.v)); }
    // How far a point lies outside the shape (0: inside).
    internal float Distance(Vector2 p)
    {
        var q = Local(p, out var h);
        return new Vector2(Math.Max(0, Math.Abs(q.x) - h.x), Math.Max(0, Math.Abs(q.y) - h.y)).magnitude;
    }
    // Separating axes of the query box and the shape.
    internal bool OverlapsBox(Vector2 center, Vector2 half, float angleDeg)
    {
        var (c, u, v, h) = Shape;
        float a = angleDeg * Mathf.Deg2Rad;
        Vector2 u2 = new Vector2((float)Math.Cos(a), (float)Math.Sin(a)), v2 = new Vector2(-u2.y, u2.x);
        var d = center - c;
        foreach (var ax in new[] { u, v, u2, v2 })
            if (Math.Abs(Vector2.Dot(d, ax)) > h.x * Math.Abs(Vector2.Dot(u, ax)) + h.y * Math.Abs(Vector2.Dot(v, ax)) + half.x * Math.Abs(Vector2.Dot(u2, ax)) + half.y * Math.Abs(Vector2.Dot(v2, ax))) return false;
        return true;
    }
    // Entry distance along a unit direction; a ray starting inside hits at 0.
    internal bool Ray(Vector2 origin, Vector2 dir, float max, out float dist)
    {
        var (c, u, v, h) = Shape;
        dist = 0;
        if (Distance(origin) <= 0) return true;
        Vector2 o = new Vector2(Vector2.Dot(origin - c, u), Vector2.Dot(origin - c, v)), dl = new Vector2(Vector2.Dot(dir, u), Vector2.Dot(dir, v)), e = h;
        float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
        for (int i = 0; i < 2; i++)
        {
            float oi = i == 0 ? o.x : o.y, di = i == 0 ? dl.x : dl.y, hi = i == 0 ? e.x : e.y;
            if (Math.Abs(di) < 1e-8f) { if (Math.Abs(oi) > hi) return false; continue; }
            float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
            tMin = Math.Max(tMin, Math.Min(t1, t2)); tMax = Math.Min(tMax, Math.Max(t1, t2));
        }
        if (tMin > tMax || tMax < 0 || tMin > max) return false;
        dist = tMin;
        return true;
    }
}

public class BoxCollider2D : Collider2D
{
    [SerializeField] Vector2 m_Size = Vector2.one;
    public Vector2 size { get => m_Size; set => m_Size = value; }
    internal override (Vector2, Vector2, Vector2, Vector2) Shape
    {
        get { Vector2 u = ((Vector2)transform.right).normalized, s = Scale; return (Center, u, new Vector2(-u.y, u.x), new Vector2(m_Size.x * s.x / 2, m_Size.y * s.y / 2)); }
    }
    internal override float Area { get { var s = Scale; return m_Size.x * s.x * m_Size.y * s.y; } }
}

public class Collision2D
{
    // Stand-in only: the host builds the collision it sends with SendMessage (collider: the other object's, otherCollider: the receiver's).
    public Collision2D(Collider2D collider, Collider2D otherCollider = null) { this.collider = collider; }
    public Collider2D collider { get; }
    public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
    public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null;
}

public struct RaycastHit2D
{
    public Collider2D collider { get; set; }
    public float distance { get; set; }
}

public static class Physics2D
{
    public const int IgnoreRaycastLayer = 1 << 2, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = -1;
    public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

    // The enabled colliders of the loaded scenes on a layer in the mask.
    static IEnumerable<Collider2D> Live(int layerMask) => Object.FindObjectsOfType<Collider2D>().Where(c => c.isActiveAndEnabled && (layerMask & (1 << c.gameObject.layer)) != 0);

    // The nearest hit; a zero direction tests the origin point alone.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
    {
        Vector2 dir = direction.normalized;
        var best = default(RaycastHit2D);
        foreach (var c in Live(layerMask))
        {
            float d = 0;
            if (dir == Vector2.zero ? c.Distance(origin) > 0 : !c.Ray(origin, dir, distance, out d)) continue;
            if (best.collider == null || d < best.distance) best = new RaycastHit2D { collider = c, distance = d };
        }
        return best;
    }
    public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) => Live(layerMask).FirstOrDefault(c => c.Distance(point) <= 0);
    // size is the box's full size, angle its rotation in degrees.
    public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) => Live(layerMask).Where(c => c.OverlapsBox(point, size / 2f, angle)).ToArray();
}
