// Stand-in for Unity's UnityEngine.Profiling.Profiler (engine not available here; the game only names its namespace).
namespace UnityEngine.Profiling;

public static class Profiler { }
