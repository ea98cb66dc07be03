/*
 * Tests UIManager on a UI built by Root: its window stacking by depth, closing, floating tips, the
 * return to the main menu and the game share. Root sets the game mode and registers the level
 * scenes, then adds a SkinManager and instantiates the UIRoot prefab, and each test starts from
 * the returned UIManager.Instance. The share test swaps the persistent data path for a temporary
 * folder and restores it in its finally block, so other tests keep the old path.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Job 11: UIManager opens, stacks and closes windows, floats tips, returns to the menu and shares.</summary>
public class WindowManagerTests : GameTest
{
    // The UI root and the level scenes of group Default, with the skin data that the main menu reads.
    internal static UIManager Root()
    {
        GameData.InitABType(GameData.GameModeType.Mode_Default);
        Scenes.Register();
        new GameObject("App").AddComponent<SkinManager>();
        Object.Instantiate(Resources.Load("UI/UIRoot"));
        return UIManager.Instance;
    }

    [Fact]
    public void WindowsStackTenAboveTheTopAndCloseAllKeepsTheGdprTip()
    {
        var ui = Root();
        ui.OpenWindow<UIPreloading>(EUIName.Preloading);
        ui.OpenWindow<UIGDPRTips>(EUIName.GDPRTips);
        ui.OpenWindow<UIContactUs>(EUIName.ContactUs);
        var preloading = ui.GetOpenWindow<UIPreloading>(EUIName.Preloading);
        var tip = ui.GetOpenWindow<UIGDPRTips>(EUIName.GDPRTips);
        // Each new window sits 10 above the current top: Preloading 50, GDPRTips 60, ContactUs 70.
        Assert.Equal(new[] { 50, 60, 70 }, new UIWindowBase[] { preloading, tip, ui.GetOpenWindow<UIContactUs>(EUIName.ContactUs) }.Select(w => w.Depth));
        Assert.Same(ui.m_RootWindow, preloading.transform.parent);
        Assert.True(ui.CheckTopWindow(EUIName.ContactUs));

        // A closed window no longer counts for the top or the depth.
        ui.CloseWindow<UIContactUs>(EUIName.ContactUs);
        Assert.Null(ui.GetOpenWindow<UIContactUs>(EUIName.ContactUs));
        Assert.True(ui.CheckTopWindow(EUIName.GDPRTips));
        // After the close the top is GDPRTips at 60, so the reopened ContactUs gets 60 + 10 = 70
        // again.
        ui.OpenWindow<UIContactUs>(EUIName.ContactUs);
        Assert.Equal(70, ui.GetOpenWindow<UIContactUs>(EUIName.ContactUs).Depth);

        // CloseAllWindow spares the GDPR tip. The frame that follows runs before the checks, and
        // the current depth then falls back to the tip's 60.
        ui.CloseAllWindow();
        EngineHost.Frame();
        Assert.Null(ui.GetOpenWindow<UIPreloading>(EUIName.Preloading));
        Assert.Null(ui.GetOpenWindow<UIContactUs>(EUIName.ContactUs));
        Assert.True(ui.CheckTopWindow(EUIName.GDPRTips));
        Assert.Equal(60, ui.GetCurrentWindowDepth());

        // A floating tip shows its text on top, then closes itself when its clip ends.
        ui.CreatFloatingTips("Saved");
        var floating = ui.GetOpenWindow<UIFloatingTips>(EUIName.FloatingTips);
        Assert.Equal("Saved", floating.Label_Info.text);
        // Stacked like any window, the tip gets 60 + 10 = 70.
        Assert.Equal(70, floating.Depth);
        Assert.True(ui.CheckTopWindow(EUIName.FloatingTips));
        EngineHost.Run(1.6f);
        Assert.Null(ui.GetOpenWindow<UIFloatingTips>(EUIName.FloatingTips));
        // Comparing with null uses Unity's equality, which is true once the tip's object is
        // destroyed.
        Assert.True(floating == null);
    }

    [Fact]
    public void ReturnMainMenuLoadsTheSavedLevelThenOpensTheMenuOrHandsOver()
    {
        var ui = Root();
        GameData.SetLevelIndex(1);

        bool handedOver = false;
        // The Preloading window opens at once, and the saved level index 1 loads as Level02 a
        // frame later. Because a callback is given, the callback runs and no main menu opens.
        ui.ReturnMainMenu(() => handedOver = true);
        Assert.True(ui.CheckTopWindow(EUIName.Preloading));
        EngineHost.Frame();
        Assert.Equal("Level02", SceneManager.GetActiveScene().name);
        Assert.True(handedOver);
        Assert.Null(ui.GetOpenWindow<UIPreloading>(EUIName.Preloading));
        Assert.Null(ui.GetOpenWindow<UIMainMenu>(EUIName.MainMenu));

        // The hand-over is used once: the next return opens the main menu (of a player who has played).
        handedOver = false;
        // The played flag makes the second return open the main menu that a returning player sees.
        PlayerPrefs.SetInt("_FirstPlay_", 1);
        ui.ReturnMainMenu();
        EngineHost.Frame();
        Assert.False(handedOver);
        Assert.True(ui.CheckTopWindow(EUIName.MainMenu));
    }

    [Fact]
    public void GameShareWritesTheIconOnceAndSharesIt()
    {
        string old = EngineHost.persistentDataPath;
        string dir = Directory.CreateTempSubdirectory("share").FullName;
        EngineHost.persistentDataPath = dir;
        try
        {
            string png = dir + "/_ShareIcon.png";
            GameData.SetLevelIndex(3);   // three levels cleared
            UIManager.GameShare();
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png).Take(4));
            var share = Assert.Single(NCUtils.Shared);
            Assert.Equal(png, share.ImagePath);
            Assert.Equal("market://details?id=com.example.puzzlegame", share.Url);
            Assert.StartsWith("I've solved 3 levels", share.Text);

            // The icon is written only when the file is missing, so this one byte survives. The
            // share still runs again, which brings the count to 2.
            File.WriteAllBytes(png, new byte[] { 1 });
            UIManager.GameShare();
            Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(png));
            Assert.Equal(2, NCUtils.Shared.Count);
        }
        finally
        {
            EngineHost.persistentDataPath = old;
            Directory.Delete(dir, true);
        }
    }
}
