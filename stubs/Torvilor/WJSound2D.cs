// Stands in for WJSound2D, the studio SDK's 2D sound player: AudioSources on a hidden object, mute flags in PlayerPrefs.
using System.Collections.Generic;
using UnityEngine;

public static class WJSound2D
{
    /// <summary>Stand-in only: one sound started, as it was asked for.</summary>
    public class Sound
    {
        public string Name;
        public bool Loop;
        public float Volume;
        public float Delay;
        public string MutexId;
        public bool IsBackground;
        public AudioSource Source;
        internal float StartAt;
        internal bool Stopped;
        /// <summary>Playing, or waiting out its delay, and not stopped.</summary>
        public bool IsPlaying { get { return !Stopped && Source != null && (Source.isPlaying || Time.realtimeSinceStartup < StartAt); } }
        internal void Stop() { if (IsPlaying) Source.Stop(); Stopped = true; }
        public override string ToString() { return (IsBackground ? "bg:" : "") + Name; }
    }

    const string KEY_MUTE_EFFECT = "isSound2DMuteSoundEffect";
    const string KEY_MUTE_BACKGROUND = "isSound2DMuteBackground";
    const string CLIP_PATH = "Sound/";

    static GameObject s_Root;
    static AudioSource s_Bg;
    static Sound s_BgSound;
    static readonly List<Sound> s_Effects = new List<Sound>();

    /// <summary>Stand-in only: every sound started, in order.</summary>
    public static readonly List<Sound> Played = new List<Sound>();

    /// <summary>Stand-in only: the sounds playing now, background first.</summary>
    public static List<Sound> Playing
    {
        get
        {
            List<Sound> list = new List<Sound>();
            if (s_BgSound != null && s_BgSound.IsPlaying) list.Add(s_BgSound);
            foreach (Sound s in s_Effects) if (s.IsPlaying) list.Add(s);
            return list;
        }
    }

    /// <summary>Stand-in only, through WJUtils.Reset: nothing playing or played.</summary>
    internal static void Reset()
    {
        s_Root = null;
        s_Bg = null;
        s_BgSound = null;
        s_Effects.Clear();
        Played.Clear();
    }

    public static bool MuteSoundEffect
    {
        get { return PlayerPrefs.GetInt(KEY_MUTE_EFFECT, 0) == 1; }
        set
        {
            PlayerPrefs.SetInt(KEY_MUTE_EFFECT, value ? 1 : 0);
            PlayerPrefs.Save();
            if (value) StopAllEffect();
        }
    }

    /// <summary>Muting stops the music; unmuting starts again the music last asked for.</summary>
    public static bool MuteBackground
    {
        get { return PlayerPrefs.GetInt(KEY_MUTE_BACKGROUND, 0) == 1; }
        set
        {
            PlayerPrefs.SetInt(KEY_MUTE_BACKGROUND, value ? 1 : 0);
            PlayerPrefs.Save();
            if (value)
            {
                if (s_BgSound != null) s_BgSound.Stop();
            }
            else if (s_BgSound != null && !s_BgSound.IsPlaying)
            {
                PlayBackground(s_BgSound.Name, s_BgSound.Loop, s_BgSound.Volume);
            }
        }
    }

    public static bool Mute
    {
        get { return MuteSoundEffect && MuteBackground; }
        set { MuteSoundEffect = value; MuteBackground = value; }
    }

    public static AudioSource BgAudioSource
    {
        get
        {
            if (s_Bg == null) s_Bg = Root.AddComponent<AudioSource>();
            return s_Bg;
        }
    }

    static GameObject Root
    {
        get
        {
            if (s_Root == null)
            {
                s_Root = new GameObject("WJSound2D");
                Object.DontDestroyOnLoad(s_Root);
                s_Bg = null;
                s_Effects.Clear();
            }
            return s_Root;
        }
    }

    /// <summary>
    /// Plays nothing while effects are muted. A mutex id is not started again while a sound with
    /// that id plays; a mutex-and-stop id stops the sounds with that id first.
    /// </summary>
    public static AudioSource PlayEffect(string name, bool loop, float volume, float delay, string mutexId, string mutexAndStopId)
    {
        if (MuteSoundEffect || string.IsNullOrEmpty(name)) return null;
        if (!string.IsNullOrEmpty(mutexAndStopId))
        {
            foreach (Sound s in s_Effects) if (s.MutexId == mutexAndStopId) s.Stop();
        }
        if (!string.IsNullOrEmpty(mutexId))
        {
            foreach (Sound s in s_Effects) if (s.MutexId == mutexId && s.IsPlaying) return s.Source;
        }

        GameObject root = Root;
        AudioSource source = null;
        foreach (Sound s in s_Effects)
        {
            if (s.Source != null && !s.IsPlaying) { source = s.Source; s.Source = null; break; }
        }
        s_Effects.RemoveAll(s => s.Source == null);
        if (source == null) source = root.AddComponent<AudioSource>();

        Sound sound = new Sound { Name = name, Loop = loop, Volume = volume, Delay = delay, MutexId = mutexId, Source = source };
        Start(source, sound);
        s_Effects.Add(sound);
        return source;
    }

    public static void StopEffect(string name)
    {
        foreach (Sound s in s_Effects) if (s.Name == name) s.Stop();
    }

    public static void StopAllEffect()
    {
        foreach (Sound s in s_Effects) s.Stop();
    }

    /// <summary>The music already playing goes on; while muted it is only remembered.</summary>
    public static void PlayBackground(string name, bool loop, float volume)
    {
        if (string.IsNullOrEmpty(name)) return;
        if (s_BgSound != null && s_BgSound.Name == name && s_BgSound.IsPlaying) return;
        s_BgSound = new Sound { Name = name, Loop = loop, Volume = volume, IsBackground = true };
        if (MuteBackground) return;
        s_BgSound.Source = BgAudioSource;
        Start(s_BgSound.Source, s_BgSound);
    }

    static void Start(AudioSource source, Sound sound)
    {
        source.clip = Resources.Load<AudioClip>(CLIP_PATH + sound.Name);
        source.loop = sound.Loop;
        source.volume = sound.Volume;
        sound.StartAt = Time.realtimeSinceStartup + sound.Delay;
        if (sound.Delay > 0) source.PlayDelayed(sound.Delay);
        else source.Play();
        Played.Add(sound);
    }
}
