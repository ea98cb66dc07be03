/*
 * Covers buying and restoring the no-ads product. ShopManager.RequestPurchase asks IapManager for
 * the product, and only a paid or repeated answer grants no-ads, runs the callback and hides the
 * banner. Every attempt writes rows under the "iap" tracking event, and only a paid one adds a
 * "$pay" row. Restore from the settings window grants no-ads only when a restore answer comes
 * back.
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    const string NoAdsSku = "st20200616phonoads";

    [Fact]
    public void BuyingNoAds_Paid_GrantsNoAdsStopsTheBannerAndTracksThePay()
    {
        AdsManager.Init();
        Assert.True(WJUtils.IsBannerShowing);
        // The SKU is registered with its price first, because the "$pay" row is built from it: a
        // price of 1.99 USD appears there as "199.USD".
        IapManager.Skus[NoAdsSku] = new IapManager.SkuInfo { identifier = NoAdsSku, numericPrice = "1.99", currency = "USD" };
        IapManager.NextPurchaseResult = IapManager.IapResult.Success;
        int paid = 0;
        ShopManager.RequestPurchase("NoAds", (int)EIAPSource.MainMenu, () => paid++);

        Assert.Equal(1, paid);
        Assert.Equal(new[] { NoAdsSku }, IapManager.Purchases);
        Assert.True(Common.IsAdsRemoved());
        Assert.False(WJUtils.IsBannerShowing);
        // Once no-ads is granted, asking for the banner again keeps it hidden.
        AdsManager.ShowBanner();
        Assert.False(WJUtils.IsBannerShowing);
        Assert.Equal(new[] { "1,1,1", "2,1,1" }, Tracked.Of("iap"));
        Assert.Equal(new[] { "1,NoAds,199.USD" }, Tracked.Of("$pay"));
    }

    [Fact]
    public void UnpaidAnswers_GrantNothing_AndTrackTheirFailureCode_ARepeatGrantsWithoutPay()
    {
        int paid = 0;
        ShopManager.RequestPurchase("NoAds", 10002, () => paid++);   // the stand-in's default answer: Failed
        IapManager.NextPurchaseResult = IapManager.IapResult.UserCancelled;
        ShopManager.RequestPurchase("NoAds", 1, () => paid++);

        Assert.Equal(0, paid);
        Assert.False(Common.IsAdsRemoved());
        // Each attempt writes two rows, so these four rows cover the two failed tries, and the
        // repeat's closing row is the sixth entry.
        Assert.Equal(new[] { "1,2,1", "3,2,1,2", "1,1,1", "3,1,1,1" }, Tracked.Of("iap"));

        IapManager.NextPurchaseResult = IapManager.IapResult.RepeatedPurchase;
        ShopManager.RequestPurchase("NoAds", 1, () => paid++);
        Assert.Equal(1, paid);
        Assert.True(GameData.GetNoAds());
        // A repeated purchase grants and calls back but writes no "$pay" row.
        Assert.Equal("3,1,1,3", Tracked.Of("iap")[5]);
        Assert.Empty(Tracked.Of("$pay"));
    }

    [Fact]
    public void Restore_NothingToRestoreGrantsNothing_TheChannelsRestoreAnswerGivesNoAdsBack()
    {
        AdsManager.Init();
        var win = W2.Open<UISetting>(EUIName.Setting);
        EngineHost.Frame();
        W2.Click(win, "Btn_Restore");
        // With nothing restorable, restore grants nothing and shows no tip.
        Assert.False(Common.IsAdsRemoved());
        Assert.Null(UIManager.Instance.GetOpenWindow<UIFloatingTips>(EUIName.FloatingTips));

        WJUtils.RestoreValue = "R";   // the channel SDK's own restore (tag 9001)
        W2.Click(win, "Btn_Restore");
        // The restore answer alone grants no-ads, hides the banner and shows the tip text for key
        // 1053.
        Assert.True(GameData.GetNoAds());
        Assert.False(WJUtils.IsBannerShowing);
        Assert.Equal(LocalizationSetting.Instance.GetString("1053"), UIManager.Instance.GetOpenWindow<UIFloatingTips>(EUIName.FloatingTips).Label_Info.text);
    }
}
