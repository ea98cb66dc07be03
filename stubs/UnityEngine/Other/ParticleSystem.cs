// Stand-in for Unity's UnityEngine.ParticleSystem (engine not available here; no particles are simulated, play time follows Time.time).
using System;

namespace UnityEngine;

public sealed class ParticleSystem : Component
{
    [SerializeField] float m_Duration = 5f;
    [SerializeField] bool m_Looping = true;
    [NonSerialized] bool m_Playing;
    [NonSerialized] double m_StartTime;

    // Unity's module view: a struct whose setters write through to its system.
    public struct MainModule
    {
        readonly ParticleSystem m_PS;
        internal MainModule(ParticleSystem ps) { m_PS = ps; }
        public float duration { get => m_PS.m_Duration; set => m_PS.m_Duration = value; }
        public bool loop { get => m_PS.m_Looping; set => m_PS.m_Looping = value; }
    }
    public MainModule main => new MainModule(this);

    // A system that does not loop stops after its duration.
    public bool isPlaying => m_Playing && (m_Looping || Time.time - m_StartTime < m_Duration);
    public bool isStopped => !isPlaying;
    public void Play(bool withChildren = true) => Each(withChildren, ps => { if (!ps.isPlaying) { ps.m_Playing = true; ps.m_StartTime = Time.time; } });
    public void Stop(bool withChildren = true) => Each(withChildren, ps => ps.m_Playing = false);
    public void Clear(bool withChildren = true) { }
    void Each(bool withChildren, Action<ParticleSystem> a) { if (withChildren) foreach (var ps in GetComponentsInChildren<ParticleSystem>(true)) a(ps); else a(this); }
}
