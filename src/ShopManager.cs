/*
 * Starts store purchases, reports each step through MagicTavernHelper.Track, and grants what a
 * store entry gives once the purchase result comes back. RequestPurchase saves the source and
 * type, installs a result callback on IapManager, then starts the purchase. The callback tracks
 * success, repeat or failure, and on success or repeat calls OnShopPurchaseSuccess, which adds
 * coins and removes ads for ad-removing entries. OnShopPurchaseFail reuses the source and type
 * saved by the last request.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 商店管理器 - 统一管理各种商品购买和发放奖励
/// </summary>
public class ShopManager : MonoBehaviour
{
    //已恢复
    public const int RESTORE_TAG = 9001;
    //已购买
    public const int PURCHASED_TAG = 9002;
    
    /// <summary>
    /// 购买去广告
    /// </summary>
    public static void OnBuyAds()
    {
        GameData.SetNoAds(true);

        // 隐藏横幅广告
        AdsManager.HideBanner();
        
        WJUtils.RemoveAds();
        WJUtils.SetAdsRemoved(true);

        // 隐藏交叉广告视图
        if (CrossPromoView._instance != null)
        {
            CrossPromoView._instance.Hide(false);
        }
    }

    #region 购买逻辑
    /// <summary>
    /// Kept from the last RequestPurchase so OnShopPurchaseFail can report without its own
    /// arguments; -1 until a request is made.
    /// </summary>
    private static int savedIapSource = -1;
    // iapType，iOS已经统计过了，这里要统计给经理看
    private static int saveIapType = (int)IapType.Unkown;

    private enum IapType
    {
        Unkown = 0,  // 未知
        Subscript, // 一次性内购
        Consumable,    // 消耗品
    }

    /// <summary>
    /// 商品购买并且发放奖励
    /// </summary>
    public static void RequestPurchase(string configKey, int iapSource, Action onSuccess, Vector3? coinPos = null)
    {
        // 大于10000的来源取余后汇报
        if (iapSource > 10000)
        {
            // For example 10005 reports as 5 and 20000 as 0; exactly 10000 is left as is.
            iapSource %= (10000);
        }
        savedIapSource = iapSource;

        StoreTemplate config = StoreTemplate.Tem(configKey);
        int iapType = (int)IapType.Unkown;
        // Only NoAds gets a type; every other key reports as Unkown.
        switch (configKey)
        {
            case "NoAds":
                iapType = (int)IapType.Subscript;
                break;
            default:
                break;
        }
        saveIapType = iapType;
        // 1.点击购买按钮
        MagicTavernHelper.Track("iap", 1, iapSource, iapType);
        // The callback slot is a single static field, so a new request replaces the previous
        // handler; it is set before InAppPurchase so the result always finds it.
        IapManager.purchaseFinishDelegate = (sku, result) =>
        {
            if (result == IapManager.IapResult.Success
                || result == IapManager.IapResult.IOSSandboxSuccess
                || result == IapManager.IapResult.RepeatedPurchase)
            {
                // 2. 成功支付
                if (result == IapManager.IapResult.Success || result == IapManager.IapResult.IOSSandboxSuccess)
                {
                    var skuInfo = IapManager.GetSkuInfo(config.IapId);
                    float iapPrice = float.Parse(skuInfo.numericPrice);
                    string currencyCode = skuInfo.currency;

                    // VIP purchases skip the revenue reports.
                    if (!configKey.Equals("VIP"))
                    {
                        int revenue = Convert.ToInt32(iapPrice * 100); // 需要保留两位小数，所以特地乘以100，然后拿到的是美分，比如0.99变成99
                        var payAmount = revenue + "." + currencyCode; // 变成99.USD
                        MagicTavernHelper.Track("iap", 2, iapSource, iapType);
                        // $pay字段给数数汇报
                        MagicTavernHelper.Track("$pay", iapSource, config.key, payAmount);

                    }
                }
                else
                {
                    // 无网络状态下购买失败
                    MagicTavernHelper.Track("iap", 3, iapSource, iapType, 3);
                }
                // 3. 回调给具体业务
                Debug.Log("购买回调" + result.ToString());
                // RepeatedPurchase also reaches here, so the grant runs for an already-owned item
                // too.
                OnShopPurchaseSuccess(config.key, coinPos);
                onSuccess?.Invoke();
                // Cleared so a later call of the same callback still grants the reward but does
                // not run the caller's continuation again.
                onSuccess = null;
                Debug.Log($"===IAP Callback: Buy {configKey} Success");

            }
            else
            {
                // 支付失败
                Debug.Log("购买失败" + result.ToString());
                if (result == IapManager.IapResult.UserCancelled)
                {
                    MagicTavernHelper.Track("iap", 3, iapSource, iapType, 1);
                }
                else
                {
                    // 兜底
                    MagicTavernHelper.Track("iap", 3, iapSource, iapType, 2);
                }
            }
        };
        IapManager.InAppPurchase(config.IapId);

    }
    #endregion

    #region 各类商品购买成功后的处理

    /// <summary>
    /// 商店支付成功
    /// </summary>
    public static void OnShopPurchaseSuccess(string key, Vector3? coinPos)
    {
        StoreTemplate config = StoreTemplate.Tem(key);
        // Coins are added only for entries with a positive GetCoin; coinPos is passed on
        // unchanged.
        if (config.GetCoin > 0)
        {
            GameData.SetCoin(config.GetCoin, coinPos, true);
        }

        switch (key)
        {

            // Both NoAds and Lucky Bundle turn ads off; other keys only get their coins.
            default:
                if (key == "NoAds")
                {
                    OnBuyAds();
                }
                else if(key == "Lucky Bundle")
                {
                    OnBuyAds();
                }
                break;


        }
    }

    #endregion


    public static void OnShopPurchaseFail(string result)
    {
        // 支付失败
        MagicTavernHelper.Track("iap", 3, savedIapSource, saveIapType, result);
        Debug.Log("=== IAP Callback: Fail " + result);

    }


}    
