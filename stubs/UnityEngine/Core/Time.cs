// Stand-in for Unity's UnityEngine.Time; the clock advances only when the host runs frames (engine not available here).
namespace UnityEngine;

public static class Time
{
    static float s_TimeScale = 1f;
    internal static double s_Time, s_Realtime, s_LevelLoadTime;
    public static float deltaTime { get; internal set; }
    public static float time => (float)s_Time;
    public static float realtimeSinceStartup => (float)s_Realtime;
    public static float timeSinceLevelLoad => (float)(s_Time - s_LevelLoadTime);
    public static int frameCount { get; internal set; }
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static float unscaledDeltaTime { get; internal set; }
    /// <summary>
    /// A negative value becomes 0 here with no error and there is no upper limit, while Unity logs
    /// an error for a value outside its range and keeps the old scale.
    /// </summary>
    public static float timeScale { get => s_TimeScale; set => s_TimeScale = value < 0 ? 0 : value; }

    internal static void Reset()
    {
        s_TimeScale = 1f; deltaTime = unscaledDeltaTime = 0; s_Time = s_Realtime = s_LevelLoadTime = 0;
        frameCount = 0; fixedDeltaTime = 0.02f;
    }
}
