// Stand-in for Unity's UnityEngine.Object (engine not available here).
using System;
using System.Linq;

namespace UnityEngine;

public class Object
{
    static int s_NextId;
    [NonSerialized] internal readonly int m_InstanceID = ++s_NextId;
    [NonSerialized] internal bool m_Destroyed;
    [NonSerialized] string m_Name = "";

    public Object() { EngineCore.Register(this); }

    public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
    public int GetInstanceID() => m_InstanceID;
    public override string ToString() => m_Destroyed ? "null" : $"{name} ({GetType().FullName})";
    public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;
    public override int GetHashCode() => m_InstanceID;

    // A destroyed object equals null, as in Unity.
    static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
    public static bool operator ==(Object x, Object y) => IsNull(x) || IsNull(y) ? IsNull(x) && IsNull(y) : ReferenceEquals(x, y);
    public static bool operator !=(Object x, Object y) => !(x == y);
    public static implicit operator bool(Object exists) => !IsNull(exists);

    public static Object Instantiate(Object original) => Cloner.Instantiate(original, null);
    public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent);
    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

    // Destroy takes effect at the end of the frame (or after t seconds of game time).
    public static void Destroy(Object obj) => Destroy(obj, 0f);
    public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineCore.ScheduleDestroy(obj, t); }
    public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineCore.DestroyNow(obj); }
    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject ?? (target as Component)?.gameObject;
        // For a child object, this stub marks the root of its tree. Unity accepts only root
        // objects here and logs a warning for a child.
        if (!IsNull(go)) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
    }

    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    public static Object FindObjectOfType(Type type) => EngineCore.FindObjects(type).FirstOrDefault();
    public static T[] FindObjectsOfType<T>() where T : Object => EngineCore.FindObjects(typeof(T)).Cast<T>().ToArray();
}
