/*
 * Drives the skin shop and the skin unlock window through W2 clicks. After each step it checks
 * coins, ownership, the worn skin and the preview character. The constructor puts a SkinManager
 * and ads in place before any window opens. Body reads which atlas region the preview skeleton's
 * "body" slot shows, which is how the previewed skin is compared. Item finds a shop cell by config
 * key, and Tip returns the open floating tip's text or null.
 */
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;
using Xunit;

// Job 8: the skin shop (UISkin, PartSkinItem, SpineAutoAttach) and the unlock window (UISkinUnlock).
public class SkinWindowTests : GameTest
{
    public SkinWindowTests()
    {
        new GameObject("App").AddComponent<SkinManager>();   // as the launch adds it
        AdsManager.Init();
    }

    // The atlas region the character's "body" slot shows.
    static string Body(MeshRenderer spine) =>
        ((spine.GetComponent<SkeletonRenderer>().Skeleton.FindSlot("body").Attachment as RegionAttachment).RendererObject as AtlasRegion)?.name;

    /// <summary>
    /// Single fails the test if no cell has the key, or if more than one does.
    /// </summary>
    static PartSkinItem Item(UISkin win, string key) =>
        win.m_Scroll.content.GetComponentsInChildren<PartSkinItem>().Single(i => i.m_Config.Key == key);

    static string Tip() => UIManager.Instance.GetOpenWindow<UIFloatingTips>(EUIName.FloatingTips)?.Label_Info.text;

    [Fact]
    public void Shop_ShowsRowsOfThreeByIndexUI_BuysWithCoinsAndPicksOwned()
    {
        GameData.SetCoin(300);
        var win = W2.Open<UISkin>(EUIName.Skin);
        EngineHost.Frame();

        var rows = win.m_Scroll.content;
        string Row(int i) => string.Join(",", rows.GetChild(i).GetComponentsInChildren<PartSkinItem>().Select(x => x.m_Config.Key));
        // Five skins fill rows of three, giving one full row and one row of two. Cells follow each
        // skin's index, so cloth04 comes before cloth03.
        Assert.Equal(2, rows.childCount);
        Assert.Equal("cloth01,cloth02,cloth04", Row(0));
        Assert.Equal("cloth03,cloth05", Row(1));
        // cloth01 is owned and worn from the start, so it is selected and shows no price. cloth04
        // shows the video badge instead of a price.
        Assert.True(Item(win, "cloth01").IsSelect);
        Assert.False(Item(win, "cloth01").Root_Price.activeSelf);
        Assert.Equal("200", Item(win, "cloth02").Label_Price.text);
        Assert.True(Item(win, "cloth04").Root_Video.activeSelf && !Item(win, "cloth04").Root_Price.activeSelf);
        Assert.Equal("cloth01_body", Body(win.m_Spine));
        Assert.Equal("300", win.m_PlayerInfo.Cur_Coin.Label_Num.text);

        // Buying cloth02 takes its 200 from 300, leaving 100. It is worn and previewed at once,
        // and a getItem event is recorded.
        W2.Click(Item(win, "cloth02"));
        Assert.Equal(100, GameData.GetCoin());
        Assert.True(SkinManager.Instance.CheckSkinOwn("cloth02"));
        Assert.Equal("cloth02", SkinManager.Instance.UseSkin);
        Assert.True(Item(win, "cloth02").IsSelect && !Item(win, "cloth01").IsSelect);
        Assert.False(Item(win, "cloth02").Root_Price.activeSelf);
        Assert.Equal("cloth02_body", Body(win.m_Spine));
        Assert.Equal("getItem", MagicTavern.Events.Last().Name);
        Assert.Equal(1, MagicTavern.Events.Last().Properties["v2"]);

        // too few coins: a tip, nothing bought or picked
        W2.Click(Item(win, "cloth05"));
        Assert.Equal(100, GameData.GetCoin());
        Assert.False(SkinManager.Instance.CheckSkinOwn("cloth05"));
        Assert.Equal("cloth02", SkinManager.Instance.UseSkin);
        Assert.Equal(LocalizationSetting.Instance.GetString("1034"), Tip());

        // an owned skin is picked again for free
        W2.Click(Item(win, "cloth01"));
        Assert.Equal("cloth01", SkinManager.Instance.UseSkin);
        Assert.Equal("cloth01_body", Body(win.m_Spine));
        Assert.Equal(100, GameData.GetCoin());
    }

    [Fact]
    public void Shop_VideoSkin_UnlocksOnlyWhenTheVideoRewards()
    {
        var win = W2.Open<UISkin>(EUIName.Skin);
        EngineHost.Frame();
        var video = Item(win, "cloth04");

        W2.Click(video);   // no video ready
        Assert.Equal(LocalizationSetting.Instance.GetString("1032"), Tip());
        WJUtils.RewardVideoReady = true;
        W2.Click(video);   // watched but not rewarded
        Assert.False(SkinManager.Instance.CheckSkinOwn("cloth04"));
        Assert.True(video.Root_Video.activeSelf);

        // Only a rewarded video unlocks: the skin becomes owned, worn and selected, and its video
        // badge goes away.
        WJUtils.RewardVideoRewarded = true;
        W2.Click(video);
        Assert.True(SkinManager.Instance.CheckSkinOwn("cloth04"));
        Assert.Equal("cloth04", SkinManager.Instance.UseSkin);
        Assert.True(video.IsSelect && !video.Root_Video.activeSelf);
        Assert.Equal("cloth04_body", Body(win.m_Spine));
        Assert.Equal(2, MagicTavern.Events.Last(e => e.Name == "getItem").Properties["v2"]);
    }

    [Fact]
    public void Unlock_ProgressSkin_PreviewsIt_VideoGivesAndWearsIt_ThenClosesItself()
    {
        var skin = SkinSetting.Instance.Skins[2];   // cloth03
        int closed = 0;
        // OnCloseOpen is set before Open(skin), so the counter catches the close the window later
        // does by itself.
        var win = W2.Open<UISkinUnlock>(EUIName.SkinUnlock, w => { w.OnCloseOpen = () => closed++; w.Open(skin); });
        EngineHost.Frame();
        Assert.Equal("cloth03_body", Body(win.m_Spine));   // the preview wears the offered skin
        Assert.Equal("cloth01", SkinManager.Instance.UseSkin);

        // A ready and rewarded video makes Btn_Video grant and wear the skin at once. The bottom
        // buttons hide, and the effect shows with Close enabled.
        WJUtils.RewardVideoReady = WJUtils.RewardVideoRewarded = true;
        W2.Click(win, "Root_Bottom/Btn_Video");
        Assert.True(SkinManager.Instance.CheckSkinOwn("cloth03"));
        Assert.Equal("cloth03", SkinManager.Instance.UseSkin);
        Assert.False(win.Root_Bottom.activeSelf);
        Assert.True(win.Root_Effect.activeSelf && win.Btn_Close.interactable);
        Assert.Equal(new object[] { 0, 1, 2 }, MagicTavern.Events.Where(e => e.Name == "itemPopup").Select(e => e.Properties["v1"]));
        Assert.Equal(4, MagicTavern.Events.Last().Properties["v2"]);

        // At 2.9 seconds the dialog shows text 2009 and the window is still open. By 3.1 seconds
        // it has closed itself and called OnCloseOpen once.
        EngineHost.Run(2.9f);
        Assert.Equal(LocalizationSetting.Instance.GetString("2009"), win.Label_Dialog.text);
        Assert.Equal(0, closed);
        EngineHost.Run(0.2f);
        Assert.Equal(1, closed);
        Assert.False(W2.IsOpen(EUIName.SkinUnlock));
    }

    [Fact]
    public void Unlock_LevelSkin_TypesTheOffer_NoThanksKeepsItLocked()
    {
        var skin = SkinSetting.Instance.Skins[3];   // cloth04
        // Opening with true hides the preview character's parent and types the offer text in.
        var win = W2.Open<UISkinUnlock>(EUIName.SkinUnlock, w => w.Open(skin, true));
        string offer = LocalizationSetting.Instance.GetString("2008");
        Assert.False(win.m_Spine.transform.parent.gameObject.activeSelf);
        Assert.Equal(offer.Substring(0, 1), win.Label_Dialog.text);   // one letter at a time
        // The wait allows 0.05 seconds a letter plus 0.1 for the whole offer to appear.
        EngineHost.Run(offer.Length * 0.05f + 0.1f);
        Assert.Equal(offer, win.Label_Dialog.text);
        Assert.Equal(1, MagicTavern.Events.Single(e => e.Name == "itemPopup").Properties["v3"]);   // 1: a level skin

        // No thanks closes the window and leaves the skin locked.
        W2.Click(win, "Root_Bottom/Btn_NoThanks");
        Assert.False(W2.IsOpen(EUIName.SkinUnlock));
        Assert.False(SkinManager.Instance.CheckSkinOwn("cloth04"));
    }
}
