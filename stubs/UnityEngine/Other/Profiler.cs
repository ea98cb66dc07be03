// Stand-in for Unity's UnityEngine.Profiling.Profiler (engine not available here; samples are not recorded, memory comes from the .NET runtime).
namespace UnityEngine.Profiling;

public static class Profiler
{
    public static void BeginSample(string name) { }
    public static void EndSample() { }
    public static long GetTotalAllocatedMemoryLong() => System.GC.GetTotalMemory(false);
}
