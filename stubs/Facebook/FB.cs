// Stands in for the Facebook SDK for Unity (Facebook.Unity.FB): init and app events, kept in order instead of sent.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    /// <summary>Stand-in only: one logged app event or purchase as the SDK received it.</summary>
    public class LoggedAppEvent
    {
        public string Name;
        public float? ValueToSum;
        public string Currency;
        public Dictionary<string, object> Parameters;
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>Stand-in only: app events and purchases logged after Init, in order.</summary>
        public static readonly List<LoggedAppEvent> LoggedEvents = new List<LoggedAppEvent>();
        /// <summary>Stand-in only: how many times ActivateApp was logged.</summary>
        public static int ActivateAppCount { get; private set; }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void HookReset() { EngineHost.OnReset += Reset; }

        /// <summary>Stand-in only: not initialized, nothing logged, with EngineHost.Reset.</summary>
        internal static void Reset()
        {
            IsInitialized = false;
            ActivateAppCount = 0;
            LoggedEvents.Clear();
        }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            if (!CheckInit()) return;
            ActivateAppCount++;
        }

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            if (!CheckInit()) return;
            LoggedEvents.Add(new LoggedAppEvent { Name = logEvent, ValueToSum = valueToSum, Parameters = parameters });
        }

        public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
        {
            if (!CheckInit()) return;
            LoggedEvents.Add(new LoggedAppEvent { Name = "fb_mobile_purchase", ValueToSum = logPurchase, Currency = currency, Parameters = parameters });
        }

        static bool CheckInit()
        {
            if (!IsInitialized) Debug.LogWarning("FB.Init() has not been called");
            return IsInitialized;
        }
    }
}
