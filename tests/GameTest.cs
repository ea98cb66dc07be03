using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: the engine stand-in starts empty (no objects, time 0, PlayerPrefs empty).
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        EngineHost.Reset();
    }
}
