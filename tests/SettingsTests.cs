/*
 * Checks the settings layer by its visible effects: skin ownership, worn skin, progress and show
 * index surviving into a second SkinManager; localized strings and font following the SDK
 * language; config lookup by either language's text; and sound played through Common under the
 * WJSound2D mute switches. Played and Playing turn the recorded sounds into strings so a whole
 * sequence is compared in one assertion. Played lists every start, and Playing lists only what
 * still runs.
 */
using System.Linq;
using TORVILOR;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's settings and its own helpers: skins (JOBS 17), strings (21) and sound (22).
/// </summary>
public class SettingsTests : GameTest
{
    // As ApplicationScene adds it to its own object once the remote A/B is settled.
    static SkinManager AddSkinManager() => new GameObject("ApplicationScene").AddComponent<SkinManager>();
    /// <summary>
    /// Writing Language on this shared asset changes which text and font LocalizationSetting gives
    /// back.
    /// </summary>
    static SettingAsset Sdk => IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject;
    static string[] Played => WJSound2D.Played.Select(s => s.ToString()).ToArray();
    static string[] Playing => WJSound2D.Playing.Select(s => s.ToString()).ToArray();

    [Fact]
    public void SkinsOwnedInUseProgressAndShowIndexAreSavedAndLoaded()
    {
        var skins = AddSkinManager();
        Assert.Equal("cloth01", skins.UseSkin);
        Assert.True(skins.CheckSkinOwn("cloth01"));
        Assert.False(skins.CheckSkinOwn("cloth02"));
        int changes = 0;
        skins.OnUseSkinChange += () => changes++;

        skins.AddSkin("cloth02");
        skins.SetUseSkin("cloth02");
        skins.AddProgress(40);
        skins.SetShowSkinIndex(3);
        // The four calls together raise OnUseSkinChange exactly once.
        Assert.Equal(1, changes);

        // A second manager becomes SkinManager.Instance and must load what the first saved, so
        // persistence is proven without reading storage.
        var loaded = AddSkinManager();
        Assert.Same(loaded, SkinManager.Instance);
        Assert.True(loaded.CheckSkinOwn("cloth02"));
        Assert.Equal(2, loaded.GetOwnSkinCount());
        Assert.Equal("cloth02", loaded.UseSkin);
        Assert.Equal(40, loaded.CurrentProgressValue);
        Assert.Equal(3, loaded.ShowIndexValue);
    }

    [Fact]
    public void SkinUnlockIsNewOnceProgressRestartsAtFullAndShowIndexWraps()
    {
        var skins = AddSkinManager();
        skins.AddSkin("cloth03");
        // IsNewUnlock reads true once after a fresh unlock and false after that. Adding an owned
        // skin again sets nothing and keeps the count at 2, which is cloth01 plus cloth03.
        Assert.True(skins.IsNewUnlock);
        Assert.False(skins.IsNewUnlock);
        skins.AddSkin("cloth03");
        Assert.False(skins.IsNewUnlock);
        Assert.Equal(2, skins.GetOwnSkinCount());

        // AddProgress returns the total capped at 100. It gives 70, then 70 + 50 reports 100, and
        // the stored progress restarts at 0.
        Assert.Equal(70, skins.AddProgress(70));
        Assert.Equal(100, skins.AddProgress(50));
        Assert.Equal(0, skins.CurrentProgressValue);

        // An index equal to the skin count wraps to 0.
        skins.SetShowSkinIndex(SkinSetting.Instance.Skins.Length);
        Assert.Equal(0, skins.ShowIndexValue);
    }

    [Fact]
    public void StringsAndFontFollowTheSdkLanguage()
    {
        // ApplicationScene sets Chinese for the domestic package before anything reads a string.
        Sdk.Language = SystemLanguage.Chinese;
        Assert.Equal("第{0}关", LocalizationSetting.Instance.GetString("2004"));
        Assert.Equal("SourceHanSansCN", LocalizationSetting.Instance.LocalizationFont.name);
        Sdk.Language = SystemLanguage.English;
        Assert.Equal("Level {0}", LocalizationSetting.Instance.GetString("2004"));

        // Reset brings the language back to English and the font back to Arial.
        EngineHost.Reset();
        Assert.Equal(SystemLanguage.English, Sdk.Language);
        Assert.Equal("Arial", LocalizationSetting.Instance.LocalizationFont.name);
    }

    [Fact]
    public void MissingKeyShowsTheKeyAndAConfigIsFoundByEitherText()
    {
        // A key with no entry comes back as the key itself.
        Assert.Equal("9999", LocalizationSetting.Instance.GetString("9999"));
        // Either language's text finds the same config, named by its key. Casting it to string
        // gives the text "OK" here.
        var config = LocalizationSetting.Instance.GetConfig("确定");
        Assert.Equal("1016", config.name);
        Assert.Same(config, LocalizationSetting.Instance.GetConfig("OK"));
        Assert.Equal("OK", (string)config);
        Assert.Null(LocalizationSetting.Instance.GetConfig("no such text"));
    }

    [Fact]
    public void CommonPlaysEffectsAndMusicByTableKeyAndStopsThem()
    {
        // Keys are "Table:Row". An unknown row plays nothing and does not throw, so three starts
        // are recorded.
        Common.PlayBackground("Common:BG");
        Common.PlaySoundEffect("Common:MC_run");
        Common.PlaySoundEffect("Common:erase");
        Common.PlaySoundEffect("Common:no_such_row");
        Assert.Equal(new[] { "bg:BG", "MC_run", "erase" }, Played);
        var bg = WJSound2D.Played[0];
        // The background loops at half volume, MC_run loops too, and erase carries its full key as
        // MutexId.
        Assert.True(bg.Loop);
        Assert.Equal(0.5f, bg.Volume);
        Assert.True(WJSound2D.Played[1].Loop);
        Assert.Equal("Common:erase", WJSound2D.Played[2].MutexId);

        // Replaying the running background records no new start, so Played stays at 3. Stopping
        // MC_run leaves only the background.
        Common.PlayBackground("Common:BG");
        Common.StopSoundEffect("Common:MC_run");
        Assert.Equal(new[] { "bg:BG" }, Playing);
        Assert.Equal(3, WJSound2D.Played.Count);
    }

    [Fact]
    public void EachMuteSwitchSilencesItsKindUnderTheKeysTheMenusRead()
    {
        Common.PlayBackground("Common:BG");
        Common.PlaySoundEffect("Common:MC_run");

        // UISetting / UIMainMenu ButtonEvent_Audio(false), then ButtonEvent_BGM(false).
        WJSound2D.MuteSoundEffect = true;
        // Muting effects also stops MC_run, which was already running, and keeps the button sound
        // from starting. The background is untouched.
        Common.PlaySoundEffect("Common:button");
        Assert.Equal(new[] { "bg:BG" }, Playing);
        Assert.Equal(1, PlayerPrefs.GetInt("isSound2DMuteSoundEffect", 0));

        WJSound2D.MuteBackground = true;
        // Muting the background stops it, and a new request does not start it.
        Common.PlayBackground("Common:BG");
        Assert.Empty(Playing);
        Assert.Equal(1, PlayerPrefs.GetInt("isSound2DMuteBackground", 0));

        WJSound2D.MuteBackground = false;
        WJSound2D.MuteSoundEffect = false;
        // After unmuting, the background runs again without a new PlayBackground call.
        Common.PlaySoundEffect("Common:MC_walk");
        Assert.Equal(new[] { "bg:BG", "MC_walk" }, Playing);
    }

    [Fact]
    public void SoundEffectStateMachinePlaysItsKeyWhenTheStateIsEntered()
    {
        var animator = new GameObject("Character").AddComponent<Animator>();
        var walk = ScriptableObject.CreateInstance<SoundEffectStateMachine>();
        walk.m_SoundKey = "MC_walk";
        // silent has no m_SoundKey, and entering with it records nothing.
        var silent = ScriptableObject.CreateInstance<SoundEffectStateMachine>();

        walk.OnStateEnter(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
        silent.OnStateEnter(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
        Assert.Equal(new[] { "MC_walk" }, Played);
        // Leaving the state records nothing more.
        walk.OnStateExit(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
        Assert.Equal(new[] { "MC_walk" }, Played);
    }
}
