/*
 * Builds the main menu from saved progress and settings, or skips it on the very first launch by
 * opening UIGamePlay directly. On later launches Start fills the chapter labels and progress
 * points, syncs the sound, music and vibration toggle pairs, and may light the skin red dot. The
 * button handlers change those settings, open other windows, or start a level. Starting a level
 * sets UIGamePlay.GameLevelStartType before opening that window, because UIGamePlay reads it in
 * its Start.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;
using UnityEngine.U2D;
using UnityEngine.SceneManagement;
using DG.Tweening;

/// <summary>
/// UI菜单场景界面
/// </summary>
public class UIMainMenu : UIWindowBase
{
    public static UIMainMenu Instance { get; private set; }

    [Header("Binding")]
    public Transform Root_PlayerInfo;
    [Header("Binding")]
    public Transform Root_Setting;
    public Button Btn_Debug;
    public Button Btn_OppoMore;
    public Button Btn_PrivacyCN;
    public Button Btn_ContactCN;
    /// <summary>
    /// Each toggle array is a pair: element 0 is shown when the setting is off or muted, and
    /// element 1 when it is on.
    /// </summary>
    public Button[] Btn_Audio;
    public Button[] Btn_BGM;
    public Button[] Btn_Vibrate;
    /// <summary>
    /// Two labels: the current chapter and the one after it, both shown one-based.
    /// </summary>
    public Text[] Label_ChapterIndex;
    /// <summary>
    /// Template that Start clones once per level of the current chapter; each clone is then
    /// activated.
    /// </summary>
    public Image Obj_LevelPoint;
    public GameObject RedPoint_Skin;
    public SpriteAtlas MainAtlas;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    private void Start()
    {

        //首次进入游戏,直接开始关卡
        if (PlayerPrefs.GetInt("_FirstPlay_", 0) == 0)
        {            
            // The flag is written and saved before leaving, so the menu appears normally from the
            // second launch on. ButtonEvent_GM_ClearData clears it along with every other pref.
            PlayerPrefs.SetInt("_FirstPlay_", 1);
            PlayerPrefs.Save();

            Close();

            UIGamePlay.GameLevelStartType = MagicTavernHelper.LevelStartType.MainStart;
            UIManager.Instance.OpenWindow<UIGamePlay>(EUIName.GamePlay);
        }
        else
        {
            //实例化用户资产顶部信息条
            UIManager.CreatPlayerInfoItem(Root_PlayerInfo);

            //显示当前章节进度显示
            var curLevel = LevelSetting.Instance.GetLevelByIndex(GameData.GetLevelIndex());
            var curChapter = LevelSetting.Instance.GetLevelChapter(curLevel);
            Label_ChapterIndex[0].text = (curChapter.ChapterIndex + 1).ToString();
            // Chapter 0 shows labels 1 and 2.
            Label_ChapterIndex[1].text = (curChapter.ChapterIndex + 2).ToString();
            for (int i = 0; i < curChapter.Levels.Length; i++)
            {
                var levelPoint = Instantiate(Obj_LevelPoint, Obj_LevelPoint.transform.parent);
                // Levels whose Index is below the current level get one sprite; the current level
                // and later levels get the other.
                levelPoint.sprite = MainAtlas.GetSprite(curChapter.Levels[i].Index < curLevel.Index ? "guanka2_02" : "guanka2_01");
                levelPoint.gameObject.SetActive(true);
            }

            //调试信息,默认为隐藏
            Btn_Debug.gameObject.SetActive(GameSetting.Test_ShowGMTools);
            
            //初始化音效,震动状态
            Btn_Audio[0].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMuteSoundEffect", 0) == 1);
            // Mute flags are read straight from PlayerPrefs, with 0 meaning not muted, so a fresh
            // install shows the on buttons.
            Btn_Audio[1].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMuteSoundEffect", 0) == 0);
            Btn_BGM[0].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMuteBackground", 0) == 1);
            Btn_BGM[1].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMuteBackground", 0) == 0);
            Btn_Vibrate[0].gameObject.SetActive(!GameData.GetVibrate());
            Btn_Vibrate[1].gameObject.SetActive(GameData.GetVibrate());

            //判断解锁的皮肤
            //显示解锁皮肤红点提示
            foreach (var skin in SkinSetting.Instance.Skins)
            {
                // The loop stops at the first skin that is not owned and costs no more than the
                // coin balance. If no skin qualifies, the red dot keeps its prefab state.
                if (!SkinManager.Instance.CheckSkinOwn(skin.Key))
                {
                    if (GameData.GetCoin() >= skin.Price)
                    {
                        RedPoint_Skin.SetActive(true);
                        break;
                    }
                }
            }


            //隐私协议按钮,移动平台隐藏
            if (GameSetting.AppPlatform != PlatformVersion.MOBILE)
            {
                Btn_PrivacyCN.gameObject.SetActive(true);
                Btn_ContactCN.gameObject.SetActive(true);
            }
        }

    }

    /// <summary>
    /// 激活用户资产信息条
    /// </summary>
    void ActivePlayerInfo(bool active)
    {
        Root_PlayerInfo.gameObject.SetActive(active);
    }

    public override void Close()
    {
        base.Close();
        // Cross ads are cancelled whenever the menu closes, including the first-launch path in
        // Start.
        UIManager.CancleCrossAds();
    }

    public void ButtonEvent_Setting()
    {
        Root_Setting.gameObject.SetActive(!Root_Setting.gameObject.activeSelf);

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    /// <summary>
    /// MainMenu开始游戏按钮按键
    /// </summary>
    public void ButtonEvent_StartGame()
    {
        //执行开始游戏方法
        Close();

        // This must be set before OpenWindow, because UIGamePlay.Start reads it and then resets
        // it.
        UIGamePlay.GameLevelStartType = MagicTavernHelper.LevelStartType.MainStart;
        UIManager.Instance.OpenWindow<UIGamePlay>(EUIName.GamePlay);       

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    /// <summary>
    /// MainMenu主页分享游戏按钮按键
    /// </summary>
    public void ButtonEvent_Share()
    {
        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
        UIManager.GameShare();
    }


    /// <summary>
    /// MainMenu主页游戏中心按钮按键
    /// </summary>
    public void ButtonEvent_GameCenter()
    {
        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    /// <summary>
    /// MainMenu主页解除广告按钮按键
    /// </summary>
    public void ButtonEvent_NoAds()
    {
        // The callback given to the purchase request shows localized tip 1058.
        ShopManager.RequestPurchase("NoAds", 1, () =>
        {
            UIManager.Instance.CreatFloatingTips(LocalizationSetting.Instance.GetString("1058"));
        });

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    /// <summary>
    /// MainMenu主页商店按钮按键
    /// </summary>
    public void ButtonEvent_Shop()
    {
        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    /// <summary>
    /// 皮肤按键事件,打开皮肤界面
    /// </summary>
    public void ButtonEvent_Skin()
    {
        // Every window, this menu included, is closed before the skin window opens.
        UIManager.Instance.CloseAllWindow();
        UIManager.Instance.OpenWindow<UISkin>(EUIName.Skin);

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    /// <summary>
    /// OPPO专属:“更多精彩”点击事件
    /// </summary>
    public void ButtonEvent_OppoMore()
    {
        Debug.Log("Oppo More Button Clicked.");        
        WJUtils.CallAction_Void(7000, "");
        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    /// <summary>
    /// 按键事件:修改震动开关
    /// </summary>
    public void ButtonEvent_Vibrate(bool on)
    {
        // Each toggle handler writes the setting and swaps the visible button of its pair,
        // matching the layout that Start set up.
        GameData.SetVibrate(on);
        Btn_Vibrate[0].gameObject.SetActive(!on);
        Btn_Vibrate[1].gameObject.SetActive(on);

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    /// <summary>
    /// 按键事件:修改音效开关
    /// </summary>
    public void ButtonEvent_Audio(bool on)
    {
        // The mute property takes the inverse of on: turning sound on sets MuteSoundEffect to
        // false.
        WJSound2D.MuteSoundEffect = !on;
        Btn_Audio[0].gameObject.SetActive(!on);
        Btn_Audio[1].gameObject.SetActive(on);

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    /// <summary>
    /// 按键事件:修改BGM开关
    /// </summary>
    public void ButtonEvent_BGM(bool on)
    {
        WJSound2D.MuteBackground = !on;
        Btn_BGM[0].gameObject.SetActive(!on);
        Btn_BGM[1].gameObject.SetActive(on);

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    //用户协议
    public void ButtonEvent_PrivacyCN()
    {
        WJUtils.OpenURL("http://www.studio.example/showPrivacyPolicyZh", true);
        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    //联系我们
    public void ButtonEvent_ContactCN()
    {
        UIManager.Instance.OpenWindow<UIContactUs>(EUIName.ContactUs);
        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    public void ButtonEvent_GM_ClearData()
    {
        // Wipes every saved pref, including the first-play flag and level progress, so the next
        // menu start goes straight into a level.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public void ButtonEvent_Debug()
    {
        // All windows are closed first, so the test window opens alone.
        UIManager.Instance.CloseAllWindow();
        UIManager.Instance.OpenWindow<UITest>(EUIName.Test);
    }
}
