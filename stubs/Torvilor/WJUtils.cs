// Stands in for WJUtils, the studio SDK's platform entry: ads, GDPR consent, notifications, device info, real-name events.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class WJUtils
{
    public enum GDPRConsentStatus { UNKNOWN, PERSONALIZED, NON_PERSONALIZED, NO_USER_CONSENT }

    // Callbacks the SDK raises; plain delegates, so a test may raise them too (e.g. onAdsClick(3)).
    public static Action onInterstitialStart;
    public static Action onInterstitialStop;
    public static Action<string, int> OnGetFreeRewardVideoStart;
    public static Action<string, int> OnGetFreeRewardVideoClose;
    public static Action OnFeedListStart;
    public static Action OnFeedListStop;
    public static Action<int> onAdsClick;
    public static Action realNameAuthenticationSuceess;
    public static Action realNameAuthenticationUIClose;

    // Stand-in only, set by tests: nothing is ready, rewarded, restored or consented unless set.
    public static bool InterstitialReady;
    public static bool RewardVideoReady;
    /// <summary>Stand-in only: whether a video played now unlocks its key (reward earned).</summary>
    public static bool RewardVideoRewarded;
    /// <summary>Stand-in only: when set, a shown ad stays open until CloseAd is called.</summary>
    public static bool KeepAdOpen;
    public static GDPRConsentStatus GDPRStatus = GDPRConsentStatus.UNKNOWN;
    /// <summary>Stand-in only: the value InAppRestore calls back with; null restores nothing.</summary>
    public static string RestoreValue;
    public static string ChannelName = "";
    public static string DeviceType = "";
    public static bool AndroidNotchSupport;

    // Stand-in only: what the game asked for, kept to be read back.
    public static bool IsBannerShowing { get; private set; }
    public static bool IsInterstitialShowing { get; private set; }
    public static string PlayingRewardVideo { get; private set; }
    public static string StartedAppId { get; private set; }
    public static readonly List<string> LocalNotifications = new List<string>();
    public static readonly List<int> ImpactFeedbacks = new List<int>();
    public static readonly List<string> OpenedURLs = new List<string>();
    public static readonly List<string> MessageBoxes = new List<string>();
    public static readonly List<KeyValuePair<int, string>> CalledActions = new List<KeyValuePair<int, string>>();
    static readonly HashSet<string> s_Unlocked = new HashSet<string>();

    const string KEY_ADS_REMOVED = "WJUtils_AdsRemoved";
    const string KEY_DEVICE_UID = "WJUtils_DeviceUID";

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void HookReset() { EngineHost.OnReset += Reset; }

    /// <summary>Stand-in only: the whole platform SDK back to a fresh start (handlers, test settings and records cleared), with EngineHost.Reset.</summary>
    internal static void Reset()
    {
        onInterstitialStart = onInterstitialStop = null;
        OnGetFreeRewardVideoStart = OnGetFreeRewardVideoClose = null;
        OnFeedListStart = OnFeedListStop = null;
        onAdsClick = null;
        realNameAuthenticationSuceess = realNameAuthenticationUIClose = null;
        InterstitialReady = RewardVideoReady = RewardVideoRewarded = KeepAdOpen = AndroidNotchSupport = false;
        GDPRStatus = GDPRConsentStatus.UNKNOWN;
        RestoreValue = null;
        ChannelName = DeviceType = "";
        IsBannerShowing = IsInterstitialShowing = false;
        PlayingRewardVideo = StartedAppId = null;
        LocalNotifications.Clear(); ImpactFeedbacks.Clear(); OpenedURLs.Clear(); MessageBoxes.Clear(); CalledActions.Clear();
        s_Unlocked.Clear();
        RemoteConfig.Reset();
        IapManager.Reset();
        MagicTavern.Reset();
        NCUtils.Shared.Clear();
        WJSound2D.Reset();
        AbTest.IsOpenABTest = false;
        AbTest.confVersion = "";
    }

    public static void Start(string appId, string appKey, bool debug)
    {
        StartedAppId = appId;
    }

    public static void SetTorvilorNativeAndroidVersion(int version)
    {
    }

    // ---- banner ----
    public static void StartBanner()
    {
        if (!IsAdsRemoved()) IsBannerShowing = true;
    }

    public static void HideAds()
    {
        IsBannerShowing = false;
    }

    public static void RemoveAds()
    {
        IsBannerShowing = false;
    }

    public static void SetAdsRemoved(bool removed)
    {
        PlayerPrefs.SetInt(KEY_ADS_REMOVED, removed ? 1 : 0);
        PlayerPrefs.Save();
        if (removed) RemoveAds();
    }

    public static bool IsAdsRemoved()
    {
        return PlayerPrefs.GetInt(KEY_ADS_REMOVED, 0) == 1;
    }

    // ---- interstitial ----
    public static bool IsInterstitialReady()
    {
        return InterstitialReady;
    }

    /// <summary>Shows nothing unless ready; raises onInterstitialStart, then onInterstitialStop when the ad closes.</summary>
    public static void ShowInterstitial()
    {
        if (!InterstitialReady || IsInterstitialShowing || PlayingRewardVideo != null) return;
        IsInterstitialShowing = true;
        onInterstitialStart?.Invoke();
        if (!KeepAdOpen) CloseAd();
    }

    // ---- reward video ----
    public static bool IsGetFreeRewardVideoReady(bool showTips, string getFreeLockKey)
    {
        return RewardVideoReady;
    }

    /// <summary>Plays nothing unless ready; raises OnGetFreeRewardVideoStart, then OnGetFreeRewardVideoClose when it closes.</summary>
    public static void PlayGetFreeRewardVideo(string getFreeLockKey, bool showTips)
    {
        if (!RewardVideoReady || IsInterstitialShowing || PlayingRewardVideo != null) return;
        PlayingRewardVideo = getFreeLockKey ?? "";
        s_Unlocked.Remove(PlayingRewardVideo);
        OnGetFreeRewardVideoStart?.Invoke(PlayingRewardVideo, 0);
        if (!KeepAdOpen) CloseAd();
    }

    public static bool IsGetFreeUnlocked(string getFreeLockKey)
    {
        return s_Unlocked.Contains(getFreeLockKey ?? "");
    }

    /// <summary>Stand-in only: the player closes the ad on screen; a video unlocks its key when RewardVideoRewarded.</summary>
    public static void CloseAd()
    {
        if (IsInterstitialShowing)
        {
            IsInterstitialShowing = false;
            onInterstitialStop?.Invoke();
        }
        if (PlayingRewardVideo != null)
        {
            string key = PlayingRewardVideo;
            PlayingRewardVideo = null;
            if (RewardVideoRewarded) s_Unlocked.Add(key);
            OnGetFreeRewardVideoClose?.Invoke(key, RewardVideoRewarded ? 1 : 0);
        }
    }

    // ---- GDPR ----
    public static GDPRConsentStatus GetGDPRAdsConsent()
    {
        return GDPRStatus;
    }

    public static void setGDPRAdsConsent(bool consent)
    {
        GDPRStatus = consent ? GDPRConsentStatus.PERSONALIZED : GDPRConsentStatus.NON_PERSONALIZED;
    }

    // ---- notifications ----
    public static void ClearAllLocalNotifications()
    {
        LocalNotifications.Clear();
    }

    public static void AddCommonLocalNotifications(string nextDay, string thirdDay, string fourthDay)
    {
        LocalNotifications.Add(nextDay);
        LocalNotifications.Add(thirdDay);
        LocalNotifications.Add(fourthDay);
    }

    // ---- device ----
    /// <summary>Hex id made on first use and kept in PlayerPrefs.</summary>
    public static string GetDeviceUID()
    {
        string uid = PlayerPrefs.GetString(KEY_DEVICE_UID, "");
        if (uid == "")
        {
            uid = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(KEY_DEVICE_UID, uid);
            PlayerPrefs.Save();
        }
        return uid;
    }

    public static string GetDeviceType()
    {
        return DeviceType;
    }

    public static string GetChannelName()
    {
        return ChannelName;
    }

    public static bool IsAndroidNotchSupport()
    {
        return AndroidNotchSupport;
    }

    public static void PlayUIImpactFeedback(int intensity)
    {
        ImpactFeedbacks.Add(intensity);
    }

    public static void OpenURL(string url, bool inApp)
    {
        OpenedURLs.Add(url);
    }

    public static void ShowMessageBox(string message)
    {
        MessageBoxes.Add(message);
    }

    public static void CallAction_Void(int action, string param)
    {
        CalledActions.Add(new KeyValuePair<int, string>(action, param));
    }

    /// <summary>Calls back only when a test set RestoreValue.</summary>
    public static void InAppRestore(int tag, Action<int, string> callback)
    {
        if (RestoreValue != null && callback != null) callback(tag, RestoreValue);
    }
}
