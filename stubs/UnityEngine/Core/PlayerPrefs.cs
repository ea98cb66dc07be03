// Stand-in for Unity's UnityEngine.PlayerPrefs: kept in PlayerPrefs.json under Application.persistentDataPath (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    sealed class Store
    {
        public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
        public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        internal void Remove(string key) { ints.Remove(key); strings.Remove(key); }
    }
    static Store s_Store;   // read from the file on first use
    static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
    static Store Values
    {
        get
        {
            if (s_Store != null) return s_Store;
            try { s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : null; }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message); }
            return s_Store ??= new Store();
        }
    }

    /// <summary>
    /// Values reach the file only when Save is called. Unity also writes them when the application
    /// quits.
    /// </summary>
    public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
    public static void SetInt(string key, int value) { Values.Remove(key); Values.ints[key] = value; }
    public static void SetString(string key, string value) { Values.Remove(key); Values.strings[key] = value ?? ""; }
    public static int GetInt(string key, int defaultValue = 0) => Values.ints.TryGetValue(key, out var v) ? v : defaultValue;
    public static string GetString(string key, string defaultValue = "") => Values.strings.TryGetValue(key, out var v) ? v : defaultValue;
    public static bool HasKey(string key) => Values.ints.ContainsKey(key) || Values.strings.ContainsKey(key);
    public static void DeleteAll() => s_Store = new Store();

    // Drops the values in memory: reload reads the file again on next use, otherwise it starts empty.
    internal static void Reset(bool reload) => s_Store = reload ? null : new Store();
}
