/*
 * Checks what reaches Facebook and Adjust: the FacebookEventHelper startup path with its retention
 * and level-milestone events, and level events carrying the A/B mode's confversion. It also checks
 * the init and channel gates that drop events, and purchase events with price, currency and
 * transaction id.
 */
using System;
using System.Linq;
using com.adjust.sdk;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class AnalyticsTests : GameTest
{
    [Fact]
    public void Facebook_InitsFromItsHelper_ThenGetsTheRetentionAndMilestoneEvents()
    {
        GameData.InitABType(GameData.GameModeType.Mode_B);
        WJUtils.ChannelName = "GOOGLE_PLAY";
        DateTime first = DateTime.Now.AddDays(-3);
        // The first login is stored three days back as unpadded year-month-day, which yields
        // d3_retained.
        PlayerPrefs.SetString("FirstLoginDate", $"{first.Year}-{first.Month}-{first.Day}");
        UnityEngine.Object.Instantiate(Resources.Load("UI/UIRoot"));
        EngineHost.Run(0.1f);   // the root's Start waits for Facebook to track the login
        Assert.Empty(FB.LoggedEvents);

        // Creating the helper initializes FB and activates the app exactly once.
        new GameObject("Facebook").AddComponent<FacebookEventHelper>();
        EngineHost.Run(0.1f);
        GameData.SetLevelIndex(9);
        // Moving from level index 9 to 12 logs level_achieved_10 a single time.
        GameData.SetLevelIndex(12);
        UIManager.Instance.LoginEventTrack();   // d3_retained goes once
        EngineHost.Run(0.1f);

        Assert.True(FB.IsInitialized);
        Assert.Equal(1, FB.ActivateAppCount);
        // completed_all_levels is left out of the comparison; only the order of the remaining
        // events is checked.
        Assert.Equal(new[] { "d3_retained", "level_achieved_10" }, FB.LoggedEvents.Select(e => e.Name).Where(n => n != "completed_all_levels"));
        // Mode_B gives confversion "1051", while the next test's Mode_C gives "1052".
        Assert.Equal("1051", FB.LoggedEvents[0].Parameters["confversion"]);
    }

    [Fact]
    public void LevelEvent_CarriesConfversion_AndNothingGoesBeforeInitOrOffTheStoreChannels()
    {
        GameData.InitABType(GameData.GameModeType.Mode_C);
        WJUtils.ChannelName = "GOOGLE_PLAY";
        FacebookEventHelper.TrackLevelStart(1003);       // FB not initialized: dropped
        FB.Init();
        FacebookEventHelper.TrackLevelStart(1003);
        FacebookEventHelper.TrackLevelComplete(1003, 2);
        // On the OPPO channel the fail and purchase events are dropped, so only two events remain.
        WJUtils.ChannelName = "OPPO";
        FacebookEventHelper.TrackLevelFail(1003);
        FacebookEventHelper.TrackPurchaseEvent(0.99f, "USD", "sku", "NoAds");

        Assert.Equal(new[] { "level_started", "level_complete" }, FB.LoggedEvents.Select(e => e.Name));
        // level_started carries exactly level and confversion, in that order.
        Assert.Equal("level=1003 confversion=1052", string.Join(" ", FB.LoggedEvents[0].Parameters.Select(p => p.Key + "=" + p.Value)));
        Assert.Equal("2", FB.LoggedEvents[1].Parameters["rank"]);
    }

    [Fact]
    public void PurchaseEvents_ReachFacebookAndAdjust_WithPriceCurrencyAndTransaction()
    {
        // The purchase is logged on APP_STORE too, as fb_mobile_purchase with price as value and
        // the sku and type as content fields.
        WJUtils.ChannelName = "APP_STORE";
        FB.Init();
        FacebookEventHelper.TrackPurchaseEvent(1.99f, "USD", "st20200616phonoads", "NoAds");
        AdjustEventHelper.trackPurchaseEvent(1.99, "USD", "T-1");
        AdjustEventHelper.trackPurchaseEvent(0.99, "EUR");

        var fb = FB.LoggedEvents.Single();
        Assert.Equal(("fb_mobile_purchase", 1.99f, "USD"), (fb.Name, fb.ValueToSum.Value, fb.Currency));
        Assert.Equal("st20200616phonoads", fb.Parameters["fb_content_id"]);
        Assert.Equal("NoAds", fb.Parameters["fb_content_type"]);
        // Both Adjust purchases use the same event token. Without a transaction id the field is
        // empty, which leaves the trailing space.
        Assert.Equal(new[] { "GOOGLE_PLAY_PURCHASE_TOKEN 1.99 USD T-1", "GOOGLE_PLAY_PURCHASE_TOKEN 0.99 EUR " },
            Adjust.TrackedEvents.Select(e => $"{e.eventToken} {e.revenue} {e.currency} {e.transactionId}"));
    }
}
