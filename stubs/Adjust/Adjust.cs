// Stands in for the Adjust SDK for Unity (com.adjust.sdk): start, session parameters and events, kept instead of sent.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment { Sandbox, Production }
    public enum AdjustLogLevel { Verbose = 1, Debug, Info, Warn, Error, Assert, Suppress }

    public class AdjustConfig
    {
        public readonly string appToken;
        public readonly AdjustEnvironment environment;
        public readonly bool allowSuppressLogLevel;
        public AdjustLogLevel? logLevel;
        public bool? sendInBackground;

        public AdjustConfig(string appToken, AdjustEnvironment environment, bool allowSuppressLogLevel)
        {
            this.appToken = appToken;
            this.environment = environment;
            this.allowSuppressLogLevel = allowSuppressLogLevel;
        }

        public void setLogLevel(AdjustLogLevel logLevel) { this.logLevel = logLevel; }
        public void setSendInBackground(bool sendInBackground) { this.sendInBackground = sendInBackground; }
    }

    public class AdjustEvent
    {
        public readonly string eventToken;
        public double? revenue;
        public string currency;
        public string transactionId;

        public AdjustEvent(string eventToken) { this.eventToken = eventToken; }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }

        public void setTransactionId(string transactionId) { this.transactionId = transactionId; }
    }

    public class Adjust : MonoBehaviour
    {
        /// <summary>Stand-in only: the config the SDK was started with, or null.</summary>
        public static AdjustConfig StartedConfig { get; private set; }
        /// <summary>Stand-in only: session callback parameters added so far.</summary>
        public static readonly Dictionary<string, string> SessionCallbackParameters = new Dictionary<string, string>();
        /// <summary>Stand-in only: every tracked event, in order.</summary>
        public static readonly List<AdjustEvent> TrackedEvents = new List<AdjustEvent>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void HookReset() { EngineHost.OnReset += Reset; }

        /// <summary>Stand-in only: neither SDK started, nothing kept, with EngineHost.Reset.</summary>
        internal static void Reset()
        {
            purchase.AdjustPurchase.Reset();
            StartedConfig = null;
            SessionCallbackParameters.Clear();
            TrackedEvents.Clear();
        }

        public static void start(AdjustConfig adjustConfig) { StartedConfig = adjustConfig; }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            if (adjustEvent != null) TrackedEvents.Add(adjustEvent);
        }

        public static void addSessionCallbackParameter(string key, string value) { SessionCallbackParameters[key] = value; }
    }
}
