// Stand-in for Unity's UnityEngine.GameObject (engine not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class GameObject : Object
{
    [NonSerialized] internal readonly List<Component> m_Components = new();
    [NonSerialized] internal Transform m_Transform;
    [NonSerialized] internal bool m_ActiveSelf = true;
    [NonSerialized] internal bool m_InScene = true;      // false for prefab templates held by Resources
    [NonSerialized] internal bool m_DontDestroyOnLoad;
    [NonSerialized] string m_Tag = "Untagged";

    public GameObject(string name) : this(name, true) { }
    internal GameObject(string name, bool inScene)
    {
        this.name = name;
        m_InScene = inScene;
        m_Transform = new Transform { m_GameObject = this };
        m_Components.Add(m_Transform);
    }

    public GameObject gameObject => this;
    public Transform transform => m_Transform;
    /// <summary>
    /// This stub keeps any int as the layer, unlike Unity, which accepts only 0 to 31.
    /// </summary>
    public int layer { get; set; }
    public string tag { get => m_Tag; set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
    public bool CompareTag(string tag) => m_Tag == tag;
    public bool activeSelf => m_ActiveSelf;
    public bool activeInHierarchy => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);
    internal bool IsLive => m_InScene && !m_Destroyed && activeInHierarchy;   // scripts get messages

    public void SetActive(bool value)
    {
        if (m_ActiveSelf != value && !m_Destroyed) EngineCore.ChangeActivation(this, () => m_ActiveSelf = value);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type componentType) => EngineCore.AddComponent(this, componentType);

    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public Component GetComponent(Type type) => m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c));
    public Component GetComponent(string type) => m_Components.FirstOrDefault(c => !c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type));
    public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
    public Component[] GetComponents(Type type) => m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();
    public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
    public Component GetComponentInChildren(Type type, bool includeInactive = false) => Walk(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
    public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Walk(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
    public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
    public Component GetComponentInParent(Type type, bool includeInactive = false)
    {
        for (var t = m_Transform; t != null; t = t.m_Parent)
            if (includeInactive || t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent(type); if (c != null) return c; }
        return null;
    }

    // This object, then its children depth first (only active ones unless includeInactive).
    internal IEnumerable<GameObject> Walk(bool includeInactive)
    {
        if (m_Destroyed || (!includeInactive && !activeInHierarchy)) yield break;
        yield return this;
        foreach (var child in m_Transform.m_Children.ToArray())
            foreach (var g in child.gameObject.Walk(includeInactive)) yield return g;
    }

    // Calls the method on every script of this object; as in Unity, inactive objects get no messages.
    public void SendMessage(string methodName) => SendMessage(methodName, null);
    public void SendMessage(string methodName, object value)
    {
        bool received = false;
        if (IsLive)
            foreach (var b in m_Components.OfType<MonoBehaviour>().ToArray())
                if (!b.m_Destroyed) received |= EngineCore.SendMessageTo(b, methodName, value);
        if (!received) Debug.LogError($"SendMessage {methodName} has no receiver!");
    }

    // An active object by name, or by path ("a/b", "/root/child").
    public static GameObject Find(string name) => EngineCore.FindGameObject(name);
}
