/*
 * Tests the progress that GameData and LevelDataManager save: coin changes and their listener, the
 * level index that only moves forward, the daily login count, the A/B group choice, GDPR flags,
 * the key cap, and ad counters that log Facebook events at set counts. Facebook events are only
 * expected after FacebookOn sets the GOOGLE_PLAY channel and initialises the SDK. Tests that check
 * events read the names from the recorded list in the order they were logged. The last test uses
 * Launch twice to show that per-level stats outlive a fresh manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;
using Mode = GameData.GameModeType;

// JOBS.md 17: GameData and LevelDataManager keep the player's progress in PlayerPrefs.
public class SaveDataTests : GameTest
{
    /// <summary>
    /// The channel is set before FB.Init, so the tracking calls that follow have an initialised SDK
    /// to log to.
    /// </summary>
    static void FacebookOn() { WJUtils.ChannelName = "GOOGLE_PLAY"; FB.Init(); }
    static string[] Events() => FB.LoggedEvents.Select(e => e.Name).ToArray();
    /// <summary>
    /// Formats year-month-day without zero padding, so a month of 3 is written as 3, not 03.
    /// </summary>
    static string Day(int offset) { var d = DateTime.Today.AddDays(offset); return $"{d.Year}-{d.Month}-{d.Day}"; }

    // A launch as ApplicationScene makes it: the last run's manager is gone and PlayerPrefs is read from its file again.
    static LevelDataManager Launch()
    {
        // The old manager's object is destroyed so the new one starts as a new run instead of
        // finding an existing Instance.
        if (LevelDataManager.Instance) UnityEngine.Object.Destroy(LevelDataManager.Instance.gameObject);
        EngineHost.persistentDataPath = Application.persistentDataPath;
        var manager = new GameObject("ApplicationScene").AddComponent<LevelDataManager>();
        // One frame lets the new manager run its startup and load saved stats before the test uses
        // it.
        EngineHost.Frame();
        return manager;
    }

    [Fact]
    public void CoinsAddOrSetAndTellTheListeners()
    {
        var told = new List<(int, Vector3?)>();
        GameData.OnCoinUpdate = (total, from) => told.Add((total, from));
        GameData.SetCoin(50);
        GameData.SetCoin(-20, Vector3.one);
        // Trace: 50 is added to 0 to give 50, then -20 gives 30 with the origin passed through,
        // then false as the third argument sets the total to 7 instead of adding.
        GameData.SetCoin(7, null, false);
        GameData.OnCoinUpdate = null;
        Assert.Equal(7, GameData.GetCoin());
        Assert.Equal(new (int, Vector3?)[] { (50, null), (30, Vector3.one), (7, null) }, told);
    }

    [Fact]
    public void LevelIndexOnlyMovesForwardAndEachMilestoneFiresOnce()
    {
        FacebookOn();
        GameData.SetLevelIndex(4);   // the last of the five levels
        GameData.SetLevelIndex(2);
        Assert.Equal(4, GameData.GetLevelIndex());
        GameData.SetLevelIndex(9);   // level 10
        GameData.SetLevelIndex(10);
        Assert.Equal(10, GameData.GetLevelIndex());
        // Each milestone logs exactly once: index 4 gives completed_all_levels and index 9 gives
        // level_achieved_10, while index 10 adds nothing.
        Assert.Equal(new[] { "completed_all_levels", "level_achieved_10" }, Events());
    }

    [Fact]
    public void LoginCountsEachNewDayAndRetentionFiresOnItsDay()
    {
        FacebookOn();
        GameData.SetLogin();
        // The award flag is set after the first login so the later new-day login can be seen to
        // clear it.
        GameData.SetLoginAwardGet(true);
        GameData.SetLogin();   // again the same day
        GameData.Track_AF_Login();
        Assert.Equal(1, GameData.GetLoginDays());
        Assert.True(GameData.GetLoginAwardGet());
        Assert.Equal(DateTime.Today, GameData.GetLoginDate());
        // Moving both dates back makes the next SetLogin a new day and puts Track_AF_Login on day
        // 3 since the first login.
        foreach (var key in new[] { "FirstLoginDate", "LoginDate" }) PlayerPrefs.SetString(key, Day(-3));   // three days on
        GameData.SetLogin();
        GameData.Track_AF_Login();
        // A second call on the same day must not log d3_retained again.
        GameData.Track_AF_Login();
        Assert.Equal(2, GameData.GetLoginDays());
        Assert.False(GameData.GetLoginAwardGet());
        Assert.Equal(new[] { "d3_retained" }, Events());
    }

    [Fact]
    public void ABGroupingFollowsTheTestFlagTheInstallAndTheDeviceId()
    {
        GameData.InitABType();
        // With the test flag off, every install gets Mode_Default with version 1050.
        Assert.Equal((Mode.Mode_Default, "1050"), (GameData.ABGameType, GameData.Version_ABTest));
        GameData.SetUserABTest(true);
        // Each device id must always map to its paired group, so the grouping is fixed for a given
        // id.
        foreach (var (uid, group) in new[] { ("a0000003", Mode.Mode_Default), ("a0000004", Mode.Mode_B), ("a0000005", Mode.Mode_C) })
        {
            PlayerPrefs.SetString("WJUtils_DeviceUID", uid);   // the device id the SDK keeps
            GameData.InitABType();
            Assert.Equal(group, GameData.ABGameType);
        }
        Assert.Equal("1052", GameData.Version_ABTest);
        MagicTavernHelper.TriggerAppStartEvent();   // installed, but no A/B version stored: an old user
        GameData.InitABType();
        Assert.Equal((Mode.Mode_OldUser, "1053"), (GameData.ABGameType, GameData.Version_ABTest));
        // Once the A/B version is stored, the install is no longer old, and the device id left
        // from the loop gives Mode_C again.
        GameData.SetABInitVersion();
        GameData.InitABType();
        Assert.Equal(Mode.Mode_C, GameData.ABGameType);
        // An explicit mode overrides both the flag and the device id, and restores version 1050.
        GameData.InitABType(Mode.Mode_Default);
        Assert.Equal((Mode.Mode_Default, "1050"), (GameData.ABGameType, GameData.Version_ABTest));
    }

    [Fact]
    public void GdprKeyCapAndAdCountersKeepTheirRules()
    {
        Assert.True(GameData.GetGDPR_Analytics() && GameData.GetGDPR_ADS());   // allowed until refused
        GameData.SetGDPR_ADS(false);
        GameData.InitGDPRState();   // not an EU user: the SDK is told nothing
        Assert.Equal(WJUtils.GDPRConsentStatus.UNKNOWN, WJUtils.GDPRStatus);
        // For an EU user with ads refused, the SDK status becomes NON_PERSONALIZED.
        GameData.SetGDPR_EUUser(1);
        GameData.InitGDPRState();
        Assert.Equal(WJUtils.GDPRConsentStatus.NON_PERSONALIZED, WJUtils.GDPRStatus);
        GameData.SetOwnKey(5);
        // Setting 5 keys is capped at 3.
        Assert.Equal(3, GameData.GetOwnKey());
        FacebookOn();
        // Rewarded watches and clicks log at counts 5 and 15, and interstitials log at 10 and 25,
        // so the expected order follows the loop: i=4, i=9, i=14, i=24.
        for (int i = 0; i < 25; i++)
        {
            GameData.Track_AF_WatchInterTimes();
            if (i < 15) { GameData.Track_AF_WatchVideoTimes(); GameData.Track_AF_ClickVideoTimes(); }
        }
        Assert.Equal(new[] { "watch_rewarded_5", "click_reward_5", "watch_inter_10", "watch_rewarded_15", "click_reward_15", "watch_inter_25" }, Events());
    }

    [Fact]
    public void LevelStatsSurviveANewRun()
    {
        // A fresh temporary folder keeps this test's save file apart from other runs.
        EngineHost.persistentDataPath = Directory.CreateTempSubdirectory("savedata").FullName;
        var stats = Launch();
        for (int i = 0; i < 3; i++) stats.AddPlayTimes(2);
        stats.AddReviveTimes(2);
        stats.AddHintTimes(2);
        stats.AddHintTimes(2);
        stats.AddBonusLevelPlayed("bonus1");
        Assert.Equal(0, stats.GetFirstClearTimes(2));   // shown only once cleared
        stats.SetLevelClear(2);
        stats.AddPlayTimes(2);   // saves the clear with it
        stats = Launch();
        stats.AddReviveTimes(2);   // after the first clear these no longer count
        stats.AddHintTimes(2);
        Assert.Equal(4, stats.GetTotalTimes(2));
        // First-clear counts are frozen at the clear: three plays, one revive and two hints before
        // it. The fourth play and the later revive and hint only change the totals.
        Assert.Equal(3, stats.GetFirstClearTimes(2));
        Assert.Equal(1, stats.GetFirstClearReviveTimes(2));
        Assert.Equal(2, stats.GetFirstClearHintTimes(2));
        Assert.True(stats.GetBonusLevelPlayed("bonus1"));
        // A level never played reads 0.
        Assert.Equal(0, stats.GetTotalTimes(3));
    }
}
