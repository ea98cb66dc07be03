// Stand-in for Unity's UnityEngine.ParticleSystem (engine not available here; no particles are simulated).
namespace UnityEngine;

public sealed class ParticleSystem : Component
{
    [SerializeField] float m_Duration = 5f;
    [SerializeField] internal bool m_Looping = true;   // set by prefabs; nothing reads it here

    // Unity's module view: a struct whose setters write through to its system.
    public struct MainModule
    {
        readonly ParticleSystem m_PS;
        internal MainModule(ParticleSystem ps) { m_PS = ps; }
        public float duration { get => m_PS.m_Duration; set => m_PS.m_Duration = value; }
    }
    public MainModule main => new MainModule(this);
}
