/*
 * Plays whole rounds through the Player helpers and checks the result window that a won or lost
 * level opens. It covers the coin payout and its counting display, the skin progress bar and
 * unlock window, the video-gated extra coins, hint and skip, the loss countdown that replays by
 * itself, and the interstitial that stops time. Each test starts with Player.Launch and reaches
 * the window through WinLevel or Finish("fail"). It then advances simulated time with
 * EngineHost.Run before reading labels, so every asserted text depends on how much time has
 * passed. Each test ends by requiring Player.Errors to be empty, so any error logged during the
 * round fails it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Job 6: the result window (UIGameOver), reached by playing a level (helpers in GamePlayTests.cs).</summary>
public class GameOverTests : GameTest
{
    [Fact]
    public void WinPaysCoinsCountingUpFourTimesByVideoAndContinues()
    {
        Player.Launch();
        Player.WinLevel();
        var over = Player.Window<UIGameOver>(EUIName.GameOver);
        // The coin label of the player info item inside the window is read as time runs, to watch
        // it count up.
        var counter = over.GetComponentInChildren<PlayerInfoItem>().Cur_Coin.Label_Num;
        // Right after the win the payout labels already hold their final figures: 20 paid and 80
        // offered for the video, four times 20. The saved total is already 20 and the saved skin
        // progress already 30, while the bar text still reads 0%.
        Assert.Equal("20", over.Label_Coin.text);
        Assert.Equal("80", over.Label_MoreCoin.text);
        Assert.Equal("0%", over.Label_SkinProgress.text);
        Assert.Equal(20, GameData.GetCoin());
        Assert.Equal(30, SkinManager.Instance.CurrentProgressValue);

        // The counter and the skin bar count up.
        EngineHost.Run(0.5f);
        // Half a second in, the counter sits strictly between the old and new totals; the range
        // leaves the exact count-up rate unchecked.
        Assert.InRange(int.Parse(counter.text), 1, 19);
        // After 1.25 s in all, both animations have finished: the text reads 30% and the fill is
        // 0.3, matching the saved progress of 30.
        EngineHost.Run(0.75f);
        Assert.Equal("20", counter.text);
        Assert.Equal("30%", over.Label_SkinProgress.text);
        Assert.Equal(0.3f, over.Im_SkinProgress.fillAmount, 3);

        // More coins: a video closed early pays nothing; a rewarded one pays four times, once.
        Player.ClickWithVideo(over, "Root_Win/Btn_MoreCoin", rewarded: false);
        // The unrewarded close leaves the total at 20 and keeps the button active, so the offer
        // can be tried again.
        Assert.Equal(20, GameData.GetCoin());
        Assert.True(over.Btn_MoreCoin.gameObject.activeSelf);
        Player.ClickWithVideo(over, "Root_Win/Btn_MoreCoin", rewarded: true);
        // 20 + 4 × 20 = 100, and the button hides, so the reward pays only once.
        Assert.Equal(100, GameData.GetCoin());
        Assert.False(over.Btn_MoreCoin.gameObject.activeSelf);

        Player.Click(over, "Root_Win/Btn_Continue");
        Player.Wait<UIGamePlay>(EUIName.GamePlay);
        Assert.Equal("Level02", SceneManager.GetActiveScene().name);
        // Unity's overloaded == reports a destroyed object as null; Assert.Null would not, because
        // the C# reference still exists.
        Assert.True(over == null);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void FullSkinProgressOpensTheUnlockWindowAndAReplayWinAddsNone()
    {
        Player.Launch();
        // Starting at 80 makes this win's 30 overflow the bar: 80 + 30 passes 100.
        SkinManager.Instance.AddProgress(80);
        Player.WinLevel();
        var over = Player.Window<UIGameOver>(EUIName.GameOver);
        // The bar first shows the old 80%, and the unlock window is not open yet; it waits for the
        // animation.
        Assert.Equal("80%", over.Label_SkinProgress.text);
        Assert.Null(Player.Window<UISkinUnlock>(EUIName.SkinUnlock));

        // 80 + 30 fills the bar: the unlock window opens for cloth02, the next skin is shown next, progress restarts.
        EngineHost.Run(1.1f);
        Assert.Equal("100%", over.Label_SkinProgress.text);
        Assert.NotNull(Player.Window<UISkinUnlock>(EUIName.SkinUnlock));
        // The analytics event of the popup carries the unlocked skin key in its v2 property.
        Assert.Equal("cloth02", MagicTavern.Events.Last(e => e.Name == "itemPopup").Properties["v2"]);
        Assert.Equal(2, SkinManager.Instance.ShowIndexValue);
        Assert.Equal(0, SkinManager.Instance.CurrentProgressValue);

        // A replayed, already cleared level shows the bar of the next skin without adding to it.
        Player.Click(over, "Root_Win/Btn_Replay");
        Player.Wait<UIGamePlay>(EUIName.GamePlay);
        Assert.Equal("Level01", SceneManager.GetActiveScene().name);
        Player.WinLevel();
        over = Player.Window<UIGameOver>(EUIName.GameOver);
        EngineHost.Run(1.1f);
        Assert.Equal("0%", over.Label_SkinProgress.text);
        Assert.Equal(0, SkinManager.Instance.CurrentProgressValue);
        Assert.Null(Player.Window<UISkinUnlock>(EUIName.SkinUnlock));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void LossReplaysByItselfAfterTenSecondsAndGiveUpReplaysAtOnce()
    {
        Player.Launch();
        // A failed finish opens the lose page; it neither advances the level index nor pays coins.
        Player.Finish("fail");
        var over = Player.Window<UIGameOver>(EUIName.GameOver);
        Assert.True(over.Root_Lose.activeSelf);
        Assert.False(over.Root_Win.activeSelf);
        Assert.True(over.Btn_Hint.gameObject.activeSelf);
        Assert.False(over.Btn_Skip.gameObject.activeSelf);
        Assert.Equal(0, GameData.GetLevelIndex());
        Assert.Equal(0, GameData.GetCoin());
        // The countdown starts at 10.
        Assert.Equal("10", over.Label_CountDown.text);

        // After 9.5 s the label reads 1 and no restart event has been logged yet.
        EngineHost.Run(9.5f);
        Assert.Equal("1", over.Label_CountDown.text);
        Assert.Equal(0, Player.Count(LionEvent.Name.LevelRestart));
        // The manager is captured before the automatic replay, so the == null check below proves
        // the scene was reloaded.
        var manager = GameManager.Instance;
        Player.Wait<UIGamePlay>(EUIName.GamePlay);
        Assert.True(manager == null);
        Assert.Equal("Level01", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Player.Count(LionEvent.Name.LevelRestart));

        Player.Finish("fail");
        Player.Click(Player.Window<UIGameOver>(EUIName.GameOver), "Root_Lose/Btn_GiveUp");
        // Wait is given 0.2f, against the ten-second countdown, which is what shows the give-up
        // replay is immediate.
        Player.Wait<UIGamePlay>(EUIName.GamePlay, 0.2f);
        // Both replays count as restarts, and the level index stays at 0 throughout.
        Assert.Equal(2, Player.Count(LionEvent.Name.LevelRestart));
        Assert.Equal(0, GameData.GetLevelIndex());
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void LossOffersTheHintOrTheSkipByVideo()
    {
        Player.Launch();
        Player.Finish("fail");
        var over = Player.Window<UIGameOver>(EUIName.GameOver);
        // The hint light flies onto the hint button.
        EngineHost.Run(2.1f);
        // After 2.1 s the hint light has been reparented under the hint button.
        Assert.Equal(over.Btn_Hint.transform, over.HintLightTrans.parent);

        // A plain click without a video shows only a floating tip and does not start the hint.
        Player.Click(over, "Root_Lose/Btn_Hint");
        Assert.NotNull(Player.Window<UIFloatingTips>(EUIName.FloatingTips));
        Player.ClickWithVideo(over, "Root_Lose/Btn_Hint", rewarded: true);
        var play = Player.Wait<UIGamePlay>(EUIName.GamePlay);
        Assert.Equal("Level01", SceneManager.GetActiveScene().name);
        // The hint replay: the first stage's puzzle begins with the hint showing, without the hint and skip buttons.
        EngineHost.Run(0.2f);
        Assert.True(GameManager.Instance.HintRoot.activeSelf);
        Assert.False(play.Btn_Hint.gameObject.activeSelf || play.Btn_Skip.gameObject.activeSelf);

        // A level without a hint offers the skip: unrewarded it stays, rewarded it clears the level and loads the next.
        GameManager.Instance.HintRoot = null;
        Player.Finish("fail");
        over = Player.Window<UIGameOver>(EUIName.GameOver);
        Assert.True(over.Btn_Skip.gameObject.activeSelf);
        Assert.False(over.Btn_Hint.gameObject.activeSelf || over.HintLightTrans.parent.gameObject.activeSelf);
        // The countdown holds while the video plays, and runs on once it closes unrewarded.
        WJUtils.RewardVideoReady = WJUtils.KeepAdOpen = true;
        Player.Click(over, "Root_Lose/Btn_Skip");
        // With the ad kept open, even 11 s leave the countdown at 10: the timer is held while the
        // video plays.
        EngineHost.Run(11);
        Assert.Equal("10", over.Label_CountDown.text);
        WJUtils.CloseAd();
        WJUtils.KeepAdOpen = false;
        // Once the ad is closed unrewarded, the countdown resumes, and 1.1 s later it reads 9.
        EngineHost.Run(1.1f);
        Assert.Equal("9", over.Label_CountDown.text);
        Assert.Equal(0, GameData.GetLevelIndex());
        Player.ClickWithVideo(over, "Root_Lose/Btn_Skip", rewarded: true);
        // The rewarded skip raises the saved level index to 1 before the next scene, Level02,
        // loads.
        Assert.Equal(1, GameData.GetLevelIndex());
        Player.Wait<UIGamePlay>(EUIName.GamePlay);
        Assert.Equal("Level02", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void InterstitialPausesTimeAndTheMenuRateAndShareButtons()
    {
        Player.Launch();
        GameData.SetGDPR_ADS(false);   // without ads consent the interstitial skips its cooldown
        // The interstitial is marked ready and kept open, so it shows on the win and stays up
        // until CloseAd.
        WJUtils.InterstitialReady = WJUtils.KeepAdOpen = true;
        Player.WinLevel();
        var over = Player.Window<UIGameOver>(EUIName.GameOver);
        // While the ad is up, timeScale is 0 and the mask button is shown.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Player.Shown(over, "Btn_TimeScaleMask"));
        // Running 1.5 s does not move the bar, because scaled time is stopped.
        EngineHost.Run(1.5f);
        Assert.Equal("0%", over.Label_SkinProgress.text);

        // The ad closes: time runs again.
        WJUtils.CloseAd();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Player.Shown(over, "Btn_TimeScaleMask"));
        EngineHost.Run(1.1f);
        // Once time runs again, the bar reaches 30% within 1.1 s.
        Assert.Equal("30%", over.Label_SkinProgress.text);

        // The rate button's target is read from EngineHost.lastOpenedURL.
        Player.Click(over, "Root_Win/Btn_Rate");
        Assert.Equal("market://details?id=com.example.puzzleapp", EngineHost.lastOpenedURL);
        Player.Click(over, "Root_Win/Btn_Share");
        // The share text counts the solved levels: one win gives 1.
        Assert.Equal("I've solved 1 levels in this brain puzzle game. Can you beat me?", NCUtils.Shared.Single().Text);

        // Going to the main menu leaves the next level, Level02, as the active scene and closes
        // the result window.
        Player.Click(over, "Btn_Main");
        Player.Wait<UIMainMenu>(EUIName.MainMenu);
        Assert.Equal("Level02", SceneManager.GetActiveScene().name);
        Assert.Null(Player.Window<UIGameOver>(EUIName.GameOver));
        Assert.Empty(Player.Errors);
    }
}
