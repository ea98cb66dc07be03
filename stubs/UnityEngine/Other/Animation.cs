// Stand-in for Unity's UnityEngine.Animation (legacy), AnimationClip, AnimationState, Animator, AnimatorStateInfo and StateMachineBehaviour (engine not available here; no curves are sampled, clip time follows Time.time).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

// A clip's length comes from its asset file (Resources/<path>.json: {"m_Length": 0.5}); a clip without a file is blank (length 0).
public sealed class AnimationClip : Object
{
    [SerializeField] float m_Length = 0f;
    [SerializeField] WrapMode m_WrapMode;
    public float length => m_Length;
    public WrapMode wrapMode { get => m_WrapMode; set => m_WrapMode = value; }
}

// One clip's playback: time runs on Time.time from Play; a Once or Default clip stops at its end (time back to 0).
public sealed class AnimationState
{
    readonly Animation m_Owner;
    bool m_Enabled;
    double m_StartTime;
    float m_TimeAtStart;

    internal AnimationState(Animation owner, AnimationClip clip, string name) { m_Owner = owner; this.clip = clip; this.name = name; }
    public AnimationClip clip { get; }
    public string name { get; set; }
    public float length => clip != null ? clip.length : 0f;
    WrapMode Mode => clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : m_Owner.wrapMode;
    float Raw => m_Enabled ? m_TimeAtStart + (float)(Time.time - m_StartTime) : m_TimeAtStart;
    void Settle() { if (m_Enabled && (Mode == WrapMode.Once || Mode == WrapMode.Default) && Raw >= length) Halt(); }

    public bool enabled
    {
        get { Settle(); return m_Enabled; }
        set { Settle(); if (m_Enabled == value) return; m_TimeAtStart = Raw; m_Enabled = value; m_StartTime = Time.time; }
    }
    internal void Start() { m_Enabled = true; m_TimeAtStart = 0f; m_StartTime = Time.time; }
    internal void Halt() { m_Enabled = false; m_TimeAtStart = 0; }
}

public sealed class Animation : Behaviour
{
    [SerializeField] AnimationClip m_Animation;
    [SerializeField] AnimationClip[] m_Animations = new AnimationClip[0];
    [SerializeField] WrapMode m_WrapMode;
    [NonSerialized] List<AnimationState> m_States;

    public AnimationClip clip { get => m_Animation; set => m_Animation = value; }
    public WrapMode wrapMode { get => m_WrapMode; set => m_WrapMode = value; }
    // One state per clip (m_Animations and the default clip), named after it.
    List<AnimationState> States => m_States ??= m_Animations.Append(m_Animation).Where(c => c != null).GroupBy(c => c.name).Select(g => new AnimationState(this, g.First(), g.Key)).ToList();
    public AnimationState this[string name] => States.FirstOrDefault(s => s.name == name);
    public AnimationClip GetClip(string name) => this[name]?.clip;
    public void AddClip(AnimationClip clip, string newName)
    {
        if (clip == null) return;
        States.RemoveAll(s => s.name == newName);
        States.Add(new AnimationState(this, clip, newName));
    }
    public bool isPlaying => States.Any(s => s.enabled);
    public bool IsPlaying(string name) => this[name]?.enabled ?? false;
    public bool Play() => m_Animation != null && Play(m_Animation.name);
    // Stops the other clips and starts this one from its start; false when there is no such clip or the object is inactive.
    public bool Play(string animation)
    {
        var state = this[animation];
        if (state == null) { Debug.LogWarning($"The AnimationClip '{animation}' used by the Animation component '{name}' could not be found."); return false; }
        if (!gameObject.activeInHierarchy) return false;
        foreach (var s in States) if (s != state) s.Halt();
        state.Start();
        return true;
    }
    public void Stop() { foreach (var s in States) s.Halt(); }
    // Applies the current pose: there are no curves to apply here.
    public void Sample() { }
}

public struct AnimatorStateInfo { }

public abstract class StateMachineBehaviour : ScriptableObject
{
    public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
}

// Parameters are kept as set (a trigger stays set: no transitions run here); no states are entered.
public class Animator : Behaviour
{
    [NonSerialized] Dictionary<string, object> m_Params;

    Dictionary<string, object> Params => m_Params ??= new Dictionary<string, object>();
    public void SetTrigger(string name) => Params[name ?? ""] = true;
    public bool GetBool(string name) => Params.TryGetValue(name ?? "", out var v) && v is bool b && b;
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => default;
}
