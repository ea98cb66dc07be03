// Stand-in for Unity's UnityEngine.Animation (legacy), AnimationClip, AnimationState, Animator, AnimatorStateInfo, RuntimeAnimatorController and StateMachineBehaviour (engine not available here; no curves are sampled, clip time follows Time.time).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine;

// A clip's length comes from its asset file (Resources/<path>.json: {"m_Length": 0.5}); a clip without a file is blank (length 0).
public sealed class AnimationClip : Object
{
    [SerializeField] float m_Length = 0f;
    [SerializeField] WrapMode m_WrapMode;
    public float length => m_Length;
    public WrapMode wrapMode { get => m_WrapMode; set => m_WrapMode = value; }
    public bool isLooping => m_WrapMode == WrapMode.Loop || m_WrapMode == WrapMode.PingPong;
}

// One clip's playback: time runs on Time.time from Play, times speed; a clip that neither loops nor clamps
// stops at its end (time back to 0), ClampForever holds the last frame.
public sealed class AnimationState
{
    readonly Animation m_Owner;
    bool m_Enabled;
    double m_StartTime;
    float m_TimeAtStart, m_Speed = 1f;

    internal AnimationState(Animation owner, AnimationClip clip, string name) { m_Owner = owner; this.clip = clip; this.name = name; }
    public AnimationClip clip { get; }
    public string name { get; set; }
    public float length => clip != null ? clip.length : 0f;
    WrapMode Mode => clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : m_Owner.wrapMode;
    float Raw => m_Enabled ? m_TimeAtStart + (float)(Time.time - m_StartTime) * m_Speed : m_TimeAtStart;
    void Settle() { if (m_Enabled && (Mode == WrapMode.Once || Mode == WrapMode.Default) && (m_Speed >= 0 ? Raw >= length : Raw <= 0)) Halt(); }

    public bool enabled
    {
        get { Settle(); return m_Enabled; }
        set { Settle(); if (m_Enabled == value) return; m_TimeAtStart = Raw; m_Enabled = value; m_StartTime = Time.time; }
    }
    public float time
    {
        get { Settle(); return Mode == WrapMode.ClampForever ? Mathf.Min(Raw, length) : Raw; }
        set { m_TimeAtStart = value; m_StartTime = Time.time; }
    }
    public float normalizedTime { get => length > 0 ? time / length : 0f; set => time = value * length; }
    public float speed { get => m_Speed; set { m_TimeAtStart = Raw; m_StartTime = Time.time; m_Speed = value; } }
    internal void Start() { m_Enabled = true; m_TimeAtStart = m_Speed >= 0 ? 0f : length; m_StartTime = Time.time; }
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
    public void Stop(string name) => this[name]?.Halt();
    // Applies the current pose: there are no curves to apply here.
    public void Sample() { }
}

public class RuntimeAnimatorController : Object
{
    [SerializeField] AnimationClip[] m_AnimationClips = new AnimationClip[0];
    [SerializeField] StateMachineBehaviour[] m_Behaviours = new StateMachineBehaviour[0];
    public AnimationClip[] animationClips => (AnimationClip[])m_AnimationClips.Clone();
    internal StateMachineBehaviour[] behaviours => m_Behaviours.Where(b => b != null).ToArray();
}

public struct AnimatorStateInfo
{
    internal int m_Name, m_Path;
    internal float m_NormalizedTime, m_Length;
    internal bool m_Loop;
    public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_Name || h == m_Path; }
    public int fullPathHash => m_Path;
    public int shortNameHash => m_Name;
    public float normalizedTime => m_NormalizedTime;
    public float length => m_Length;
    public bool loop => m_Loop;
}

// Behaviours on the controller's base state machine: they hear every state the Animator enters and leaves.
public abstract class StateMachineBehaviour : ScriptableObject
{
    public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
}

// Parameters are kept as set (a trigger stays set until ResetTrigger: no transitions run here); Play enters a state,
// whose length is that of the controller's clip of the same name.
public class Animator : Behaviour
{
    [SerializeField] RuntimeAnimatorController m_Controller;
    [SerializeField] float m_Speed = 1f;
    [NonSerialized] Dictionary<int, object> m_Params;
    [NonSerialized] string m_State;
    [NonSerialized] double m_StateStart;
    [NonSerialized] float m_StateOffset;

    public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }
    public float speed { get => m_Speed; set => m_Speed = value; }
    Dictionary<int, object> Params => m_Params ??= new Dictionary<int, object>();
    T Get<T>(string name) => Params.TryGetValue(StringToHash(name), out var v) && v is T t ? t : default;

    // CRC-32 of the name's UTF-8 bytes.
    public static int StringToHash(string name)
    {
        uint crc = 0xFFFFFFFF;
        foreach (byte b in Encoding.UTF8.GetBytes(name ?? "")) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
        return (int)~crc;
    }
    public void SetTrigger(string name) => Params[StringToHash(name)] = true;
    public void ResetTrigger(string name) => Params[StringToHash(name)] = false;
    public void SetBool(string name, bool value) => Params[StringToHash(name)] = value;
    public bool GetBool(string name) => Get<bool>(name);
    public void SetInteger(string name, int value) => Params[StringToHash(name)] = value;
    public int GetInteger(string name) => Get<int>(name);
    public void SetFloat(string name, float value) => Params[StringToHash(name)] = value;
    public float GetFloat(string name) => Get<float>(name);

    AnimationClip StateClip => m_Controller?.animationClips.FirstOrDefault(c => c != null && c.name == m_State);
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
    {
        var clip = StateClip;
        float len = clip != null ? clip.length : 0f, t = m_StateOffset + (float)(Time.time - m_StateStart) * m_Speed;
        return new AnimatorStateInfo { m_Name = StringToHash(m_State ?? ""), m_Path = StringToHash("Base Layer." + m_State), m_Length = len, m_Loop = clip != null && clip.isLooping, m_NormalizedTime = len > 0 ? t / len : 0f };
    }
    public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
    {
        var behaviours = m_Controller != null ? m_Controller.behaviours : new StateMachineBehaviour[0];
        if (m_State != null) foreach (var b in behaviours) b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
        m_State = stateName;
        m_StateStart = Time.time;
        m_StateOffset = !float.IsNegativeInfinity(normalizedTime) && StateClip != null ? normalizedTime * StateClip.length : 0f;
        foreach (var b in behaviours) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
    }
}
