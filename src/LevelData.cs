/*
 * Serializable per-level counters keyed by level number, plus a flag that marks the level cleared.
 */
using UnityEngine;
using System;


[Serializable]
public class LevelData
{
    public int Key;
    public int TotalTimes;
    public int FirstClearTimes;
    public int FirstClearReviveTimes;
    public int FirstClearHintTimes;
    public bool IsClear;

    public LevelData(int key)
    {
        Key = key;
    }
}
