// Stands in for GameTool, the studio SDK's config store, kept in PlayerPrefs.
using UnityEngine;

/// <summary>
/// Each set saves PlayerPrefs at once; missing keys give the passed default.
/// </summary>
public static class GameTool
{
    public static int GetConfig_Int(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static string GetConfig(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetConfig(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public static void SetConfig(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}
