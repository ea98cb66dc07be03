// Stand-in for Unity's 2D physics: Rigidbody2D, Collider2D, BoxCollider2D, CircleCollider2D, Collision2D, RaycastHit2D and Physics2D queries (engine not available here; no simulation: queries are answered from the enabled colliders' shapes in world space, collisions are sent by the host).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }
public enum ForceMode2D { Force = 0, Impulse = 1 }

public sealed class Rigidbody2D : Component
{
    [SerializeField] RigidbodyType2D m_BodyType;
    [SerializeField] bool m_Simulated = true;
    [SerializeField] bool m_UseAutoMass;
    [SerializeField] float m_Mass = 1f;
    [SerializeField] float m_GravityScale = 1f;
    [SerializeField] CollisionDetectionMode2D m_CollisionDetection;
    // motion is not serialized, so a copy starts at rest, as in Unity
    [NonSerialized] Vector2 m_Velocity;
    [NonSerialized] float m_AngularVelocity;

    public RigidbodyType2D bodyType { get => m_BodyType; set { m_BodyType = value; if (value == RigidbodyType2D.Static) { m_Velocity = Vector2.zero; m_AngularVelocity = 0; } } }
    public bool isKinematic { get => m_BodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
    public bool simulated { get => m_Simulated; set => m_Simulated = value; }
    public bool useAutoMass { get => m_UseAutoMass; set => m_UseAutoMass = value; }
    // With useAutoMass: the area of the enabled attached colliders times their density (1), as Unity works it out.
    public float mass { get => m_UseAutoMass ? Math.Max(0.0001f, Attached().Sum(c => c.Area)) : m_Mass; set { if (!m_UseAutoMass) m_Mass = Math.Max(0.0001f, value); } }
    public float gravityScale { get => m_GravityScale; set => m_GravityScale = value; }
    public CollisionDetectionMode2D collisionDetectionMode { get => m_CollisionDetection; set => m_CollisionDetection = value; }
    public Vector2 velocity { get => m_Velocity; set { if (m_BodyType != RigidbodyType2D.Static) m_Velocity = value; } }
    public float angularVelocity { get => m_AngularVelocity; set { if (m_BodyType != RigidbodyType2D.Static) m_AngularVelocity = value; } }
    public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
    // About the body's position, mass spread over the attached colliders by area.
    public float inertia
    {
        get
        {
            var cs = Attached().ToList(); float area = cs.Sum(c => c.Area), m = mass;
            return area <= 0 ? 0 : cs.Sum(c => m * c.Area / area * (c.UnitInertia + ((Vector2)c.Center - position).sqrMagnitude));
        }
    }
    IEnumerable<Collider2D> Attached() => GetComponentsInChildren<Collider2D>(true).Where(c => c.enabled && c.gameObject.activeInHierarchy && c.attachedRigidbody == this);

    // No simulation runs: a move applies at once, a force changes the velocity as one physics step (fixedDeltaTime) would.
    public void MovePosition(Vector2 position) => this.position = position;
    public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
    {
        if (m_BodyType == RigidbodyType2D.Dynamic) m_Velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
    }
    public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
    {
        float i = inertia;
        if (m_BodyType == RigidbodyType2D.Dynamic && i > 0) m_AngularVelocity += torque / i * Mathf.Rad2Deg * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
    }
}

// Each shape is a rounded box in world space: centre, axes (the object's rotation about z), half size (scaled) and a
// corner radius; a box has radius 0, a circle half size 0.
public abstract class Collider2D : Behaviour
{
    [SerializeField] bool m_IsTrigger;
    [SerializeField] Vector2 m_Offset;
    public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
    public Vector2 offset { get => m_Offset; set => m_Offset = value; }
    public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>(true);
    public bool OverlapPoint(Vector2 point) => isActiveAndEnabled && Distance(point) <= 0;
    public Bounds bounds
    {
        get
        {
            var (c, u, v, h, r) = Shape;
            var e = new Vector2(Math.Abs(u.x) * h.x + Math.Abs(v.x) * h.y + r, Math.Abs(u.y) * h.x + Math.Abs(v.y) * h.y + r);
            return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(e.x * 2, e.y * 2, 0));
        }
    }

    internal Vector3 Center => transform.TransformPoint(m_Offset);
    internal Vector2 Scale { get { var s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
    internal abstract (Vector2 c, Vector2 u, Vector2 v, Vector2 h, float r) Shape { get; }
    internal abstract float Area { get; }
    internal abstract float UnitInertia { get; }
    Vector2 Local(Vector2 p, out Vector2 h, out float r) { var s = Shape; h = s.h; r = s.r; var d = p - s.c; return new Vector2(Vector2.Dot(d, s.u), Vector2.Dot(d, s.v)); }
    // How far a point lies outside the shape (0 or less: inside).
    internal float Distance(Vector2 p)
    {
        var q = Local(p, out var h, out float r);
        return new Vector2(Math.Max(0, Math.Abs(q.x) - h.x), Math.Max(0, Math.Abs(q.y) - h.y)).magnitude - r;
    }
    // Separating axes of the query box and the shape (corners rounded only for a circle).
    internal bool OverlapsBox(Vector2 center, Vector2 half, float angleDeg)
    {
        var (c, u, v, h, r) = Shape;
        float a = angleDeg * Mathf.Deg2Rad;
        Vector2 u2 = new Vector2((float)Math.Cos(a), (float)Math.Sin(a)), v2 = new Vector2(-u2.y, u2.x);
        if (h == Vector2.zero)
        {
            var d0 = c - center;
            var q = new Vector2(Math.Clamp(Vector2.Dot(d0, u2), -half.x, half.x), Math.Clamp(Vector2.Dot(d0, v2), -half.y, half.y));
            return (center + u2 * q.x + v2 * q.y - c).sqrMagnitude <= r * r;
        }
        var d = center - c;
        foreach (var ax in new[] { u, v, u2, v2 })
            if (Math.Abs(Vector2.Dot(d, ax)) > h.x * Math.Abs(Vector2.Dot(u, ax)) + h.y * Math.Abs(Vector2.Dot(v, ax)) + r + half.x * Math.Abs(Vector2.Dot(u2, ax)) + half.y * Math.Abs(Vector2.Dot(v2, ax))) return false;
        return true;
    }
    // Entry distance along a unit direction; a ray starting inside hits at 0.
    internal bool Ray(Vector2 origin, Vector2 dir, float max, out float dist)
    {
        var (c, u, v, h, r) = Shape;
        dist = 0;
        if (Distance(origin) <= 0) return true;
        if (h == Vector2.zero)
        {
            Vector2 m = origin - c; float b = Vector2.Dot(m, dir), disc = b * b - (m.sqrMagnitude - r * r);
            if (b > 0 || disc < 0) return false;
            dist = -b - (float)Math.Sqrt(disc);
            return dist <= max;
        }
        Vector2 o = new Vector2(Vector2.Dot(origin - c, u), Vector2.Dot(origin - c, v)), dl = new Vector2(Vector2.Dot(dir, u), Vector2.Dot(dir, v)), e = h + new Vector2(r, r);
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
    [SerializeField] float m_EdgeRadius;
    public Vector2 size { get => m_Size; set => m_Size = value; }
    public float edgeRadius { get => m_EdgeRadius; set => m_EdgeRadius = Math.Max(0, value); }
    internal override (Vector2, Vector2, Vector2, Vector2, float) Shape
    {
        get { Vector2 u = ((Vector2)transform.right).normalized, s = Scale; return (Center, u, new Vector2(-u.y, u.x), new Vector2(m_Size.x * s.x / 2, m_Size.y * s.y / 2), m_EdgeRadius); }
    }
    internal override float Area { get { var s = Scale; return m_Size.x * s.x * m_Size.y * s.y; } }
    internal override float UnitInertia { get { var s = Scale; float w = m_Size.x * s.x, h = m_Size.y * s.y; return (w * w + h * h) / 12f; } }
}

public class CircleCollider2D : Collider2D
{
    [SerializeField] float m_Radius = 0.5f;
    public float radius { get => m_Radius; set => m_Radius = value; }
    float R => m_Radius * Math.Max(Scale.x, Scale.y);
    internal override (Vector2, Vector2, Vector2, Vector2, float) Shape => (Center, Vector2.right, Vector2.up, Vector2.zero, R);
    internal override float Area => Mathf.PI * R * R;
    internal override float UnitInertia => R * R / 2f;
}

public class Collision2D
{
    // Stand-in only: the host builds the collision it sends with SendMessage (collider: the other object's, otherCollider: the receiver's).
    public Collision2D(Collider2D collider, Collider2D otherCollider = null, Vector2 relativeVelocity = default) { this.collider = collider; this.otherCollider = otherCollider; this.relativeVelocity = relativeVelocity; }
    public Collider2D collider { get; }
    public Collider2D otherCollider { get; }
    public Vector2 relativeVelocity { get; }
    public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
    public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null;
    public Transform transform => gameObject != null ? gameObject.transform : null;
}

public struct RaycastHit2D
{
    public Collider2D collider { get; set; }
    public Vector2 point { get; set; }
    public float distance { get; set; }
    public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
    public Transform transform => collider != null ? collider.transform : null;
    public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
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
            if (best.collider == null || d < best.distance) best = new RaycastHit2D { collider = c, point = origin + dir * d, distance = d };
        }
        return best;
    }
    public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) => Live(layerMask).FirstOrDefault(c => c.Distance(point) <= 0);
    // size is the box's full size, angle its rotation in degrees.
    public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) => Live(layerMask).Where(c => c.OverlapsBox(point, size / 2f, angle)).ToArray();
    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => Live(layerMask).Where(c => c.Distance(point) <= radius).ToArray();
}
