// Stands in for MagicTavern, the studio SDK's event tracking: events handed over are kept in order.
using System.Collections.Generic;

public static class MagicTavern
{
    public class TrackedEvent
    {
        public string Name;
        public Dictionary<string, object> Properties;
    }

    public static bool IsInited { get; private set; }
    /// <summary>Stand-in only: every event handed over, in order.</summary>
    public static readonly List<TrackedEvent> Events = new List<TrackedEvent>();

    /// <summary>Stand-in only, through WJUtils.Reset: not started, no events.</summary>
    internal static void Reset()
    {
        IsInited = false;
        Events.Clear();
    }

    public static void Init(string appId, string appKey)
    {
        IsInited = true;
    }

    public static void Track(string eventName, Dictionary<string, object> properties)
    {
        Events.Add(new TrackedEvent { Name = eventName, Properties = properties ?? new Dictionary<string, object>() });
    }
}
