/*
 * Checks the real-name verification popup on the main menu in its two states. While the player is
 * unverified, the button asks the SDK to verify, and a success only promises the reward for the
 * next day. Once verification happened on an earlier day, the button pays the coins and the popup
 * stays away for good. Popup reopens the menu, so every call yields a new popup that reads the
 * saved state again.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RealNameTests : GameTest
{
    // The popup on the main menu of a player who has played before, the menu opened anew; Start runs on the next frame.
    static RealNameAuthentication Popup()
    {
        PlayerPrefs.SetInt("_FirstPlay_", 1);
        var ui = UIManager.Instance != null ? UIManager.Instance : WindowManagerTests.Root();
        // Closing before opening forces a new window, so a second Popup call in one test gets a
        // popup built from the current PlayerPrefs.
        ui.CloseWindow<UIMainMenu>(EUIName.MainMenu);
        ui.OpenWindow<UIMainMenu>(EUIName.MainMenu);
        EngineHost.Frame();
        return ui.GetOpenWindow<UIMainMenu>(EUIName.MainMenu).GetComponentInChildren<RealNameAuthentication>();
    }

    [Fact]
    public void Unverified_ButtonOpensVerification_VerifiedToday_RewardWaitsForTomorrow()
    {
        var popup = Popup();
        Assert.Equal("500", popup.RewardText.text);
        Assert.True(popup.tips.activeSelf);
        Assert.False(popup.getReward.activeSelf);
        popup.Button.onClick.Invoke();
        // Single throws unless exactly one SDK action was requested, and its key must be 8001.
        Assert.Equal(8001, WJUtils.CalledActions.Single().Key);

        WJUtils.realNameAuthenticationUIClose();   // the player leaves the SDK's page
        WJUtils.realNameAuthenticationSuceess();
        Assert.Equal(new[] { "明天登陆游戏即可领取奖励！" }, WJUtils.MessageBoxes);
        Assert.True(popup.tips.activeSelf);
        Assert.False(popup.getReward.activeSelf);
        // The certification event is tracked twice, "0" then "1", across the button press and the
        // success.
        Assert.Equal(new[] { "0", "1" }, Tracked.Of("certification"));

        var next = Popup();   // the next start, the same day
        Assert.True(next != null && next.tips.activeSelf && !next.getReward.activeSelf);
        WJUtils.realNameAuthenticationSuceess();
        // One new box from the second success shows that the first popup's handler did not run
        // again.
        Assert.Equal(2, WJUtils.MessageBoxes.Count);   // only the live popup answers
    }

    [Fact]
    public void VerifiedBeforeToday_ButtonTakesTheReward_ThenThePopupNeverShowsAgain()
    {
        PlayerPrefs.SetInt("IsAuthenticationSuccess", 1);
        // A success date of yesterday makes the reward claimable on this run.
        PlayerPrefs.SetString("AuthenticationSuccessDate", DateTime.Now.AddDays(-1).ToString());
        var popup = Popup();
        Assert.True(popup.getReward.activeSelf);
        Assert.False(popup.tips.activeSelf);
        popup.Button.onClick.Invoke();
        EngineHost.Frame();

        // Unity's overloaded == reports a destroyed component as null, so this shows the popup
        // destroyed itself within the frame.
        Assert.True(popup == null);
        Assert.Equal(new[] { "2" }, Tracked.Of("certification"));
        Assert.Equal(500, GameData.GetCoin());
        var again = Popup();
        EngineHost.Frame();
        // The reopened menu also drops its popup, and the coin total stays at 500, so the reward
        // is paid only once.
        Assert.True(again == null);
        Assert.Equal(500, GameData.GetCoin());
    }
}
