// Stands in for IapManager, the studio SDK's billing: unpaid unless a test sets the next result.
using System;
using System.Collections.Generic;

public static class IapManager
{
    public enum SDKType { Adjust }
    public enum IapResult { Success, IOSSandboxSuccess, RepeatedPurchase, UserCancelled, Failed }

    public class SkuInfo
    {
        public string identifier;
        public string numericPrice;
        public string currency;
    }

    public static Action<string, IapResult> purchaseFinishDelegate;
    public static Action<string, IapResult> restoreFinishDelegate;

    /// <summary>Stand-in only: the answer to the next InAppPurchase, then back to Failed.</summary>
    public static IapResult NextPurchaseResult = IapResult.Failed;
    /// <summary>Stand-in only: the SKUs that InAppRestore restores; none unless a test adds them.</summary>
    public static readonly List<string> RestorableSkus = new List<string>();
    /// <summary>Stand-in only: store prices by SKU.</summary>
    public static readonly Dictionary<string, SkuInfo> Skus = new Dictionary<string, SkuInfo>();
    /// <summary>Stand-in only: every SKU asked for, in order.</summary>
    public static readonly List<string> Purchases = new List<string>();

    /// <summary>Stand-in only, through WJUtils.Reset: nothing set, nothing asked.</summary>
    internal static void Reset()
    {
        purchaseFinishDelegate = restoreFinishDelegate = null;
        NextPurchaseResult = IapResult.Failed;
        RestorableSkus.Clear();
        Skus.Clear();
        Purchases.Clear();
    }

    public static void Init(SDKType type)
    {
    }

    public static void InAppPurchase(string sku)
    {
        Purchases.Add(sku);
        IapResult result = NextPurchaseResult;
        NextPurchaseResult = IapResult.Failed;
        purchaseFinishDelegate?.Invoke(sku, result);
    }

    public static void InAppRestore()
    {
        foreach (string sku in RestorableSkus.ToArray())
        {
            restoreFinishDelegate?.Invoke(sku, IapResult.Success);
        }
    }

    /// <summary>The price a test set for the SKU; otherwise the SKU with price "0" and no currency.</summary>
    public static SkuInfo GetSkuInfo(string sku)
    {
        SkuInfo info;
        if (sku != null && Skus.TryGetValue(sku, out info)) return info;
        return new SkuInfo { identifier = sku, numericPrice = "0", currency = "" };
    }
}
