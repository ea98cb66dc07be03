/*
 * Covers the start of the game from ApplicationScene: the SDK start, the A/B group chosen from
 * remote config versions, the GDPR consent poll and its window, the launch loading bar, and how
 * UIPreloading.OpenLevel picks a level scene from saved progress. The local Launch helper resets
 * the engine host, registers the scenes again, seeds the GDPR status and the remote config values,
 * then loads ApplicationScene and runs one frame. Each call is therefore a fresh start, and a test
 * can call it several times in a row. Timing checks rely on EngineHost.Run and RunUntil advancing
 * simulated seconds, so the thresholds asserted are the game's launch delays.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs 1 (launch through ApplicationScene) and 2 (level choice by UIPreloading.OpenLevel).</summary>
public class LaunchTests : GameTest
{
    // A fresh start with the given remote config ("" leaves a key out; null: config not arrived yet).
    static void Launch(string confversion, string lastconfversion = "", WJUtils.GDPRConsentStatus gdpr = WJUtils.GDPRConsentStatus.UNKNOWN)
    {
        EngineHost.Reset();
        Scenes.Register();
        WJUtils.GDPRStatus = gdpr;
        // Only a null version marks the config as not yet arrived; an empty string still counts as
        // arrived.
        RemoteConfig.Inited = confversion != null;
        // An empty or null version leaves the confversion key out of the values altogether.
        if (!string.IsNullOrEmpty(confversion)) RemoteConfig.Values["confversion"] = confversion;
        // The default "" keeps lastconfversion out; any other value is stored as given.
        if (lastconfversion != "") RemoteConfig.Values["lastconfversion"] = lastconfversion;
        EngineHost.LoadScene("ApplicationScene");
        // One frame runs, so the launch scene's start-up code has run before a test asserts
        // anything.
        EngineHost.Frame();
    }

    [Fact]
    public void LaunchStartsSdkGroupsPlayerAndLoadsTheFirstLevelOfTheGroup()
    {
        // Version 1051 with personalized consent: the launch should settle without ever asking.
        Launch("1051", gdpr: WJUtils.GDPRConsentStatus.PERSONALIZED);

        Assert.Equal("com.example.puzzlegame", WJUtils.StartedAppId);
        Assert.NotNull(Object.FindObjectOfType<com.adjust.sdk.Adjust>());   // started with the platform's app token
        Assert.Equal(GameData.GameModeType.Mode_B, GameData.ABGameType);
        Assert.True(ApplicationScene.GetGDPRFinish);
        Assert.False(GameData.GetGDPR_EUUser());
        Assert.Equal(1, GameData.GetLoginDays());
        // Only these two analytics events have fired at this point, and in this order.
        Assert.Equal(new[] { "install", "app_start" }, MagicTavern.Events.Select(e => e.Name));
        Assert.True(UIManager.Instance.CheckTopWindow(EUIName.LaunchLoading));

        // At 1.6 s the loading bar is about half filled and the launch scene is still active.
        EngineHost.Run(1.6f);
        var bar = UIManager.Instance.GetOpenWindow<UILaunchLoading>(EUIName.LaunchLoading).m_Slider;
        Assert.InRange(bar.value, 0.45f, 0.55f);
        Assert.Equal("ApplicationScene", SceneManager.GetActiveScene().name);

        // RunUntil allows up to 2 more seconds; the level scene must not load before 3.2 s of game
        // time.
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name != "ApplicationScene", 2));
        Assert.True(Time.time >= 3.2f);
        // Group B plays Level02 first; the launch windows are gone and the SDK parts stay.
        Assert.Equal("Level02", SceneManager.GetActiveScene().name);
        // Index 0 together with scene Level02: the first entry of group B's level order is that
        // scene.
        Assert.Equal(0, GameManager.CurrentLevel.Index);
        Assert.Null(UIManager.Instance.GetOpenWindow<UILaunchLoading>(EUIName.LaunchLoading));
        Assert.Null(UIManager.Instance.GetOpenWindow<UIPreloading>(EUIName.Preloading));
        Assert.Null(UIManager.Instance.GetOpenWindow<UIGDPR>(EUIName.GDPR));   // not an EU player
        Assert.NotNull(Object.FindObjectOfType<AdsManager>());
        Assert.NotNull(Object.FindObjectOfType<LevelDataManager>());
        Assert.NotNull(GameManager.Instance);
    }

    [Fact]
    public void RemoteConfigVersionPicksTheGroupAndDomesticPlaysB()
    {
        // The mapping checked here: 1050 gives Default and 1052 gives C; 1051 gave B in the test
        // above.
        Launch("1050");
        Assert.Equal(GameData.GameModeType.Mode_Default, GameData.ABGameType);
        Launch("1052");
        Assert.Equal(GameData.GameModeType.Mode_C, GameData.ABGameType);
        // Any other version is an old user, who then keeps the last version's group.
        Launch("1049", "1051");
        Assert.Equal(GameData.GameModeType.Mode_B, GameData.ABGameType);
        // With both keys left out, the player falls to the old-user group.
        Launch("", "");
        Assert.Equal(GameData.GameModeType.Mode_OldUser, GameData.ABGameType);

        // Config not arrived: grouping and the tracking start wait 3 s.
        Launch(null);
        // The version arrives only after launch; at 2.9 s the group is still old-user and tracking
        // is not started.
        RemoteConfig.Values["confversion"] = "1050";
        EngineHost.Run(2.9f);
        Assert.Equal(GameData.GameModeType.Mode_OldUser, GameData.ABGameType);
        Assert.False(MagicTavernHelper.IsInited);
        // By 3.1 s the delayed grouping has read the late 1050 and picked Default, and tracking is
        // now initialized.
        EngineHost.Run(0.2f);
        Assert.Equal(GameData.GameModeType.Mode_Default, GameData.ABGameType);
        Assert.True(MagicTavernHelper.IsInited);

        // The domestic mobile platform is set for this part; finally restores International so
        // later tests see the default.
        GameSetting.AppPlatform = PlatformVersion.MOBILE;
        try
        {
            Launch("1050");
            // On this platform even 1050 gives Mode_B and no A/B test user, yet the version counts
            // as set and the language becomes Chinese.
            Assert.Equal(GameData.GameModeType.Mode_B, GameData.ABGameType);
            Assert.False(GameData.GetUserABTest());
            Assert.True(GameData.HadSetABVersionBefore());
            Assert.Equal(SystemLanguage.Chinese, TORVILOR.SettingReader.ScriptableObject.Language);
        }
        finally { GameSetting.AppPlatform = PlatformVersion.International; }
    }

    [Fact]
    public void GdprPollWaitsForAnAnswerAndOnlyNoConsentMarksAnEuUser()
    {
        // Still unknown after three more polls, 0.5 s apart: settled as consent.
        Launch("1050");
        // At 1.2 s the unknown status is still being polled; by 1.7 s it has been settled as
        // consent, not as an EU user.
        EngineHost.Run(1.2f);
        Assert.False(ApplicationScene.GetGDPRFinish);
        EngineHost.Run(0.5f);
        Assert.True(ApplicationScene.GetGDPRFinish);
        Assert.False(GameData.GetGDPR_EUUser());

        // An answer that comes during the poll.
        Launch("1050");
        EngineHost.Run(0.6f);
        // The status changes 0.6 s in, mid-poll; a later poll picks it up and marks the player as
        // an EU user.
        WJUtils.GDPRStatus = WJUtils.GDPRConsentStatus.NO_USER_CONSENT;
        EngineHost.Run(1.1f);
        Assert.True(ApplicationScene.GetGDPRFinish);
        Assert.True(GameData.GetGDPR_EUUser());
    }

    // An EU player's first launch: the consent window over the launch bar.
    static UIGDPR AskedAtLaunch()
    {
        Launch("1050", gdpr: WJUtils.GDPRConsentStatus.NO_USER_CONSENT);
        // The consent window must open within 1 s, be the top window, and set the GDPR verify
        // flag.
        Assert.True(EngineHost.RunUntil(() => UIManager.Instance.GetOpenWindow<UIGDPR>(EUIName.GDPR) != null, 1));
        Assert.True(UIManager.Instance.CheckTopWindow(EUIName.GDPR) && GameData.GetGDPR_Verify());
        return UIManager.Instance.GetOpenWindow<UIGDPR>(EUIName.GDPR);
    }

    [Fact]
    public void AnEuPlayerIsAskedAtLaunch_TimeStopsUntilAccepted()
    {
        var win = AskedAtLaunch();
        Assert.True(W2.Shown(win, "Page0") && !W2.Shown(win, "Page1"));
        // Asking stops time, so 5 s of running leaves the launch bar exactly where it was.
        Assert.Equal(0, Time.timeScale);
        var bar = UIManager.Instance.GetOpenWindow<UILaunchLoading>(EUIName.LaunchLoading).m_Slider;
        float filled = bar.value;
        EngineHost.Run(5);
        Assert.Equal(filled, bar.value);

        W2.Click(win, "Page0/Btn_Next");
        Assert.True(W2.Shown(win, "Page1") && !W2.Shown(win, "Page0"));
        EngineHost.SetApplicationFocus(false);   // leaving the app while asked
        // Losing focus while being asked, and then accepting, each leave their own value in
        // WindowTests.LastGdprCode: 4, then 3.
        Assert.Equal(4, WindowTests.LastGdprCode());
        W2.Click(win, "Page1/Btn_Accept");
        Assert.Equal(3, WindowTests.LastGdprCode());
        // Accepting restores timeScale to 1 and sets personalized consent; Level01 then loads
        // within 4 s and both consent windows close.
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(WJUtils.GDPRConsentStatus.PERSONALIZED, WJUtils.GDPRStatus);
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Level01", 4));
        Assert.False(W2.IsOpen(EUIName.GDPR) || W2.IsOpen(EUIName.GDPRTips));
        EngineHost.Run(1);
        // After accepting, the warning button stays hidden.
        Assert.False(UIManager.Instance.Btn_GDPRWarning.gameObject.activeSelf);
    }

    [Fact]
    public void AnEuPlayerWhoRefusesAnalyticsGetsTheTip_ThenTheWarningButtonOutsideLevels()
    {
        var win = AskedAtLaunch();
        W2.Click(win, "Page0/Btn_Next");
        W2.Click(win, "Page1/Btn_Next");
        // Switching the analytics toggle before accepting is the refusal that later brings up the
        // tips window.
        W2.Click(win, "Page2/Toggle_Analytics");
        W2.Click(win, "Page2/Btn_Accept");
        W2.Click(win, "Page3/Btn_Next");
        Assert.True(W2.IsOpen(EUIName.GDPRTips));

        // The tip stays over the first level until it closes itself; no button while a level plays.
        var button = UIManager.Instance.Btn_GDPRWarning.gameObject;
        // The tips window must close by itself within 6 s, with the level's game screen open
        // beneath it.
        Assert.True(EngineHost.RunUntil(() => !W2.IsOpen(EUIName.GDPRTips), 6));
        Assert.NotNull(Player.Window<UIGamePlay>(EUIName.GamePlay));
        EngineHost.Run(1);
        Assert.False(button.activeSelf);

        // Back at the menu, the warning button appears within a second; starting a level hides it
        // again.
        UIManager.Instance.ReturnMainMenu();
        var menu = Player.Wait<UIMainMenu>(EUIName.MainMenu);
        EngineHost.Run(1);
        Assert.True(button.activeSelf);
        Player.Click(menu, "Btn_Start");
        Player.Wait<UIGamePlay>(EUIName.GamePlay);
        EngineHost.Run(1);
        Assert.False(button.activeSelf);
    }

    [Fact]
    public void OpenLevelFollowsSavedProgressAndReloadsAGivenLevel()
    {
        // Starts from WindowManagerTests.Root instead of a full launch, so OpenLevel is driven
        // directly.
        WindowManagerTests.Root();
        // Opens the preloading window with a callback that calls OpenLevel, runs one frame, and
        // returns the active scene name; a null config means the level comes from saved progress.
        string Open(LevelConfig config = null)
        {
            UIManager.Instance.OpenWindow<UIPreloading>(EUIName.Preloading, w => w.OpenLevel(config));
            EngineHost.Frame();
            return SceneManager.GetActiveScene().name;
        }

        Assert.Equal("Level01", Open());
        // Saved index 2 loads the third scene, Level03, and records 2 as the last level played.
        GameData.SetLevelIndex(2);
        Assert.Equal("Level03", Open());
        Assert.Equal(2, GameData.GetLevelLastPlay());
        // Past the last level (5 levels): all cleared, so the last played one.
        GameData.SetLevelIndex(9);
        GameData.SetLevelLastPlay(3);
        // Last played 3 loads Level04; last played 7, out of range for five levels, falls back to
        // Level01 and resets the stored value to 0.
        Assert.Equal("Level04", Open());
        GameData.SetLevelLastPlay(7);
        Assert.Equal("Level01", Open());
        Assert.Equal(0, GameData.GetLevelLastPlay());

        // A given config wins over saved progress: the fifth entry loads Level05, becomes
        // CurrentLevel, and leaves the last played value at 0.
        var last = LevelSetting.Instance.Levels[4];
        Assert.Equal("Level05", Open(last));
        Assert.Same(last, GameManager.CurrentLevel);
        Assert.Equal(0, GameData.GetLevelLastPlay());
    }
}
