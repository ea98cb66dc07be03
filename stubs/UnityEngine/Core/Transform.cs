// Stand-in for Unity's UnityEngine.Transform and Space (engine not available here).
using System;
using System.Collections.Generic;
using SN = System.Numerics;

namespace UnityEngine;

/// <summary>
/// Only Self is defined, with Unity's value 1; Unity's Space also has World = 0, so world-space
/// rotation cannot be asked for here.
/// </summary>
public enum Space { Self = 1 }

public class Transform : Component
{
    [SerializeField] internal Vector3 m_LocalPosition = Vector3.zero;
    [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
    [SerializeField] internal Vector3 m_LocalScale = Vector3.one;
    [NonSerialized] internal Transform m_Parent;
    [NonSerialized] internal readonly List<Transform> m_Children = new();

    protected internal Transform() { }

    public Transform parent { get => m_Parent; set => SetParent(value, true); }
    public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
    public int childCount => m_Children.Count;
    public Transform GetChild(int index) => index >= 0 && index < m_Children.Count ? m_Children[index] : throw new UnityException("Transform child out of bounds");
    public void SetParent(Transform p) => SetParent(p, true);
    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (p == m_Parent || m_Destroyed) return;
        for (var t = p; t != null; t = t.m_Parent) if (t == this) return;
        Vector3 lp = m_LocalPosition, ls = m_LocalScale; Quaternion lr = m_LocalRotation;
        if (worldPositionStays)
        {
            Vector3 s = lossyScale, ps = p == null ? Vector3.one : p.lossyScale;
            lr = p == null ? rotation : Quaternion.Inverse(p.rotation) * rotation;
            lp = p == null ? position : p.InverseTransformPoint(position);
            ls = new Vector3(ps.x == 0 ? s.x : s.x / ps.x, ps.y == 0 ? s.y : s.y / ps.y, ps.z == 0 ? s.z : s.z / ps.z);
        }
        EngineCore.ChangeActivation(gameObject, () =>
        {
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            m_LocalPosition = lp; m_LocalRotation = lr; m_LocalScale = ls;
            if (p != null && p.gameObject.m_InScene != gameObject.m_InScene) EngineCore.SetInScene(gameObject, p.gameObject.m_InScene);
        });
    }
    // A child by name or path ("a/b").
    public Transform Find(string n)
    {
        Transform t = this;
        foreach (var part in n.Split('/'))
            if (part.Length > 0 && (t = t.m_Children.Find(c => c.gameObject.name == part)) == null) return null;
        return t;
    }
    /// <summary>
    /// A root transform is left where it is, whereas Unity moves a root object to the end of its
    /// scene's list of root objects.
    /// </summary>
    public void SetAsLastSibling() { if (m_Parent != null) { m_Parent.m_Children.Remove(this); m_Parent.m_Children.Add(this); } }

    public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
    public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
    public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

    // localToWorld = T*R*S of each level, done with System.Numerics (row vectors, so the order reads S*R*T*parent).
    SN.Matrix4x4 WorldMatrix
    {
        get
        {
            var m = SN.Matrix4x4.CreateScale(m_LocalScale.x, m_LocalScale.y, m_LocalScale.z)
                  * SN.Matrix4x4.CreateFromQuaternion(new SN.Quaternion(m_LocalRotation.x, m_LocalRotation.y, m_LocalRotation.z, m_LocalRotation.w))
                  * SN.Matrix4x4.CreateTranslation(m_LocalPosition.x, m_LocalPosition.y, m_LocalPosition.z);
            return m_Parent == null ? m : m * m_Parent.WorldMatrix;
        }
    }
    static Vector3 V(SN.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    static SN.Vector3 V(Vector3 v) => new SN.Vector3(v.x, v.y, v.z);

    public Vector3 position
    {
        get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
        set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
    }
    public Quaternion rotation
    {
        get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
        set => m_LocalRotation = Quaternion.Normalize(m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value);
    }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
    public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
    public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
    public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

    public Vector3 TransformPoint(Vector3 p) => V(SN.Vector3.Transform(V(p), WorldMatrix));
    public Vector3 InverseTransformPoint(Vector3 p) => SN.Matrix4x4.Invert(WorldMatrix, out var inv) ? V(SN.Vector3.Transform(V(p), inv)) : p - position;
    public Vector3 TransformDirection(Vector3 d) => rotation * d;

    /// <summary>
    /// relativeTo is ignored and the rotation is always about the local axes, which matches Unity
    /// for Space.Self, the only value that exists here.
    /// </summary>
    public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => m_LocalRotation = Quaternion.Normalize(m_LocalRotation * Quaternion.Euler(eulers));
    public void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
        Quaternion q = Quaternion.AngleAxis(angle, axis);
        position = point + q * (position - point);
        rotation = q * rotation;
    }
}
