/*
 * Checks the main menu reached after launch: whether the very first launch skips it, the chapter
 * labels and level dots, the sound, music and vibration switches and what they save, the skin red
 * point tied to coins, the platform-dependent privacy and contact buttons, share, the no-ads
 * purchase, and the debug tools. A plain Player.Launch goes straight into the level, so tests that
 * need the menu either return to it or launch with played: true. Platform and debug flags are
 * global, so each change sits in a try/finally that restores it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 7: the main menu (UIMainMenu), reached by launching the game (helpers in GamePlayTests.cs).</summary>
public class MainMenuTests : GameTest
{
    /// <summary>
    /// Returns null while the menu is not open, which the first test relies on.
    /// </summary>
    static UIMainMenu Menu => Player.Window<UIMainMenu>(EUIName.MainMenu);

    /// <summary>
    /// Reads the sprite name of every Image under the parent of the level point, in child order,
    /// one entry per dot.
    /// </summary>
    static string[] Dots(UIMainMenu menu) => menu.Obj_LevelPoint.transform.parent.GetComponentsInChildren<Image>().Select(i => i.sprite.name).ToArray();

    [Fact]
    public void VeryFirstLaunchGoesStraightIntoTheLevelAndLaterOnesStopAtTheMenu()
    {
        Player.Launch();
        Assert.Null(Menu);
        // The first run sets the first-play flag and logs exactly one level_start of type
        // MainStart.
        Assert.Equal(1, PlayerPrefs.GetInt("_FirstPlay_"));
        Assert.Equal(1, MagicTavern.Events.Count(e => e.Name == "level_start" && (int)e.Properties["v1"] == (int)MagicTavernHelper.LevelStartType.MainStart));

        UIManager.Instance.ReturnMainMenu();
        var menu = Player.Wait<UIMainMenu>(EUIName.MainMenu);
        Assert.Null(Player.Window<UIGamePlay>(EUIName.GamePlay));
        // Three dots, all with the same sprite, at the start of progress.
        Assert.Equal(new[] { "guanka2_01", "guanka2_01", "guanka2_01" }, Dots(menu));

        // Start: the menu goes and the level screen opens on the loaded level.
        Player.Click(menu, "Btn_Start");
        Player.Wait<UIGamePlay>(EUIName.GamePlay);
        Assert.True(menu == null);
        // Two level starts in all: one from the launch and one from this Start click.
        Assert.Equal(2, Player.Count(LionEvent.Name.LevelStart));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ChapterDotsSwitchesAndSkinRedPoint()
    {
        // Saved index 4 is level 5, which belongs to the second chapter, so the labels read 2 and
        // 3 and the first dot changes sprite.
        GameData.SetLevelIndex(4);
        GameData.SetCoin(799);
        Player.Launch(played: true);
        var menu = Menu;
        // Level 5 is in the second chapter, after level 4.
        Assert.Equal(new[] { "2", "3" }, menu.Label_ChapterIndex.Select(l => l.text));
        Assert.Equal(new[] { "guanka2_02", "guanka2_01" }, Dots(menu));
        Assert.False(menu.Btn_Debug.gameObject.activeSelf);
        Assert.True(menu.RedPoint_Skin.activeSelf);
        Assert.True(menu.Btn_Audio[1].gameObject.activeSelf && menu.Btn_BGM[1].gameObject.activeSelf && menu.Btn_Vibrate[1].gameObject.activeSelf);

        Player.Click(menu, "Btn_Setting");
        Assert.True(menu.Root_Setting.gameObject.activeSelf);
        // Index 1 of each switch pair is the "on" button; clicking it turns that setting off and
        // shows index 0 in its place.
        menu.Btn_Audio[1].onClick.Invoke();
        menu.Btn_BGM[1].onClick.Invoke();
        menu.Btn_Vibrate[1].onClick.Invoke();
        Assert.True(WJSound2D.MuteSoundEffect && WJSound2D.MuteBackground);
        Assert.False(GameData.GetVibrate());
        Assert.True(menu.Btn_Audio[0].gameObject.activeSelf && !menu.Btn_Audio[1].gameObject.activeSelf);
        Assert.True(menu.Btn_Vibrate[0].gameObject.activeSelf && !menu.Btn_Vibrate[1].gameObject.activeSelf);
        // Clicking index 0 of music turns it back on, so the settings saved for the next menu
        // differ per switch.
        menu.Btn_BGM[0].onClick.Invoke();
        Assert.False(WJSound2D.MuteBackground);

        // The next menu shows the saved switches; with every skin but the 800-coin one owned, 799 coins light no red point, 800 do.
        foreach (var key in new[] { "cloth02", "cloth03", "cloth04" }) SkinManager.Instance.AddSkin(key);
        UIManager.Instance.ReturnMainMenu();
        menu = Player.Wait<UIMainMenu>(EUIName.MainMenu);
        // The new menu restores what was saved: sound off, music on, vibration off.
        Assert.True(menu.Btn_Audio[0].gameObject.activeSelf && menu.Btn_BGM[1].gameObject.activeSelf && menu.Btn_Vibrate[0].gameObject.activeSelf);
        Assert.False(menu.RedPoint_Skin.activeSelf);
        GameData.SetCoin(1);
        UIManager.Instance.ReturnMainMenu();
        Assert.True(Player.Wait<UIMainMenu>(EUIName.MainMenu).RedPoint_Skin.activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void SkinsNoAdsShareAndThePlatformButtons()
    {
        Player.Launch(played: true);
        var menu = Menu;
        // Off the domestic mobile platform the privacy page and contact window are offered.
        Assert.True(menu.Btn_PrivacyCN.gameObject.activeSelf && menu.Btn_ContactCN.gameObject.activeSelf);
        Player.Click(menu, "Root_Setting/Btn_PrivacyCN");
        // Exactly one URL was opened by the privacy button.
        Assert.Equal("http://www.studio.example/showPrivacyPolicyZh", WJUtils.OpenedURLs.Single());
        Player.Click(menu, "Root_Setting/Btn_ContactCN");
        Assert.NotNull(Player.Window<UIContactUs>(EUIName.ContactUs));

        Player.Click(menu, "Btn_Share");
        Assert.Single(NCUtils.Shared);

        // No ads: an unpaid purchase changes nothing; a paid one removes ads with a tip.
        Player.Click(menu, "Btn_NoAds");
        Assert.False(GameData.GetNoAds());
        Assert.Null(Player.Window<UIFloatingTips>(EUIName.FloatingTips));
        // Setting the next purchase result to Success makes only the following click pay.
        IapManager.NextPurchaseResult = IapManager.IapResult.Success;
        Player.Click(menu, "Btn_NoAds");
        Assert.True(GameData.GetNoAds() && Common.IsAdsRemoved());
        Assert.Equal("Ads removed. Thanks for your support!", Player.Window<UIFloatingTips>(EUIName.FloatingTips).Label_Info.text);

        Player.Click(menu, "Btn_Skin");
        // One frame after the skin button, the menu is destroyed and the skin window is open.
        EngineHost.Frame();
        Assert.True(menu == null);
        Assert.NotNull(Player.Window<UISkin>(EUIName.Skin));

        GameSetting.AppPlatform = PlatformVersion.MOBILE;
        try
        {
            UIManager.Instance.ReturnMainMenu();
            menu = Player.Wait<UIMainMenu>(EUIName.MainMenu);
            // On the domestic mobile platform both buttons are hidden.
            Assert.False(menu.Btn_PrivacyCN.gameObject.activeSelf || menu.Btn_ContactCN.gameObject.activeSelf);
        }
        finally { GameSetting.AppPlatform = PlatformVersion.International; }
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void DebugButtonWithGmToolsAndClearDataStartsOverAtTheLevel()
    {
        // The GM flag is needed only while launching; finally resets it whatever the launch does.
        GameSetting.Test_ShowGMTools = true;
        try { Player.Launch(played: true); }
        finally { GameSetting.Test_ShowGMTools = false; }
        var menu = Menu;
        Assert.True(menu.Btn_Debug.gameObject.activeSelf);

        GameData.SetCoin(50);
        // Clearing data resets coins from 50 to 0.
        Player.Click(menu, "Btn_Debug/Btn_ClearData");
        Assert.Equal(0, GameData.GetCoin());
        Player.Click(menu, "Btn_Debug");
        EngineHost.Frame();
        Assert.True(menu == null);

        // Back from the debug screen the menu counts, with the data gone, as the very first one and goes into the level.
        Player.Click(Player.Window<UITest>(EUIName.Test), "Btn_Close");
        Player.Wait<UIGamePlay>(EUIName.GamePlay);
        Assert.Null(Menu);
        Assert.Empty(Player.Errors);
    }
}
