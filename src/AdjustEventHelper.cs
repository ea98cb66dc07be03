using UnityEngine;
using com.adjust.sdk;
using com.adjust.sdk.purchase;
using System.Collections.Generic;

class AdjustEventHelper
{
    private static string PURCHASE_EVENT_TOKEN = "GOOGLE_PLAY_PURCHASE_TOKEN";

    /// <summary>
    /// Everything after the callback parameter runs only when appToken is non-empty; otherwise
    /// neither SDK starts.
    /// </summary>
    public static void Init(string iOSAppToken, string googlePlayAppToken)
    {
#if UNITY_IOS
        string appToken = iOSAppToken;
#else
        string appToken = googlePlayAppToken;
#endif
        // Added before start, so the device UID accompanies sessions from the first one on.
        Adjust.addSessionCallbackParameter("oasis_uid", WJUtils.GetDeviceUID());
        var environment = AdjustEnvironment.Production;
        var logLevel = AdjustLogLevel.Suppress;
        var adjustPurchaseEnvironment = ADJPEnvironment.Production;
        var adjustPurchaseLogLevel = ADJPLogLevel.Error;

        if (appToken.Length > 0)
        {
            AdjustConfig config = new AdjustConfig(appToken, environment, true);
            config.setLogLevel(logLevel);
            config.setSendInBackground(true);

            // Each SDK gets its component on its own GameObject before its start or Init call.
            new GameObject("Adjust").AddComponent<Adjust>();

            Adjust.start(config);

            var purchaseConfig = new ADJPConfig(appToken, adjustPurchaseEnvironment);
            purchaseConfig.SetLogLevel(adjustPurchaseLogLevel);

            new GameObject("AdjustPurchase").AddComponent<AdjustPurchase>();

            AdjustPurchase.Init(purchaseConfig);
        }
    }

    public static void trackPurchaseEvent(double revenue, string currencyCode, string transactionId = "")
    {
        Debug.Log("Adjust Track Purchase Event. Revenue : " + revenue + ", Currency : " + currencyCode + ", Transaction ID : " + transactionId);
        AdjustEvent adjustEvent = new AdjustEvent(PURCHASE_EVENT_TOKEN);
        adjustEvent.setRevenue(revenue, currencyCode);
        // The transaction id is set only when non-null and non-empty, letting Adjust drop a repeat
        // report of the same purchase.
        if (transactionId != null && transactionId.Length > 0)
        {
            adjustEvent.setTransactionId(transactionId);
        }
        Adjust.trackEvent(adjustEvent);
    }

    public static void sendAdjustEvent(string eventToken)
    {
    }

    public static void sendAdjustEvent(string eventToken, Dictionary<string, string> paramList)
    {
    }
}
