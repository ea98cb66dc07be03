// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, WaitUntil, WaitWhile, AsyncOperation (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class YieldInstruction { }

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour m_Owner;
    internal readonly Stack<IEnumerator> m_Stack = new();   // nested IEnumerators run inside
    internal object m_Wait;          // what it waits for (null: the next frame)
    internal double m_WaitUntil;     // WaitForSeconds: game time to resume at
    internal int m_ReadyFrame;       // earliest frame to resume in
    internal bool m_Done;
    internal List<Coroutine> m_Waiters;
    internal Coroutine() { }
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float m_Seconds;
    public WaitForSeconds(float seconds) { m_Seconds = seconds; }
}
public sealed class WaitForEndOfFrame : YieldInstruction { }

// Unity runs these as nested enumerators: MoveNext asks keepWaiting once a frame.
public abstract class CustomYieldInstruction : IEnumerator
{
    public abstract bool keepWaiting { get; }
    public object Current => null;
    public bool MoveNext() => keepWaiting;
    public virtual void Reset() { }
}
public sealed class WaitUntil : CustomYieldInstruction
{
    readonly Func<bool> m_Predicate;
    public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
    public override bool keepWaiting => !m_Predicate();
}
public sealed class WaitWhile : CustomYieldInstruction
{
    readonly Func<bool> m_Predicate;
    public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
    public override bool keepWaiting => m_Predicate();
}

public class AsyncOperation : YieldInstruction
{
    internal bool m_IsDone;
    internal Action m_OnDone;        // work done when it completes (a scene load)

    public bool isDone => m_IsDone;
    public bool allowSceneActivation { get; set; } = true;

    internal void SetDone()
    {
        if (m_IsDone) return;
        m_OnDone?.Invoke();
        m_IsDone = true;
    }
}
