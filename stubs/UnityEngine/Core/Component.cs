// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (engine not available here).
using System;
using System.Collections;

namespace UnityEngine;

public class Component : Object
{
    [NonSerialized] internal GameObject m_GameObject = EngineCore.s_PendingOwner;

    public GameObject gameObject => m_GameObject;
    public Transform transform => m_GameObject?.m_Transform;
    public override string name { get => m_GameObject != null ? m_GameObject.name : base.name; set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
    public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
    public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

    public T GetComponent<T>() => m_GameObject.GetComponent<T>();
    public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
    public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentInParent<T>(includeInactive);

    public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
    public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
}

public class Behaviour : Component
{
    [SerializeField] internal bool m_Enabled = true;

    // Turning a script on or off on a live object sends OnEnable / OnDisable.
    public bool enabled
    {
        get => m_Enabled;
        set
        {
            if (m_Enabled == value || m_Destroyed) return;
            m_Enabled = value;
            if (m_GameObject != null && m_GameObject.IsLive) EngineCore.EnabledChanged(this, value);
        }
    }
    public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.IsLive;
}

// Messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy...) are found by name, as Unity does.
public class MonoBehaviour : Behaviour
{
    [NonSerialized] internal bool m_Awoken, m_Started, m_StartQueued;

    public Coroutine StartCoroutine(IEnumerator routine) => EngineCore.StartCoroutine(this, routine);
    public void StopCoroutine(Coroutine routine) => EngineCore.StopCoroutines(this, c => c == routine);
    public void StopAllCoroutines() => EngineCore.StopCoroutines(this, c => true);

    // Invoke runs on game time (paused by timeScale 0) even while the script is disabled.
    public void Invoke(string methodName, float time) => EngineCore.AddInvoke(this, methodName, time);
    /// <summary>
    /// A negative repeatRate gives a single call here, while Unity throws a UnityException for a
    /// nonzero rate of 0.00001 or less.
    /// </summary>
    public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineCore.AddInvoke(this, methodName, time, repeatRate);
    public void CancelInvoke(string methodName) => EngineCore.CancelInvoke(this, methodName);
}
