// Stand-in for Unity's UnityEngine.Application, NetworkReachability and SystemLanguage (engine not available here).
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine;

public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41 }

public static class Application
{
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
    public static event LogCallback logMessageReceived;

    // Values the host sets through EngineHost.
    internal static NetworkReachability s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    internal static string s_PersistentDataPath, s_LastOpenedURL;

    public static NetworkReachability internetReachability => s_Reachability;
    /// <summary>
    /// Always "1.0.0" here; Unity returns the version set in the Player Settings.
    /// </summary>
    public static string version => "1.0.0";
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

    /// <summary>
    /// Only records the URL; Unity asks the system to open it.
    /// </summary>
    public static void OpenURL(string url) => s_LastOpenedURL = url;
    /// <summary>
    /// Does nothing here; Unity closes the running player.
    /// </summary>
    public static void Quit() { }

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
        s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork; s_LastOpenedURL = null;
    }
}
