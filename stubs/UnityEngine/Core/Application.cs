// Stand-in for Unity's UnityEngine.Application, RuntimePlatform, NetworkReachability and SystemLanguage (engine not available here).
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine;

public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
public enum SystemLanguage
{
    Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
    Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
    Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25,
    Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33,
    Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40,
    ChineseTraditional = 41, Unknown = 42,
}

public static class Application
{
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
    public static event LogCallback logMessageReceived;

    // Values the host sets through EngineHost.
    internal static NetworkReachability s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    internal static RuntimePlatform s_Platform = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
    internal static SystemLanguage s_Language = SystemLanguage.English;
    internal static string s_Version = "1.0.0", s_PersistentDataPath, s_LastOpenedURL;
    internal static bool s_QuitRequested;

    public static NetworkReachability internetReachability => s_Reachability;
    public static RuntimePlatform platform => s_Platform;
    public static SystemLanguage systemLanguage => s_Language;
    public static string version => s_Version;
    public static bool isPlaying => true;
    // $UNITY_PERSISTENT_DATA_PATH, else <temp>/unity-standin/<program name>; created on use.
    public static string persistentDataPath
    {
        get
        {
            if (s_PersistentDataPath == null)
            {
                string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                s_PersistentDataPath = !string.IsNullOrEmpty(env) ? env
                    : Path.Combine(Path.GetTempPath(), "unity-standin", Assembly.GetEntryAssembly()?.GetName().Name ?? "Game");
            }
            Directory.CreateDirectory(s_PersistentDataPath);
            return s_PersistentDataPath;
        }
    }

    public static void OpenURL(string url) => s_LastOpenedURL = url;
    public static void Quit() => s_QuitRequested = true;

    // Logs go to logMessageReceived only; $UNITY_LOG_CONSOLE set also prints them to stderr.
    static readonly bool s_Echo = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_LOG_CONSOLE"));
    internal static bool HasLogListeners => s_Echo || logMessageReceived != null;
    internal static void RaiseLog(string condition, string stackTrace, LogType type)
    {
        if (s_Echo) Console.Error.WriteLine($"[{type}] {condition}");
        try { logMessageReceived?.Invoke(condition, stackTrace, type); }
        catch (Exception e) { if (s_Echo) Console.Error.WriteLine("[log handler failed] " + e); }
    }
    internal static void Reset()
    {
        logMessageReceived = null;
        s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork; s_LastOpenedURL = null; s_QuitRequested = false;
    }
}
