// Stand-in for Unity's UnityEngine.Debug, ILogger/Logger, LogType and UnityException (engine not available here).
using System;
using System.Diagnostics;

namespace UnityEngine;

/// <summary>
/// Unity's LogType also has Assert = 1, which is missing here.
/// </summary>
public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

public class UnityException : Exception
{
    public UnityException(string message) : base(message) { }
}

public interface ILogger
{
    bool logEnabled { get; set; }
    void Log(LogType logType, object message);
    void LogFormat(LogType logType, Object context, string format, params object[] args);
    void LogException(Exception exception, Object context);
}

// While logEnabled, logs go to Application.logMessageReceived.
public class Logger : ILogger
{
    public bool logEnabled { get; set; } = true;
    public void Log(LogType logType, object message) => LogFormat(logType, null, "{0}", message is Object o && o == null ? "null" : message?.ToString() ?? "Null");
    public void LogFormat(LogType logType, Object context, string format, params object[] args)
    {
        if (!logEnabled || !Application.HasLogListeners) return;
        string text = args == null || args.Length == 0 ? format : string.Format(format, args);
        Application.RaiseLog(text, new StackTrace(3, false).ToString(), logType);
    }
    public void LogException(Exception e, Object context)
    {
        if (logEnabled) Application.RaiseLog(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception);
    }
}

public static class Debug
{
    public static ILogger unityLogger { get; } = new Logger();

    public static void Log(object message) => unityLogger.Log(LogType.Log, message);
    public static void LogFormat(string format, params object[] args) => unityLogger.LogFormat(LogType.Log, null, format, args);
    public static void LogWarning(object message) => unityLogger.Log(LogType.Warning, message);
    public static void LogError(object message) => unityLogger.Log(LogType.Error, message);
    public static void LogException(Exception exception) => unityLogger.LogException(exception, null);
}
