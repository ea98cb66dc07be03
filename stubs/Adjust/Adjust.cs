// Stands in for the Adjust SDK for Unity (com.adjust.sdk): tracked events are kept instead of sent.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment { Production }
    public enum AdjustLogLevel { Suppress }

    public class AdjustConfig
    {
        public AdjustConfig(string appToken, AdjustEnvironment environment, bool allowSuppressLogLevel) { }

        public void setLogLevel(AdjustLogLevel logLevel) { }
        public void setSendInBackground(bool sendInBackground) { }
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
        /// <summary>Stand-in only: every tracked event, in order.</summary>
        public static readonly List<AdjustEvent> TrackedEvents = new List<AdjustEvent>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void HookReset() { EngineHost.OnReset += TrackedEvents.Clear; }

        /// <summary>
        /// Ignores its config here; the real Adjust SDK starts tracking with the app token and
        /// settings it is given.
        /// </summary>
        public static void start(AdjustConfig adjustConfig) { }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            if (adjustEvent != null) TrackedEvents.Add(adjustEvent);
        }

        /// <summary>
        /// Parameters are dropped here; the real SDK attaches them to later sessions and events.
        /// </summary>
        public static void addSessionCallbackParameter(string key, string value) { }
    }
}
