using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The player's side for the level and window tests: the game launched from ApplicationScene with
/// the example's scenes (group Default), its stages ended, its windows' buttons clicked.
/// </summary>
static class Player
{
    public static readonly List<string> Errors = new List<string>();

    // A fresh launch, run until the level screen (very first launch) or the main menu (played before) shows.
    public static void Launch(bool played = false)
    {
        Scenes.Register();
        Errors.Clear();
        Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) Errors.Add(text + stack); };
        if (played) PlayerPrefs.SetInt("_FirstPlay_", 1);
        WJUtils.ChannelName = "GOOGLE_PLAY";
        FB.Init();
        RemoteConfig.Inited = true;
        RemoteConfig.Values["confversion"] = "1050";
        EngineHost.LoadScene("ApplicationScene");
        Wait<UIWindowBase>(played ? EUIName.MainMenu : EUIName.GamePlay, 6);
    }

    public static T Window<T>(EUIName name) where T : UIWindowBase => UIManager.Instance.GetOpenWindow<T>(name);

    // Runs frames until the window is open (a level load takes a frame or two), then one more for its Start.
    public static T Wait<T>(EUIName name, float seconds = 1) where T : UIWindowBase
    {
        Assert.True(EngineHost.RunUntil(() => UIManager.Instance != null && Window<T>(name) != null, seconds), name + " not open");
        EngineHost.Frame();
        return Window<T>(name);
    }

    // The running stage's mode finishes with this result key: "" wins, "fail" loses in the example's stages.
    public static void Finish(string key = "")
    {
        Assert.True(EngineHost.RunUntil(() => Object.FindObjectsOfType<GModeBase>().Any(m => m.enabled), 1));   // past the stage's opening
        Object.FindObjectsOfType<GModeBase>().Single(m => m.enabled).End(key);
        EngineHost.Frame();
    }

    public static void WinLevel() { Finish(); Finish(); }

    public static void Click(Component window, string path) => window.transform.Find(path).GetComponent<Button>().onClick.Invoke();

    public static bool Shown(Component window, string path) => window.transform.Find(path).gameObject.activeSelf;

    public static int Count(string eventName) => FB.LoggedEvents.Count(e => e.Name == eventName);

    // A video that plays (and pays when rewarded); off again after the click.
    public static void ClickWithVideo(Component window, string path, bool rewarded)
    {
        WJUtils.RewardVideoReady = true;
        WJUtils.RewardVideoRewarded = rewarded;
        Click(window, path);
        WJUtils.RewardVideoReady = WJUtils.RewardVideoRewarded = false;
    }
}

/// <summary>Job 3: level play (GameManager and UIGamePlay).</summary>
public class GamePlayTests : GameTest
{
    [Fact]
    public void StagesRunInTurnAndOnlyTheWholeLevelWinSavesProgress()
    {
        Player.Launch();
        var play = Player.Window<UIGamePlay>(EUIName.GamePlay);
        Assert.Equal("Level01", SceneManager.GetActiveScene().name);
        Assert.Equal(2, play.Root_LevelPoint.childCount);
        Assert.True(play.Root_LevelPoint.GetChild(0).GetChild(0).gameObject.activeSelf);
        Assert.False(play.Root_LevelPoint.GetChild(1).GetChild(0).gameObject.activeSelf);
        Assert.Equal("Level 1", play.Label_Level.text);
        Assert.Equal("Hold all the buttons at once!", play.Label_Tips.text);
        Assert.Equal("tips_icon_4", play.Im_Tips.sprite.name);
        Assert.Equal(1, Player.Count(LionEvent.Name.LevelStart));
        // The first stage's puzzle begins after its opening: its tips and buttons show.
        Assert.False(play.Label_Tips.transform.parent.gameObject.activeSelf);
        EngineHost.Run(0.2f);
        Assert.True(play.Label_Tips.transform.parent.gameObject.activeSelf);
        Assert.True(play.Btn_Hint.gameObject.activeSelf && play.Btn_Skip.gameObject.activeSelf && play.Btn_Replay.gameObject.activeSelf);

        // Stage 0 won: stage 1 starts, its dot lights and its tips and buttons show; nothing saved yet.
        Player.Finish();
        Assert.Equal(1, GameManager.Instance.NowIndex);
        Assert.True(play.Root_LevelPoint.GetChild(1).GetChild(0).gameObject.activeSelf);
        Assert.True(play.Label_Tips.transform.parent.gameObject.activeSelf);
        Assert.True(play.Btn_Hint.gameObject.activeSelf && play.Btn_Skip.gameObject.activeSelf && play.Btn_Replay.gameObject.activeSelf);
        Assert.Equal(0, GameData.GetLevelIndex());
        Assert.Null(Player.Window<UIGameOver>(EUIName.GameOver));

        // A touch puts the tips away a second later.
        EngineHost.SetTouch(0, new Vector2(100, 100));
        EngineHost.Frame();
        EngineHost.EndTouch(0);
        EngineHost.Run(0.9f);
        Assert.True(play.Label_Tips.transform.parent.gameObject.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(play.Label_Tips.transform.parent.gameObject.activeSelf);

        // The last stage won: the level screen closes, progress moves to level 2.
        Player.Finish();
        Assert.True(play == null);
        Assert.Equal(1, GameData.GetLevelIndex());
        Assert.Equal(1, GameData.GetLevelLastPlay());
        Assert.Equal(1, Player.Count(LionEvent.Name.LevelComplete));
        Assert.True(Player.Window<UIGameOver>(EUIName.GameOver).Root_Win.activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void FirstClearOfTheLastLevelTracksAllLevelsCompleteAndAReplayDoesNot()
    {
        GameData.SetLevelIndex(4);
        Player.Launch();
        Assert.Equal("Level05", SceneManager.GetActiveScene().name);

        Player.WinLevel();
        Assert.Equal(1, Player.Count(LionEvent.Name.AllLevelsComplete));
        Assert.Equal(5, GameData.GetLevelIndex());
        Assert.Equal(0, GameData.GetLevelLastPlay());
        Assert.Equal(1, GameData.GetLevelClearTimes());

        // Replayed from the result window and won again: not a first clear, no clear counted.
        Player.Click(Player.Window<UIGameOver>(EUIName.GameOver), "Root_Win/Btn_Replay");
        Player.Wait<UIGamePlay>(EUIName.GamePlay);
        Assert.Equal("Level05", SceneManager.GetActiveScene().name);
        Player.WinLevel();
        Assert.Equal(1, Player.Count(LionEvent.Name.AllLevelsComplete));
        Assert.Equal(1, GameData.GetLevelClearTimes());
        Assert.Equal(2, Player.Count(LionEvent.Name.LevelComplete));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void HintSkipAndReplayButtons()
    {
        Player.Launch();
        Player.Finish();
        var play = Player.Window<UIGamePlay>(EUIName.GamePlay);

        // Hint: no video ready gives a tip; a watched video hides the button and shows the hint.
        Player.Click(play, "Btn_Hint");
        Assert.Equal("The video isn't ready yet. Please try again later.", Player.Window<UIFloatingTips>(EUIName.FloatingTips).Label_Info.text);
        Assert.False(GameManager.Instance.HintRoot.activeSelf);
        Player.ClickWithVideo(play, "Btn_Hint", rewarded: true);
        Assert.False(play.Btn_Hint.gameObject.activeSelf);
        Assert.True(GameManager.Instance.HintRoot.activeSelf);

        // Replay: counted as a fail, the same level loads again from stage 0.
        Player.Click(play, "Btn_Replay");
        Assert.Equal(1, Player.Count(LionEvent.Name.LevelFail));
        play = Player.Wait<UIGamePlay>(EUIName.GamePlay);
        Assert.Equal("Level01", SceneManager.GetActiveScene().name);
        Assert.Equal(0, GameManager.Instance.NowIndex);
        Assert.Equal(2, Player.Count(LionEvent.Name.LevelStart));

        // Skip: a video closed without reward keeps the level; a rewarded one saves it as cleared and loads the next.
        Player.Finish();
        Player.ClickWithVideo(play, "Btn_Skip", rewarded: false);
        EngineHost.Run(0.5f);
        Assert.Equal("Level01", SceneManager.GetActiveScene().name);
        Assert.Equal(0, GameData.GetLevelIndex());
        Player.ClickWithVideo(play, "Btn_Skip", rewarded: true);
        Assert.Equal(1, GameData.GetLevelIndex());
        Player.Wait<UIGamePlay>(EUIName.GamePlay);
        Assert.Equal("Level02", SceneManager.GetActiveScene().name);
        Assert.Equal("Level 2", UIGamePlay.Instance.Label_Level.text);
        Assert.Equal(3, Player.Count(LionEvent.Name.LevelStart));
        Assert.Empty(Player.Errors);
    }
}
