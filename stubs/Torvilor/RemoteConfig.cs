// Stands in for RemoteConfig, the studio SDK's remote configuration: values come from a test or a setting, never from a server.
using System.Collections.Generic;

public static class RemoteConfig
{
    /// <summary>Stand-in only: set when the config has arrived.</summary>
    public static bool Inited;
    /// <summary>Stand-in only: the values the config holds, by key.</summary>
    public static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

    /// <summary>Stand-in only, through WJUtils.Reset: back to no config.</summary>
    internal static void Reset()
    {
        Inited = false;
        Values.Clear();
    }

    public static bool IsInited()
    {
        return Inited;
    }

    /// <summary>0 for a missing or non-numeric value.</summary>
    public static int GetRemoteConfigIntValue(string key)
    {
        string value;
        int result;
        return key != null && Values.TryGetValue(key, out value) && int.TryParse(value, out result) ? result : 0;
    }
}
