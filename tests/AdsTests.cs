/*
 * Drives AdsManager through interstitial, rewarded-video, native, cross-promotion and banner
 * requests. Before each call a test sets the readiness, reachability, level and consent flags on
 * WJUtils, EngineHost and GameData. It then compares the handlers that ran with the "ads" events
 * read back through Tracked. StartAds must run first in every test, because the interstitial gap
 * and the starting level are set around AdsManager.Init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Facebook.Unity;
using UnityEngine;
using Xunit;
using static AdsManager;

/// <summary>The events the game handed to the SDK's tracking, by name, each as "v1,v2,..." (the first n values).</summary>
static class Tracked
{
    /// <summary>
    /// Keeps only properties whose key starts with 'v', in the order the event holds them, and
    /// joins the first n values. With n = 4, an event carrying v1..v6 gives "v1,v2,v3,v4" values.
    /// </summary>
    public static string[] Of(string name, int n = 9) => MagicTavern.Events.Where(e => e.Name == name)
        .Select(e => string.Join(",", e.Properties.Where(p => p.Key[0] == 'v').Take(n).Select(p => p.Value))).ToArray();
}

public class AdsTests : GameTest
{
    // The SDK hands its callbacks to AdsManager as ApplicationScene starts it; progress past the first level.
    static void StartAds(int gapSeconds, int levelIndex = 2)
    {
        // The gap goes in before Init. In the cooldown test a gap of 1 makes a request within a
        // second of Init fail with failure 3.
        AdsManager.InitInterstitialGapTime(gapSeconds);
        AdsManager.Init();
        // The default index 2 passes the start-level gate. Index 0 suppresses interstitials
        // without any tracking.
        GameData.SetLevelIndex(levelIndex);
    }

    static string[] Ads() => Tracked.Of("ads", 4); // type, action, entry, failure

    [Fact]
    public void Interstitial_RunsItsHandlersOnTheSdkCallbacks_AndNoSecondOneStacks()
    {
        StartAds(0);
        // KeepAdOpen leaves the interstitial on screen until CloseAd, so the second request meets
        // one that is already showing.
        WJUtils.InterstitialReady = WJUtils.KeepAdOpen = true;
        var calls = new List<string>();
        AdsManager.ShowChartBoost(EInterstitialType.GameWin, () => calls.Add("start"), () => calls.Add("close"));
        Assert.True(WJUtils.IsInterstitialShowing);
        // This request runs only its close handler ("busy"), at once. It never runs its start
        // handler and is not tracked.
        AdsManager.ShowChartBoost(EInterstitialType.GameFail, () => calls.Add("start2"), () => calls.Add("busy"));
        WJUtils.onAdsClick(2);
        WJUtils.CloseAd();

        Assert.Equal(new[] { "start", "busy", "close" }, calls);
        // Start, click and close of the GameWin ad are tracked as actions 1, 4 and 2, each with
        // entry 1 and failure 0.
        Assert.Equal(new[] { "interstitial,1,1,0", "interstitial,4,1,0", "interstitial,2,1,0" }, Ads());
    }

    [Fact]
    public void Interstitial_Gates_CallCloseAndTrackTheReason_ExceptBelowTheStartLevel()
    {
        StartAds(0, levelIndex: 0);
        WJUtils.InterstitialReady = true;
        int closed = 0;
        // At level index 0 the request is neither shown nor tracked, and close is not called.
        AdsManager.ShowChartBoost(EInterstitialType.GameWin, null, () => closed++);
        Assert.Equal(0, closed);

        GameData.SetLevelIndex(1);
        EngineHost.internetReachability = NetworkReachability.NotReachable;
        // Offline at level 1: tracked as action 3, entry 2, failure 1, and close runs.
        AdsManager.ShowChartBoost(EInterstitialType.GameFail, null, () => closed++);
        EngineHost.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        WJUtils.InterstitialReady = false;
        // Online but not ready: entry 3 with failure 2, and close runs again, so closed reaches 2.
        AdsManager.ShowChartBoost(EInterstitialType.GamePlayReplay, null, () => closed++);

        Assert.Equal(2, closed);
        Assert.Equal(new[] { "interstitial,3,2,1", "interstitial,3,3,2" }, Ads());
    }

    [Fact]
    public void Interstitial_Cooldown_CountsFromTheLastAd_AndMissingConsentBypassesIt()
    {
        StartAds(1);
        // Without KeepAdOpen every shown ad closes at once, so "just closed" below refers to the
        // request before it.
        WJUtils.InterstitialReady = true;
        AdsManager.ShowChartBoost(EInterstitialType.GameWin);          // within 1 s of Init
        GameData.SetGDPR_ADS(false);
        // With ads consent off the cooldown is not applied, so this ad is shown and closed as
        // entry 2.
        AdsManager.ShowChartBoost(EInterstitialType.GameFail);         // no ads consent: shown
        GameData.SetGDPR_ADS(true);
        // Consent is back on and an ad closed moments ago, so this request fails with failure 3.
        AdsManager.ShowChartBoost(EInterstitialType.GamePlayReplay);   // just closed
        // Sleeping past the one-second gap lets the last GameWin show and close as entry 1.
        Thread.Sleep(1100);
        AdsManager.ShowChartBoost(EInterstitialType.GameWin);

        Assert.Equal(new[] { "interstitial,3,1,3", "interstitial,1,2,0", "interstitial,2,2,0",
            "interstitial,3,3,3", "interstitial,1,1,0", "interstitial,2,1,0" }, Ads());
    }

    [Fact]
    public void RewardVideo_PaysWhenWatched_AndReportsCancelWhenNot()
    {
        StartAds(0);
        WJUtils.ChannelName = "GOOGLE_PLAY";
        // Sets the channel and initializes FB so that the rv_ events reach FB.LoggedEvents.
        FB.Init();
        WJUtils.RewardVideoReady = WJUtils.RewardVideoRewarded = WJUtils.KeepAdOpen = true;
        var got = new List<bool>();
        int started = 0;
        // ShowRewardAds returns true when the video starts. The start handler counts once because
        // the second request passes null.
        Assert.True(AdsManager.ShowRewardAds(ERewardVideoType.GameOverMoreCoin, () => started++, got.Add));
        WJUtils.onAdsClick(3);
        WJUtils.CloseAd();
        // Clearing RewardVideoRewarded makes the next close report false and be tracked with
        // failure 4 instead of paying out.
        WJUtils.RewardVideoRewarded = false;
        Assert.True(AdsManager.ShowRewardAds(ERewardVideoType.GamePlayHint, null, got.Add));
        WJUtils.CloseAd();

        Assert.Equal(1, started);
        Assert.Equal(new[] { true, false }, got);
        // GameOverMoreCoin is tracked as entry 8 and GamePlayHint as entry 3. Only the watched
        // video logs rv_reward_received.
        Assert.Equal(new[] { "rewardedVideo,1,8,0", "rewardedVideo,4,8,0", "rewardedVideo,2,8,0",
            "rewardedVideo,1,3,0", "rewardedVideo,3,3,4" }, Ads());
        Assert.Equal(new[] { "rv_start", "rv_click", "rv_reward_received", "rv_end", "rv_start", "rv_end" },
            FB.LoggedEvents.Select(e => e.Name));
        // The third logged event is rv_reward_received, and it names the reward type as its
        // placement.
        Assert.Equal("GameOverMoreCoin", FB.LoggedEvents[2].Parameters["placement"]);

        // A close handler that asks for the next video hears that one's close too.
        AdsManager.ShowRewardAds(ERewardVideoType.GamePlayHint, null, ok => AdsManager.ShowRewardAds(ERewardVideoType.GamePlaySkip, null, got.Add));
        WJUtils.CloseAd();
        // The first close runs the outer handler, which only requests GamePlaySkip. The second
        // close ends that video and adds the single false.
        WJUtils.CloseAd();
        Assert.Equal(new[] { true, false, false }, got);
    }

    [Fact]
    public void RewardVideo_OfflineOrNotReady_ReturnsFalseWithATip_AndNeverCallsClose()
    {
        // The UI root is created before the requests; the tips are later found among the scene's
        // UIFloatingTips objects.
        UnityEngine.Object.Instantiate(Resources.Load("UI/UIRoot"));
        StartAds(0);
        var got = new List<bool>();
        EngineHost.internetReachability = NetworkReachability.NotReachable;
        // Offline: returns false and is tracked with failure 1.
        Assert.False(AdsManager.ShowRewardAds(ERewardVideoType.GamePlaySkip, null, got.Add));
        EngineHost.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Online, but RewardVideoReady was never set: returns false with failure 2.
        Assert.False(AdsManager.ShowRewardAds(ERewardVideoType.GameOverSkip, null, got.Add));

        Assert.Empty(got);
        Assert.Null(WJUtils.PlayingRewardVideo);
        Assert.Equal(new[] { "rewardedVideo,3,1,1", "rewardedVideo,3,2,2" }, Ads());
        // Each refusal leaves one tip, with the localized strings "1030" and then "1032" in
        // request order.
        Assert.Equal(new[] { LocalizationSetting.Instance.GetString("1030"), LocalizationSetting.Instance.GetString("1032") },
            UnityEngine.Object.FindObjectsOfType<UIFloatingTips>().Select(t => t.Label_Info.text));
    }

    [Fact]
    public void NativeAndCross_TrackTheirPlacement_AndNeedAReadyView()
    {
        StartAds(0);
        EngineHost.internetReachability = NetworkReachability.NotReachable;
        // Offline native and cross requests are tracked with failure 1 even though no view exists.
        AdsManager.ShowNative(ENativeType.MainMenu, null, null, null, null);
        AdsManager.ShowCross(ECrossType.NetWarning, null, null, null, null);
        EngineHost.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Online with no CrossPromoView set up, a native request is neither shown nor tracked.
        AdsManager.ShowNative(ENativeType.GameOver, null, null, null, null);   // no view: nothing
        Assert.Equal(new[] { "native,3,2,1", "showCross,3,3,1" }, Ads());

        CrossPromoView.Init();   // a view that is not ready: the failure names the placement asked for
        AdsManager.ShowCross(ECrossType.NetWarning, null, null, null, null);
        AdsManager.ShowNative(ENativeType.MainMenu, null, null, null, null);
        // Skip(2) drops the two offline events tracked above.
        Assert.Equal(new[] { "showCross,3,3,2", "native,3,2,2" }, Ads().Skip(2));
    }

    [Fact]
    public void Banner_StartsWithTheSdk_AndBuyingNoAdsStopsItAndEveryInterstitial()
    {
        StartAds(0);
        // Init alone brings the banner up.
        Assert.True(WJUtils.IsBannerShowing);
        AdsManager.HideBanner();
        Assert.False(WJUtils.IsBannerShowing);
        AdsManager.ShowBanner();
        Assert.True(WJUtils.IsBannerShowing);
        // This click is tracked as banner, action 4, entry 1, and it is the only event in the
        // test.
        WJUtils.onAdsClick(1);

        // After BuyNoAds the banner is gone and ShowBanner keeps it hidden. Interstitials neither
        // show nor call close, and an offline native request tracks nothing.
        AdsManager.BuyNoAds();
        AdsManager.ShowBanner();
        WJUtils.InterstitialReady = WJUtils.RewardVideoReady = true;
        int closed = 0;
        AdsManager.ShowChartBoost(EInterstitialType.GameWin, null, () => closed++);
        EngineHost.internetReachability = NetworkReachability.NotReachable;
        AdsManager.ShowNative(ENativeType.GameOver, null, null, null, null);
        EngineHost.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        Assert.False(WJUtils.IsBannerShowing);
        Assert.False(WJUtils.IsInterstitialShowing);
        Assert.Equal(0, closed);
        Assert.Equal(new[] { "banner,4,1,0" }, Ads());
        // RewardVideoReady was set above, so the video still starts after BuyNoAds.
        Assert.True(AdsManager.ShowRewardAds(ERewardVideoType.VideoGetSkin)); // videos stay on offer
    }
}
