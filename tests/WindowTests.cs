/*
 * Opens the game's windows through UIManager and clicks them as a player would. It checks the
 * settings, tracked events and window state each action leaves. W2 supplies the shared steps: Root
 * loads the UIRoot prefab only while no UIManager exists, Open passes an optional setup callback
 * to OpenWindow and returns the window by name, and Click fails when nothing handles the click.
 * Deadlines are checked by running EngineHost for set spans on either side of them.
 */
using System.Linq;
using NodeCanvas.Custom;
using NodeCanvas.DialogueTrees;
using UI.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Opening windows as the game does and clicking them as a player would.
static class W2
{
    public static UIManager Root()
    {
        // Instantiating the prefab creates UIManager.Instance, so later calls reuse that root.
        if (UIManager.Instance == null) Object.Instantiate(Resources.Load("UI/UIRoot"));
        return UIManager.Instance;
    }
    public static T Open<T>(EUIName name, System.Action<T> open = null) where T : UIWindowBase
    {
        Root().OpenWindow(name, open);
        // Null when no window of that type is open under the name.
        return UIManager.Instance.GetOpenWindow<T>(name);
    }
    public static bool IsOpen(EUIName name) => UIManager.Instance.GetOpenWindow<UIWindowBase>(name) != null;
    /// <summary>
    /// activeInHierarchy counts a child of a hidden parent as not shown. A missing path throws,
    /// because Find gives null.
    /// </summary>
    public static bool Shown(Component win, string path) => win.transform.Find(path).gameObject.activeInHierarchy;
    public static void Click(Component win, string path) => Click(win.transform.Find(path));
    /// <summary>
    /// Execute returns false when no click handler is on the object, which fails the assertion with
    /// the target's name.
    /// </summary>
    public static void Click(Component target) =>
        Assert.True(ExecuteEvents.Execute(target.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler), target.name + " takes no click");
}

// Jobs 9, 10, 12, 13 and 14: settings, GDPR, the small windows, the bubbles and the player info bar.
public class WindowTests : GameTest
{
    /// <summary>
    /// Last throws if no gdpr event has been recorded.
    /// </summary>
    internal static int LastGdprCode() => (int)MagicTavern.Events.Last(e => e.Name == "gdpr").Properties["v1"];

    [Fact]
    public void Setting_SwitchesRestorePrivacyAndBackToMenu()
    {
        // Effects start muted, so AudioOff shows. Clicking each shown button flips its switch and
        // swaps which button of the pair shows.
        WJSound2D.MuteSoundEffect = true;
        var win = W2.Open<UISetting>(EUIName.Setting);
        EngineHost.Frame();
        Assert.True(W2.Shown(win, "Btn_AudioOff") && !W2.Shown(win, "Btn_AudioOn"));
        Assert.True(W2.Shown(win, "Btn_BGMOn") && W2.Shown(win, "Btn_VibrateOn"));

        W2.Click(win, "Btn_AudioOff");
        W2.Click(win, "Btn_BGMOn");
        W2.Click(win, "Btn_VibrateOn");
        Assert.False(WJSound2D.MuteSoundEffect);
        Assert.True(WJSound2D.MuteBackground);
        Assert.False(GameData.GetVibrate());
        Assert.True(W2.Shown(win, "Btn_AudioOn") && W2.Shown(win, "Btn_BGMOff") && W2.Shown(win, "Btn_VibrateOff"));

        // another product restored: the tip only; the no-ads product: ads removed
        IapManager.RestorableSkus.Add("coins_pack");
        W2.Click(win, "Btn_Restore");
        Assert.False(Common.IsAdsRemoved());
        Assert.Equal(LocalizationSetting.Instance.GetString("1053"), UIManager.Instance.GetOpenWindow<UIFloatingTips>(EUIName.FloatingTips).Label_Info.text);
        IapManager.RestorableSkus.Add("st20200616phonoads");
        W2.Click(win, "Btn_Restore");
        Assert.True(Common.IsAdsRemoved());

        W2.Click(win, "Btn_Privacy");
        // Single also checks that exactly one URL was opened.
        Assert.Contains("privacy", WJUtils.OpenedURLs.Single());

        W2.Click(win, "Btn_Close");
        // Closing the settings returns to the main menu.
        Assert.False(W2.IsOpen(EUIName.Setting));
        Assert.True(W2.IsOpen(EUIName.MainMenu));
    }

    [Fact]
    public void Gdpr_RefusingAds_ConfirmPage_TipClosesItself_WarningButtonReopens()
    {
        W2.Root();
        EngineHost.Frame();   // the root's own consent wait has passed a player outside the EU
        GameData.SetGDPR_EUUser(1);
        // The player is marked as an EU user, and consent opens at page 0. Pages 0 and 1 only lead
        // on, and page 2 starts with both switches on.
        UIManager.Instance.OpenGDPRWin(0);
        var win = UIManager.Instance.GetOpenWindow<UIGDPR>(EUIName.GDPR);
        W2.Click(win, "Page0/Btn_Next");
        W2.Click(win, "Page1/Btn_Next");
        Assert.True(win.Toggle_Ads.isOn && win.Toggle_Analytics.isOn && W2.Shown(win, "Page2/Toggle_Ads/On"));

        W2.Click(win, "Page2/Toggle_Ads");
        Assert.True(W2.Shown(win, "Page2/Toggle_Ads/Off") && !W2.Shown(win, "Page2/Toggle_Ads/On"));
        W2.Click(win, "Page2/Btn_Accept");   // a refusal asks again
        Assert.True(W2.Shown(win, "Page3"));
        W2.Click(win, "Page3/Btn_Accept");   // back to the switches
        Assert.True(W2.Shown(win, "Page2") && !win.Toggle_Ads.isOn);
        W2.Click(win, "Page2/Btn_Accept");
        W2.Click(win, "Page3/Btn_Next");     // keep the refusal
        Assert.False(W2.IsOpen(EUIName.GDPR));
        // Refusing ads keeps analytics, records a gdpr event with v1 of 1, sets non-personalized
        // consent and leaves time scale at 1.
        Assert.False(GameData.GetGDPR_ADS());
        Assert.True(GameData.GetGDPR_Analytics());
        Assert.Equal(1, LastGdprCode());
        Assert.Equal(WJUtils.GDPRConsentStatus.NON_PERSONALIZED, WJUtils.GDPRStatus);
        Assert.Equal(1, Time.timeScale);

        // While the tip shows, the warning button stays hidden. Just after 5 seconds the tip
        // closes itself and the button appears.
        Assert.True(W2.IsOpen(EUIName.GDPRTips));
        EngineHost.Frame();
        Assert.False(UIManager.Instance.Btn_GDPRWarning.gameObject.activeSelf);
        EngineHost.Run(5.1f);
        Assert.False(W2.IsOpen(EUIName.GDPRTips));
        Assert.True(UIManager.Instance.Btn_GDPRWarning.gameObject.activeSelf);

        // The warning button reopens consent straight at page 2 with the refusal kept, and hides
        // itself.
        W2.Click(UIManager.Instance.Btn_GDPRWarning);
        win = UIManager.Instance.GetOpenWindow<UIGDPR>(EUIName.GDPR);
        Assert.True(W2.Shown(win, "Page2") && !win.Toggle_Ads.isOn);
        Assert.False(UIManager.Instance.Btn_GDPRWarning.gameObject.activeSelf);
    }

    [Fact]
    public void MessageBox_ModalWaitsForOK_FloatingReusesTheBoxAndFades()
    {
        // The modal box's button shows text 1016. The box stays open after 3 seconds, until
        // Btn_Sure is clicked.
        var box = W2.Open<UIMessageBox>(EUIName.MessageBox, w => w.Open("Hello"));
        Assert.Equal("Hello", box.Text_Info.text);
        Assert.Equal(LocalizationSetting.Instance.GetString("1016"), box.Text_Btn.text);
        EngineHost.Run(3);
        W2.Click(box, "Btn_Sure");
        Assert.False(W2.IsOpen(EUIName.MessageBox));
        EngineHost.Frame();

        // Floating messages reuse the one MessageBox window. The second replaces the text, hides
        // the mask and button, and restarts the timer.
        UIMessageBox.CreatFloat("one");
        EngineHost.Run(0.5f);
        UIMessageBox.CreatFloat("two");
        box = UIManager.Instance.GetOpenWindow<UIMessageBox>(EUIName.MessageBox);
        Assert.Equal("two", box.Text_Info.text);
        Assert.False(box.Im_mask.gameObject.activeSelf || box.Btn_Sure.gameObject.activeSelf);
        EngineHost.Run(1.2f);   // the latest message restarted the timer
        Assert.True(W2.IsOpen(EUIName.MessageBox));
        // At 1.2 seconds after the second message the box is part faded, and by 1.6 seconds it has
        // closed.
        Assert.InRange(box.GetComponent<CanvasGroup>().alpha, 0.01f, 0.99f);
        EngineHost.Run(0.4f);
        Assert.False(W2.IsOpen(EUIName.MessageBox));
    }

    [Fact]
    public void NetWarning_StaysWhileOffline_ClosesWhenOnline()
    {
        // Offline, the warning stays open for 2 seconds. It closes on the first frame with carrier
        // data reachable.
        EngineHost.internetReachability = NetworkReachability.NotReachable;
        W2.Open<UINetWarning>(EUIName.NetWarning);
        EngineHost.Run(2);
        Assert.True(W2.IsOpen(EUIName.NetWarning));
        EngineHost.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        EngineHost.Frame();
        Assert.False(W2.IsOpen(EUIName.NetWarning));
    }

    [Fact]
    public void ContactUs_Closes()
    {
        var win = W2.Open<UIContactUs>(EUIName.ContactUs);
        W2.Click(win, "Btn_Close");
        Assert.False(W2.IsOpen(EUIName.ContactUs));
    }

    [Fact]
    public void DebugScreen_CyclesABType_TogglesHint_AddsMoney_JumpsToLevel()
    {
        // The AB type is global, so it is put back in finally and other tests never see the debug
        // choice.
        var before = GameData.ABGameType;
        try
        {
            GameData.SetTestModeABType(GameData.GameModeType.Mode_OldUser);
            var win = W2.Open<UITest>(EUIName.Test);
            EngineHost.Frame();
            W2.Click(win, "Btn_ABTest");   // the last type wraps to the first
            Assert.Equal(GameData.GameModeType.Mode_Default, GameData.ABGameType);
            // Each AB type has its own level list: here Mode_Default begins with Level01 and
            // Mode_B with Level02.
            Assert.Equal("Level01", LevelSetting.Instance.Levels[0].SceneName);
            W2.Click(win, "Btn_ABTest");
            Assert.Equal(GameData.GameModeType.Mode_B, GameData.ABGameType);
            Assert.Equal($"{GameData.Version_ABTest}-Mode_B", win.Label_GM_ABTest.text);
            Assert.Equal("Level02", LevelSetting.Instance.Levels[0].SceneName);   // Mode_B's levels

            W2.Click(win, "Btn_HintNoVideo");
            Assert.True(GameSetting.GM_HintNoVideo);
            Assert.Equal("HintNoVideo: True", win.Label_GM_HintNoVideo.text);
            W2.Click(win, "Btn_HintNoVideo");
            Assert.False(GameSetting.GM_HintNoVideo);

            W2.Click(win, "Btn_Money");
            Assert.Equal(10000, GameData.GetCoin());

            win.Input_GM_Level.onEndEdit.Invoke("999");   // past the last level: the last one
            Assert.Equal(LevelSetting.Instance.Levels.Count - 1, GameManager.CurrentLevel.Index);
            Assert.False(W2.IsOpen(EUIName.Test));
            // Jumping to a level closes the debug window and opens Preloading.
            Assert.True(W2.IsOpen(EUIName.Preloading));
        }
        finally { GameData.SetTestModeABType(before); }
    }

    static LocalizatoinConfig Say(string text)
    {
        // The same text goes into both languages, so the bubble shows it whichever language is
        // set.
        var config = ScriptableObject.CreateInstance<LocalizatoinConfig>();
        config.English = config.Chinese = text;
        return config;
    }

    [Fact]
    public void Bubbles_DialogTypesThenChoiceFollowsThePickedBranch()
    {
        var ctl = new GameObject("Stage").AddComponent<DialogueTreeController>();
        var tree = ctl.graph;
        var hi = tree.AddNode<ActionNode>();
        hi.action = new Dialog { dialogText = Say("Hi!"), overDelay = 0 };
        var choice = tree.AddNode<BranchChoiceNode>();
        // The choice node gets two empty branch choices before its two connections: the first
        // leads to Left, the second to DialogHide.
        JsonUtility.FromJsonOverwrite("{\"branchChoices\": [{}, {}]}", choice);
        choice.dialogText = Say("Which?");
        var left = tree.AddNode<ActionNode>();
        left.action = new Dialog { dialogText = Say("Left") };
        var hide = tree.AddNode<ActionNode>();
        hide.action = new DialogHide();
        tree.ConnectNodes(hi, choice);
        tree.ConnectNodes(choice, left);
        tree.ConnectNodes(choice, hide);

        ctl.StartDialogue();
        var ui = UIBranchChoice.Instance;
        Assert.True(ui.Root_DialogNormal.activeSelf && ui.DialogNormalArrow[0].activeSelf && !ui.DialogNormalArrow[1].activeSelf);
        // Text types in: right after the start only "H" shows, and by 0.6 seconds the full line
        // and a choice bubble with one button per branch are up.
        Assert.Equal("H", ui.Label_DialogNormal.text);
        Assert.False(ui.Root_DialogChoice.activeSelf);
        EngineHost.Run(0.6f);
        Assert.Equal("Hi!", ui.Label_DialogNormal.text);
        Assert.True(ui.Root_DialogNormal.activeSelf);   // no delay: it stays up
        Assert.True(ui.Root_DialogChoice.activeSelf);
        Assert.Equal(2, ui.Root_Choice.childCount);
        Assert.Equal("Which?", ui.Label_DialogChoice.text);

        // The second button leads to DialogHide, which hides both bubbles and ends the tree. The
        // buttons are gone one frame later.
        W2.Click(ui.Root_Choice.GetChild(1));
        Assert.False(ui.Root_DialogChoice.activeSelf);
        Assert.False(ui.Root_DialogNormal.activeSelf);   // branch 1 hides the bubble
        Assert.Equal("Hi!", ui.Label_DialogNormal.text);
        Assert.False(ctl.isRunning);
        EngineHost.Frame();
        Assert.Equal(0, ui.Root_Choice.childCount);
    }

    [Fact]
    public void Bubbles_DialogWithADelayHidesItselfThenGoesOn_ARestartedOneStandsAlone()
    {
        var ctl = new GameObject("Stage").AddComponent<DialogueTreeController>();
        // With overDelay 1, the bubble hides itself about a second after it shows, and the tree
        // then ends.
        ctl.graph.AddNode<ActionNode>().action = new Dialog { dialogText = Say("Go"), overDelay = 1 };
        ctl.StartDialogue();
        EngineHost.Run(0.5f);
        Assert.True(UIBranchChoice.Instance.Root_DialogNormal.activeSelf && ctl.isRunning);
        // The stage starts over while the bubble waits: the earlier bubble's hide no longer applies.
        ctl.StopDialogue();
        ctl.StartDialogue();
        // The first start's deadline has passed (0.5 + 0.7 = 1.2 seconds), yet the bubble stays.
        // It hides between 0.7 and 1.2 seconds after the restart.
        EngineHost.Run(0.7f);
        Assert.True(UIBranchChoice.Instance.Root_DialogNormal.activeSelf && ctl.isRunning);
        EngineHost.Run(0.5f);
        Assert.False(UIBranchChoice.Instance.Root_DialogNormal.activeSelf);
        Assert.False(ctl.isRunning);
    }

    [Fact]
    public void PlayerInfo_FollowsCoins_CountsUpWithFlyingCoins()
    {
        GameData.SetCoin(50);
        // The bar is built under the root window and shows the current coins at once.
        var info = UIManager.CreatPlayerInfoItem(W2.Root().m_RootWindow);
        var label = info.Cur_Coin.Label_Num;
        Assert.Equal("50", label.text);

        // SetCoin adds its amount, so 50 + 100 = 150. With a start point, coins fly from there:
        // the label counts between the two values and reads 150 after 1.2 seconds, with the coins
        // gone.
        GameData.SetCoin(100, new Vector3(0, -300, 0));
        EngineHost.Frame();
        Assert.True(info.Root_CoinAnime.childCount > 0);
        EngineHost.Frame();
        Assert.InRange(int.Parse(label.text), 51, 149);
        EngineHost.Run(1.2f);
        Assert.Equal("150", label.text);
        Assert.Equal(0, info.Root_CoinAnime.childCount);

        // a hidden bar stops following and catches up when shown again
        info.gameObject.SetActive(false);
        // While hidden, the label keeps 150. Shown again, it jumps straight to 150 - 20 = 130.
        GameData.SetCoin(-20);
        Assert.Equal("150", label.text);
        info.gameObject.SetActive(true);
        Assert.Equal("130", label.text);
        GameData.SetCoin(5);   // no start point: counts without coins
        // 130 + 5 = 135 shows within 1.1 seconds, with no coin objects left.
        EngineHost.Run(1.1f);
        Assert.Equal("135", label.text);
        Assert.Equal(0, info.Root_CoinAnime.childCount);
    }
}
