// Stand-in for Unity's UnityEngine.Events: UnityEvent, UnityEvent<T...>, UnityAction and the persistent (prefab-bound) calls (engine not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events;

public delegate void UnityAction();
public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

/// <summary>
/// Unity also defines Object = 2, Float = 4 and String = 5; a call stored with one of those numbers
/// takes the Void arm in Invoke below and is matched only to a method with no parameters.
/// </summary>
public enum PersistentListenerMode { EventDefined = 0, Void = 1, Int = 3, Bool = 6 }

// A prefab's bound call as Unity serializes it, e.g. "m_OnClick": {"m_PersistentCalls": {"m_Calls": [{"m_Target": "path#Type",
// "m_MethodName": "ButtonEvent_Close", "m_Mode": 1, "m_Arguments": {"m_BoolArgument": true}}]}}.
#pragma warning disable CS0649 // filled from prefab JSON by the loader
[Serializable]
internal class ArgumentCache
{
    [SerializeField] internal int m_IntArgument;
    [SerializeField] internal bool m_BoolArgument;
}

[Serializable]
internal class PersistentCall
{
    [SerializeField] internal Object m_Target;
    [SerializeField] internal string m_MethodName;
    [SerializeField] internal PersistentListenerMode m_Mode = PersistentListenerMode.Void;
    [SerializeField] internal ArgumentCache m_Arguments = new ArgumentCache();
}

#pragma warning restore CS0649

[Serializable]
internal class PersistentCallGroup { [SerializeField] internal List<PersistentCall> m_Calls = new List<PersistentCall>(); }

[Serializable]
public abstract class UnityEventBase
{
    [SerializeField] internal PersistentCallGroup m_PersistentCalls = new PersistentCallGroup();
    // Listeners added at run time are not serialized, so Instantiate does not copy them (as in Unity).
    [NonSerialized] List<Action<object[]>> m_RuntimeCalls;
    List<Action<object[]>> Runtime => m_RuntimeCalls ??= new List<Action<object[]>>();
    List<PersistentCall> Calls => (m_PersistentCalls ??= new PersistentCallGroup()).m_Calls ??= new List<PersistentCall>();
    protected abstract Type[] ArgTypes { get; }

    protected void Add(Action<object[]> call) => Runtime.Add(call);

    // Unity's order: the persistent calls first, then the listeners added at run time.
    protected void InvokeAll(object[] args)
    {
        foreach (var call in Calls.ToArray()) Invoke(call, args);
        foreach (var r in Runtime.ToArray()) r(args);
    }

    void Invoke(PersistentCall call, object[] args)
    {
        if (call == null || call.m_Target == null || string.IsNullOrEmpty(call.m_MethodName)) return;
        var a = call.m_Arguments ?? new ArgumentCache();
        (Type[] types, object[] values) = call.m_Mode switch
        {
            PersistentListenerMode.EventDefined => (ArgTypes, args),
            PersistentListenerMode.Int => (new[] { typeof(int) }, new object[] { a.m_IntArgument }),
            PersistentListenerMode.Bool => (new[] { typeof(bool) }, new object[] { a.m_BoolArgument }),
            _ => (Type.EmptyTypes, new object[0]),   // Void
        };
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        MethodInfo m = null;
        for (var t = call.m_Target.GetType(); t != null && m == null; t = t.BaseType)
            m = t.GetMethods(flags).FirstOrDefault(mi => mi.Name == call.m_MethodName && mi.GetParameters().Select(p => p.ParameterType).SequenceEqual(types));
        if (m == null) { Debug.LogError($"Missing method {call.m_MethodName} on {call.m_Target.GetType().Name} for a persistent listener"); return; }
        try { m.Invoke(m.IsStatic ? null : call.m_Target, values); }
        catch (TargetInvocationException e) when (e.InnerException != null) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
    }
}

[Serializable]
public class UnityEvent : UnityEventBase
{
    protected override Type[] ArgTypes => Type.EmptyTypes;
    public void AddListener(UnityAction call) { if (call != null) Add(a => call()); }
    public void Invoke() => InvokeAll(new object[0]);
}

[Serializable]
public class UnityEvent<T0> : UnityEventBase
{
    protected override Type[] ArgTypes => new[] { typeof(T0) };
    /// <summary>
    /// Unlike Unity's UnityEvent&lt;T0&gt;, this one has no AddListener, so Invoke runs only the
    /// persistent calls that came from the prefab.
    /// </summary>
    public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 });
}
