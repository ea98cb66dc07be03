// Stand-in for Unity's 3D physics: Rigidbody, Collider, BoxCollider, Collision, RaycastHit and Physics queries (engine not available here; no simulation: queries are answered from the enabled box colliders in world space).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class Rigidbody : Component { }

public class Collider : Component
{
    [SerializeField] bool m_Enabled = true;
    public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);
    public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    internal virtual bool RayHit(Ray ray, out float distance) { distance = 0; return false; }
}

public class BoxCollider : Collider
{
    [SerializeField] Vector3 m_Size = Vector3.one;
    public Vector3 size { get => m_Size; set => m_Size = value; }
    Vector3 Size { get { var s = transform.lossyScale; return new Vector3(Math.Abs(m_Size.x * s.x), Math.Abs(m_Size.y * s.y), Math.Abs(m_Size.z * s.z)); } }
    // The world box around the rotated box.
    public override Bounds bounds => Physics.Box(transform.position, Size * 0.5f, transform.rotation);
    // The ray in the box's own frame against the box there.
    internal override bool RayHit(Ray ray, out float distance)
    {
        Quaternion inv = Quaternion.Inverse(transform.rotation);
        return new Bounds(Vector3.zero, Size).IntersectRay(new Ray(inv * (ray.origin - transform.position), inv * ray.direction), out distance);
    }
}

public class Collision
{
    // Stand-in only: the host builds the collision it sends with SendMessage (collider: the other object's).
    public Collision(Collider collider) { this.collider = collider; }
    public Collider collider { get; }
    public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null;
}

public struct RaycastHit
{
    public Collider collider { get; set; }
    public float distance { get; set; }
}

public static class Physics
{
    public const int IgnoreRaycastLayer = 1 << 2, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = -1;
    static IEnumerable<Collider> Live(int layerMask) => Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
    {
        hitInfo = default;
        foreach (var c in Live(layerMask))
            if (c.RayHit(ray, out float d) && d <= maxDistance && (hitInfo.collider == null || d < hitInfo.distance))
                hitInfo = new RaycastHit { collider = c, distance = d };
        return hitInfo.collider != null;
    }
    // The query box (half extents, turned by orientation) against each collider's world box.
    public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers)
        => Live(layerMask).Where(c => Box(center, halfExtents, orientation).Intersects(c.bounds)).ToArray();
    // The axis-aligned box around a box of half size h turned by r.
    internal static Bounds Box(Vector3 c, Vector3 h, Quaternion r)
    {
        Vector3 x = r * Vector3.right, y = r * Vector3.up, z = r * Vector3.forward;
        return new Bounds(c, 2f * new Vector3(Math.Abs(x.x) * h.x + Math.Abs(y.x) * h.y + Math.Abs(z.x) * h.z,
            Math.Abs(x.y) * h.x + Math.Abs(y.y) * h.y + Math.Abs(z.y) * h.z, Math.Abs(x.z) * h.x + Math.Abs(y.z) * h.y + Math.Abs(z.z) * h.z));
    }
}
