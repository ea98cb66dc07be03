using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RealNameTests : GameTest
{
    // The popup as a scene holds it: its button, reward label and the two state objects; Start runs on the next frame.
    static RealNameAuthentication Popup()
    {
        var go = new GameObject("RealName");
        var popup = go.AddComponent<RealNameAuthentication>();
        popup.Button = go.AddComponent<Button>();
        popup.RewardText = new GameObject("Reward").AddComponent<Text>();
        popup.getReward = new GameObject("GetReward");
        popup.tips = new GameObject("Tips");
        foreach (var child in new[] { popup.RewardText.gameObject, popup.getReward, popup.tips }) child.transform.SetParent(go.transform);
        EngineHost.Frame();
        return popup;
    }

    [Fact]
    public void Unverified_ButtonOpensVerification_VerifiedToday_RewardWaitsForTomorrow()
    {
        var popup = Popup();
        Assert.Equal("500", popup.RewardText.text);
        Assert.True(popup.tips.activeSelf);
        Assert.False(popup.getReward.activeSelf);
        popup.Button.onClick.Invoke();
        Assert.Equal(8001, WJUtils.CalledActions.Single().Key);

        WJUtils.realNameAuthenticationUIClose();   // the player leaves the SDK's page
        WJUtils.realNameAuthenticationSuceess();
        Assert.Equal(new[] { "明天登陆游戏即可领取奖励！" }, WJUtils.MessageBoxes);
        Assert.True(popup.tips.activeSelf);
        Assert.False(popup.getReward.activeSelf);
        Assert.Equal(new[] { "0", "1" }, Tracked.Of("certification"));

        UnityEngine.Object.Destroy(popup.gameObject);  // the next start, the same day
        var next = Popup();
        Assert.True(next != null && next.tips.activeSelf && !next.getReward.activeSelf);
        WJUtils.realNameAuthenticationSuceess();
        Assert.Equal(2, WJUtils.MessageBoxes.Count);   // only the live popup answers
    }

    [Fact]
    public void VerifiedBeforeToday_ButtonTakesTheReward_ThenThePopupNeverShowsAgain()
    {
        PlayerPrefs.SetInt("IsAuthenticationSuccess", 1);
        PlayerPrefs.SetString("AuthenticationSuccessDate", DateTime.Now.AddDays(-1).ToString());
        var popup = Popup();
        Assert.True(popup.getReward.activeSelf);
        Assert.False(popup.tips.activeSelf);
        popup.Button.onClick.Invoke();
        EngineHost.Frame();

        Assert.True(popup == null);
        Assert.Equal(new[] { "2" }, Tracked.Of("certification"));
        var again = Popup();
        EngineHost.Frame();
        Assert.True(again == null);
    }
}
