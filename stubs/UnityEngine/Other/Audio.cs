// Stand-in for Unity's UnityEngine.AudioClip, AudioSource and AudioListener (engine not available here; nothing is heard, playback time follows the unscaled frame clock).
namespace UnityEngine;

// A clip's length comes from its asset file (Resources/<path>.json: {"m_Length": 1.5}); a clip without a file is blank (length 0).
public sealed class AudioClip : Object
{
    [SerializeField] float m_Length = 0f;
    AudioClip() { }
    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    public float length => m_Length;
}

public sealed class AudioSource : Behaviour
{
    [SerializeField] AudioClip m_Clip;
    [SerializeField] float m_Volume = 1f;
    [SerializeField] bool m_Loop;
    [System.NonSerialized] bool m_Playing;
    [System.NonSerialized] double m_StartTime;

    public AudioClip clip { get => m_Clip; set => m_Clip = value; }
    public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
    public bool loop { get => m_Loop; set => m_Loop = value; }

    static double Now => Time.realtimeSinceStartup;
    double Elapsed => Now - m_StartTime;
    bool ClipRunning => m_Playing && m_Clip != null && Elapsed >= 0 && (m_Loop || Elapsed < m_Clip.length);
    // Playing from Play until the clip's length has passed (a looping clip until Stop).
    public bool isPlaying => ClipRunning;

    bool CanPlay()
    {
        if (isActiveAndEnabled) return true;
        Debug.LogWarning("Can not play a disabled audio source");
        return false;
    }
    public void Play() => PlayDelayed(0);
    public void PlayDelayed(float delay) { if (CanPlay()) { m_Playing = true; m_StartTime = Now + delay; } }
    public void Stop() => m_Playing = false;
}

public sealed class AudioListener : Behaviour
{
    public static float volume { get; set; } = 1f;
    public static bool pause { get; set; }
}
