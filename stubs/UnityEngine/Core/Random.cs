// Stand-in for Unity's UnityEngine.Random, with a seedable generator (engine not available here).
using System;

namespace UnityEngine;

public static class Random
{
    static System.Random s_Rng = new System.Random();

    /// <summary>
    /// The same seed gives a different sequence than in Unity, because Unity's generator is not
    /// System.Random.
    /// </summary>
    public static void InitState(int seed) => s_Rng = new System.Random(seed);
    public static int Range(int minInclusive, int maxExclusive) => minInclusive >= maxExclusive ? minInclusive : s_Rng.Next(minInclusive, maxExclusive);
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)s_Rng.NextDouble() * (maxInclusive - minInclusive);
    public static Vector2 insideUnitCircle
    {
        get
        {
            double angle = s_Rng.NextDouble() * Math.PI * 2, r = Math.Sqrt(s_Rng.NextDouble());
            return new Vector2((float)(Math.Cos(angle) * r), (float)(Math.Sin(angle) * r));
        }
    }
}
