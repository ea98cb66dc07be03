// Stand-in for Unity's native engine core: object registry, script messages, coroutines, Invoke, Destroy and the frame (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

internal static class EngineCore
{
    internal static readonly List<Object> s_Objects = new();               // live objects
    static readonly List<MonoBehaviour> s_Behaviours = new();        // in creation order
    static readonly List<MonoBehaviour> s_StartQueue = new();
    static readonly List<Coroutine> s_Coroutines = new();
    static readonly List<(MonoBehaviour b, string name, double due, float rate)> s_Invokes = new List<(MonoBehaviour, string, double, float)>();
    static readonly List<Object> s_DestroyQueue = new();
    static readonly List<(Object obj, double due)> s_DelayedDestroys = new List<(Object, double)>();
    internal static readonly List<AsyncOperation> s_PendingSceneLoads = new();
    internal static readonly List<AsyncOperation> s_PendingOps = new();   // done when the next frame starts
    [ThreadStatic] internal static GameObject s_PendingOwner;   // the object a component is being created for
    static bool s_EndOfFrame;

    // ---------- registry ----------
    internal static void Register(Object o) => s_Objects.Add(o);
    internal static IEnumerable<GameObject> LiveGameObjects() => s_Objects.OfType<GameObject>().Where(g => !g.m_Destroyed && g.m_InScene).ToArray();
    // Objects of a type; GameObjects and components only from active objects in the scene (not prefab templates).
    internal static IEnumerable<Object> FindObjects(Type type)
    {
        foreach (var o in s_Objects.ToArray())
        {
            if (o.m_Destroyed || !type.IsInstanceOfType(o)) continue;
            GameObject go = o as GameObject ?? (o as Component)?.m_GameObject;
            if (go == null || go.IsLive) yield return o;
        }
    }
    internal static GameObject FindGameObject(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        string[] parts = name.Trim('/').Split('/');
        foreach (var g in LiveGameObjects())
        {
            if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
            var t = g.transform;
            bool ok = true;
            for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.m_Parent; ok = t != null && t.gameObject.name == parts[i]; }
            if (ok && (!name.StartsWith("/") || t.m_Parent == null)) return g;
        }
        return null;
    }

    // ---------- messages: methods by name, private or public, zero or one parameter; cached per type ----------
    static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
    internal static MethodInfo FindMethod(Type type, string name)
    {
        if (s_Methods.TryGetValue((type, name), out var m)) return m;
        for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                 .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                 .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
        return s_Methods[(type, name)] = m;
    }

    // An exception from a script reaches logMessageReceived as LogType.Exception (whatever the logger's switch), and the frame goes on.
    internal static void LogException(Exception e)
    {
        if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
        Application.RaiseLog(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception);
    }
    internal static void Guard(Action a) { try { a(); } catch (Exception e) { LogException(e); } }

    internal static object CallMethod(Object target, string name, object arg, out bool found)
    {
        var m = FindMethod(target.GetType(), name);
        found = m != null;
        if (m == null) return null;
        var ps = m.GetParameters();
        object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
        try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
        catch (Exception e) { LogException(e); return null; }
    }
    static object Message(Object target, string name) => CallMethod(target, name, null, out _);
    internal static bool SendMessageTo(MonoBehaviour b, string name, object value)
    {
        if (CallMethod(b, name, value, out bool found) is IEnumerator routine && b.m_GameObject.IsLive) StartCoroutine(b, routine);
        return found;
    }

    // ---------- lifecycle ----------
    internal static Component AddComponent(GameObject go, Type type)
    {
        if (go == null || go.m_Destroyed) return null;
        if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
        {
            Debug.LogError($"AddComponent asking for invalid type '{type?.Name}'");
            return null;
        }
        if (typeof(Transform).IsAssignableFrom(type))
        {
            if (type == typeof(RectTransform) && !(go.m_Transform is RectTransform)) ReplaceTransform(go);
            return go.m_Transform;
        }
        foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (rc.m_Type0 != null && go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
        var c = CreateComponent(go, type);
        if (c is MonoBehaviour mb && go.IsLive) Enable(mb);
        return c;
    }

    // Creates and attaches a component; no messages.
    internal static Component CreateComponent(GameObject go, Type type)
    {
        var prev = s_PendingOwner;
        s_PendingOwner = go;
        Component c;
        try { c = (Component)Activator.CreateInstance(type, true); }
        finally { s_PendingOwner = prev; }
        c.m_GameObject = go;
        go.m_Components.Add(c);
        if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
        return c;
    }

    // AddComponent<RectTransform> turns the Transform into a RectTransform, keeping its place and values.
    internal static void ReplaceTransform(GameObject go)
    {
        var old = go.m_Transform;
        var rt = new RectTransform { m_GameObject = go, m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale, m_Parent = old.m_Parent };
        if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
        foreach (var ch in old.m_Children) { ch.m_Parent = rt; rt.m_Children.Add(ch); }
        go.m_Components[go.m_Components.IndexOf(old)] = rt;
        go.m_Transform = rt;
        Forget(old);
    }

    // A script on an object that becomes live: Awake (once), then OnEnable if enabled, with Start queued for the next frame.
    static void Enable(MonoBehaviour b)
    {
        if (!b.m_Awoken) { b.m_Awoken = true; Message(b, "Awake"); }
        if (b.m_Destroyed || !b.m_Enabled || !b.m_GameObject.IsLive) return;
        Message(b, "OnEnable");
        if (!b.m_Started && !b.m_StartQueued && !b.m_Destroyed) { b.m_StartQueued = true; s_StartQueue.Add(b); }
    }
    static void Disable(MonoBehaviour b) { if (b.m_Awoken && b.m_Enabled && !b.m_Destroyed) Message(b, "OnDisable"); }

    static List<GameObject> Subtree(GameObject go, bool activeOnly)
    {
        var list = new List<GameObject>();
        void Walk(GameObject g) { if (activeOnly && (g.m_Destroyed || !g.m_ActiveSelf)) return; list.Add(g); foreach (var c in g.m_Transform.m_Children.ToArray()) Walk(c.gameObject); }
        Walk(go);
        return list;
    }
    static IEnumerable<MonoBehaviour> Scripts(IEnumerable<GameObject> gos) => gos.SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToArray();

    // Runs a change of active state (SetActive, SetParent) and sends Awake/OnEnable or OnDisable to what it turned on or off;
    // turning an object off stops its coroutines.
    internal static void ChangeActivation(GameObject go, Action change)
    {
        bool wasLive = go.IsLive;
        var before = wasLive ? Subtree(go, true) : null;
        change();
        if (!wasLive && go.IsLive) Activate(go);
        else if (wasLive && !go.IsLive)
            foreach (var b in Scripts(before)) { Disable(b); StopCoroutines(b, c => true); }
    }
    internal static void Activate(GameObject go)
    {
        foreach (var b in Scripts(Subtree(go, true))) if (!b.m_Destroyed && b.m_GameObject.IsLive) Enable(b);
    }
    internal static void SetInScene(GameObject go, bool inScene)
    {
        foreach (var g in Subtree(go, false)) g.m_InScene = inScene;
    }
    internal static void EnabledChanged(Behaviour b, bool enabled)
    {
        if (!(b is MonoBehaviour mb)) return;
        if (enabled) Enable(mb); else if (mb.m_Awoken) Message(mb, "OnDisable");
    }
    internal static void AwakeScriptable(ScriptableObject so) { Message(so, "Awake"); Message(so, "OnEnable"); }

    // ---------- destroy ----------
    internal static void ScheduleDestroy(Object obj, float t)
    {
        if (t > 0f) s_DelayedDestroys.Add((obj, Time.s_Time + t));
        else if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
    }
    internal static void DestroyNow(Object obj)
    {
        if (obj == null) return;
        switch (obj)
        {
            case GameObject go:
                var all = Subtree(go, false);
                if (go.IsLive) foreach (var b in Scripts(Subtree(go, true))) Disable(b);
                foreach (var b in Scripts(all)) if (!b.m_Destroyed && b.m_Awoken) Message(b, "OnDestroy");
                go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                foreach (var g in all) { foreach (var c in g.m_Components.ToArray()) Forget(c); Forget(g); }
                break;
            case Transform _:
                Debug.LogError("Destroying the transform component is not permitted. Instead, destroy the game object.");
                break;
            case Component c:
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_GameObject.IsLive) Disable(mb);
                    if (mb.m_Awoken) Message(mb, "OnDestroy");
                }
                c.m_GameObject?.m_Components.Remove(c);
                Forget(c);
                break;
            default:
                if (obj is ScriptableObject) { Message(obj, "OnDisable"); Message(obj, "OnDestroy"); }
                Forget(obj);
                break;
        }
    }
    static void Forget(Object o)
    {
        if (o.m_Destroyed) return;
        o.m_Destroyed = true;
        s_Objects.Remove(o);
        if (!(o is MonoBehaviour mb)) return;
        s_Behaviours.Remove(mb);
        s_StartQueue.Remove(mb);
        StopCoroutines(mb, c => true);
        CancelInvoke(mb, null);
    }

    // ---------- coroutines: run at once to the first yield, then resumed by the frame ----------
    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        // A null routine is only logged here and null is returned, while Unity's StartCoroutine
        // throws this exception to the caller.
        if (routine == null) { LogException(new NullReferenceException("routine is null")); return null; }
        if (owner.m_Destroyed || !owner.m_GameObject.IsLive)
        {
            Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
            return null;
        }
        var co = new Coroutine { m_Owner = owner };
        co.m_Stack.Push(routine);
        s_Coroutines.Add(co);
        Step(co);
        return co;
    }
    internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
    {
        foreach (var co in s_Coroutines.Where(c => ReferenceEquals(c.m_Owner, owner) && match(c)).ToArray()) { co.m_Done = true; s_Coroutines.Remove(co); }
    }
    static void Step(Coroutine co)
    {
        while (!co.m_Done)
        {
            if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.IsLive) { Finish(co); return; }
            var top = co.m_Stack.Peek();
            bool moved;
            try { moved = top.MoveNext(); }
            catch (Exception e) { LogException(e); Finish(co); return; }
            if (co.m_Done) return;
            if (!moved)
            {
                co.m_Stack.Pop();
                if (co.m_Stack.Count == 0) { Finish(co); return; }
                continue;   // the enclosing routine goes on in the same frame
            }
            object cur = top.Current;
            if (cur is IEnumerator nested) { co.m_Stack.Push(nested); continue; }   // includes WaitUntil / WaitWhile
            if (cur is Coroutine other)
            {
                if (other.m_Done) continue;
                co.m_Wait = other;
                (other.m_Waiters ??= new List<Coroutine>()).Add(co);
                return;
            }
            co.m_Wait = cur;
            co.m_ReadyFrame = Time.frameCount + (cur is WaitForEndOfFrame && !s_EndOfFrame ? 0 : 1);
            if (cur is WaitForSeconds w) co.m_WaitUntil = Time.s_Time + w.m_Seconds;
            return;
        }
    }
    // A finished coroutine resumes the ones waiting on it at once.
    static void Finish(Coroutine co)
    {
        co.m_Done = true;
        s_Coroutines.Remove(co);
        foreach (var w in co.m_Waiters?.ToArray() ?? new Coroutine[0])
            if (!w.m_Done && w.m_Wait == co) { w.m_Wait = null; Step(w); }
    }
    static void RunCoroutines(bool endOfFrame)
    {
        foreach (var co in s_Coroutines.ToArray())
        {
            if (co.m_Done || co.m_ReadyFrame > Time.frameCount || (co.m_Wait is WaitForEndOfFrame) != endOfFrame) continue;
            bool ready = co.m_Wait switch
            {
                Coroutine other => other.m_Done,
                WaitForSeconds _ => Due(co.m_WaitUntil),
                AsyncOperation op => op.isDone,
                _ => true,   // null, WaitForEndOfFrame, anything else: one frame
            };
            if (ready) { co.m_Wait = null; Step(co); }
        }
    }

    // ---------- Invoke ----------
    internal static void AddInvoke(MonoBehaviour b, string name, float time, float rate = 0f) => s_Invokes.Add((b, name, Time.s_Time + Math.Max(0f, time), rate));
    internal static void CancelInvoke(MonoBehaviour b, string name) => s_Invokes.RemoveAll(e => ReferenceEquals(e.b, b) && (name == null || e.name == name));
    static void RunInvokes()
    {
        foreach (var e in s_Invokes.ToArray())
        {
            if (!Due(e.due) || !s_Invokes.Remove(e) || e.b.m_Destroyed) continue;
            if (e.rate > 0f) s_Invokes.Add((e.b, e.name, e.due + e.rate, e.rate));   // InvokeRepeating: due again after rate
            CallMethod(e.b, e.name, null, out bool found);
            if (!found) Debug.LogError($"Trying to Invoke method: {e.b.GetType().Name}.{e.name} couldn't be called.");
        }
    }

    // ---------- the frame ----------
    static bool Due(double t) => Time.s_Time >= t - 1e-5;
    static void RunMessage(string name)
    {
        foreach (var b in s_Behaviours.ToArray())
            if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled && FindMethod(b.GetType(), name) != null) Message(b, name);
    }

    internal static void Frame(float dt)
    {
        Time.frameCount++;
        // dt is used uncapped here, whereas Unity never lets Time.deltaTime exceed
        // Time.maximumDeltaTime.
        Time.deltaTime = dt * Time.timeScale;
        Time.unscaledDeltaTime = dt;
        Time.s_Time += Time.deltaTime;
        Time.s_Realtime += dt;
        Input.NextFrame();

        foreach (var op in s_PendingSceneLoads.ToArray())
            if (op.allowSceneActivation) { s_PendingSceneLoads.Remove(op); op.SetDone(); }
        foreach (var op in s_PendingOps.ToArray()) { s_PendingOps.Remove(op); op.SetDone(); }

        while (s_StartQueue.Count > 0)   // Start of scripts that became live, before their first Update
        {
            var batch = s_StartQueue.ToArray();
            s_StartQueue.Clear();
            foreach (var b in batch)
            {
                b.m_StartQueued = false;
                if (b.m_Destroyed || b.m_Started || !b.isActiveAndEnabled) continue;
                b.m_Started = true;
                if (Message(b, "Start") is IEnumerator routine && b.m_GameObject.IsLive) StartCoroutine(b, routine);
            }
        }
        // This frame sends no FixedUpdate, unlike Unity, which calls FixedUpdate on its fixed
        // timestep.
        RunMessage("Update");
        RunInvokes();
        RunCoroutines(false);
        RunMessage("LateUpdate");
        s_EndOfFrame = true;
        try { RunCoroutines(true); } finally { s_EndOfFrame = false; }

        foreach (var d in s_DelayedDestroys.Where(d => Due(d.due)).ToArray()) { s_DelayedDestroys.Remove(d); ScheduleDestroy(d.obj, 0f); }
        while (s_DestroyQueue.Count > 0)
        {
            var batch = s_DestroyQueue.ToArray();
            s_DestroyQueue.Clear();
            foreach (var o in batch) DestroyNow(o);
        }
    }

    internal static void Reset()
    {
        foreach (var o in s_Objects) o.m_Destroyed = true;
        s_Objects.Clear(); s_Behaviours.Clear(); s_StartQueue.Clear(); s_Coroutines.Clear(); s_Invokes.Clear();
        s_DestroyQueue.Clear(); s_DelayedDestroys.Clear(); s_PendingSceneLoads.Clear(); s_PendingOps.Clear();
        s_EndOfFrame = false;
    }
}
