/*
 * Keeps the player's persistent state in PlayerPrefs through static get/set pairs, and most
 * setters save right after writing their key. The coin and diamond setters also raise static
 * events so listeners can refresh their display. Counters for logins, ad views and level progress
 * feed one-shot FacebookEventHelper events, each guarded by its own stored flag so it fires at
 * most once while that flag stays stored. SetLogin records the first and latest login dates that
 * Track_AF_Login later reads, and InitABType derives the A/B group and its version string from
 * stored flags and the device id.
 */
using UnityEngine;
using System;
using System.IO.Compression;
using TORVILOR;

public class GameData
{
    /// <summary>
    /// InitABType assigns this group, and the numeric value is added to the base version to form
    /// Version_ABTest, so member values and order matter; the member count also sets the modulo
    /// used to split new users.
    /// </summary>
    public enum GameModeType
    {
        Mode_Default = 0,
        Mode_B = 1,
        Mode_C = 2,
        Mode_OldUser = 3,
    }

    /// <summary>
    /// Each key is a PlayerPrefs name, and changing any string orphans the values already saved
    /// under the old one.
    /// </summary>
    private const string KEY_DATA_VERSION = "DataVersion";
    private const string KEY_NEW_GUIDE = "NewGuide";
    /// <summary>
    /// Stored as year-month-day without zero padding, written only once by SetLogin and parsed by
    /// Track_AF_Login.
    /// </summary>
    private const string KEY_FIRST_LOGIN_DATE = "FirstLoginDate";


    private const string KEY_SCORE = "Score";
    private const string KEY_VIBRATE = "Vibrate";
    private const string KEY_LOGIN_DAYS = "LoginDays";
    private const string KEY_LOGIN_DATE = "LoginDate";
    private const string KEY_PLAYER_NAME = "PlayerName";
    private const string KEY_COIN = "Coin";
    private const string KEY_DIAMOND = "Diamond";
    private const string KEY_NO_ADS = "NoAds";
    private const string KEY_TOTAL_PLAY_TIMES = "TotalPlayTimes";
    /// <summary>
    /// This text is the stored key as it stands, and changing it resets the counter returned by
    /// GetLevelClearTimes.
    /// </summary>
    private const string KEY_LEVEL_CLEAR_TIMES = "通关次数";
    private const string KEY_LOGIN_AWARD_GET = "LoginAwardGET";
    private const string KEY_LOGIN_AWARD_INDEX = "LoginAwardIndex";
    private const string KEY_LEVEL_INDEX = "LevelIndex";
    private const string KEY_LEVEL_DATA = "LevelData";
    private const string KEY_LEVEL_LAST_PLAY = "LevelLastPlay";
    private const string KEY_OWN_KEY = "OwnKey";

    private const string KEY_TURNTABLE_PLAYED = "TurntablePlayed";

    private const string KEY_WATCH_VIDEO_TIMES = "WatchVideoTimes";
    private const string KEY_CLICK_VIDEO_TIMES = "ClickVideoTimes";
    private const string KEY_WATCH_INTER_TIMES = "WatchInterTimes";

    private const string KEY_MT_BACKGROUND_PLAY = "MT_BackgroundPlay";//Game_入场_次数_无后台

    #region Event Actions

    /// <summary>
    /// Raised after the new total is saved, with the caller's optional screen position as the
    /// second argument, or null when none was given.
    /// </summary>
    public static Action<int, Vector3?> OnCoinUpdate;
    public static Action<int, Vector3?> OnDiamondUpdate;
    public static Action<int, Vector3> OnExpUpdate;


    #endregion

    //GDPR
    private const string KEY_GDPR_EU_USER = "GDPR_EUUser";
    private const string KEY_GDPR_VERIFY = "GDPR_Verify";
    private const string KEY_GDPR_ANALYTICS = "GDPR_ANALYTICS";
    private const string KEY_GDPR_ADS = "GDPR_ADS";

    /// <summary>
    /// The raw int is stored, but GetGDPR_EUUser counts only the value 1 as an EU user.
    /// </summary>
    public static void SetGDPR_EUUser(int type) {
        PlayerPrefs.SetInt(KEY_GDPR_EU_USER, type);
        PlayerPrefs.Save();
    }
    public static bool GetGDPR_EUUser() {
        return PlayerPrefs.GetInt(KEY_GDPR_EU_USER, 0) == 1;
    }
    public static void SetGDPR_Verify(bool verify) {
        PlayerPrefs.SetInt(KEY_GDPR_VERIFY, verify ? 1 : 0);
        PlayerPrefs.Save();
    }
    public static bool GetGDPR_Verify() {
        return PlayerPrefs.GetInt(KEY_GDPR_VERIFY, 0) == 1;
    }
    public static void SetGDPR_Analytics(bool allow) {
        PlayerPrefs.SetInt(KEY_GDPR_ANALYTICS, allow ? 1 : 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Both consent reads default to allowed (1) when nothing is stored, unlike the EU-user and
    /// verify flags, which default to false.
    /// </summary>
    public static bool GetGDPR_Analytics() {
        return PlayerPrefs.GetInt(KEY_GDPR_ANALYTICS, 1) == 1;
    }
    public static void SetGDPR_ADS(bool allow) {
        PlayerPrefs.SetInt(KEY_GDPR_ADS, allow ? 1 : 0);
        PlayerPrefs.Save();
    }
    public static bool GetGDPR_ADS() {
        return PlayerPrefs.GetInt(KEY_GDPR_ADS, 1) == 1;
    }
    /// <summary>
    /// Pushes the stored ad consent to WJUtils only for EU users and leaves it untouched for
    /// everyone else, so it depends on SetGDPR_EUUser having been stored first.
    /// </summary>
    public static void InitGDPRState() {
        if (!GetGDPR_EUUser()) {
            return;
        }

        bool ads = GetGDPR_ADS();

        WJUtils.setGDPRAdsConsent(ads);
    }
    public static void Track_AF_Login() {
        // Whole days since midnight of the first login date; if SetLogin never stored that date,
        // the epoch default makes the count far larger than 14, so no event fires.
        string[] dates = PlayerPrefs.GetString(KEY_FIRST_LOGIN_DATE, "1970-1-1").Split('-');
        DateTime firstDate = new DateTime(int.Parse(dates[0]), int.Parse(dates[1]), int.Parse(dates[2]));
        var dif = DateTime.Now - firstDate;
        int days = dif.Days;


        Debug.Log("===AF==="+ firstDate + "==="+ dif.Days);
        // This tests equality, not a threshold, so each retention event fires only if the method
        // runs on exactly that day, and the flag stops a second firing on the same day.
        if (days == 3 && PlayerPrefs.GetInt("d3_retained", 0) == 0) {
            PlayerPrefs.SetInt("d3_retained", 1);
            PlayerPrefs.Save();

            FacebookEventHelper.TrackEvent("d3_retained");
        }
        if (days == 7 && PlayerPrefs.GetInt("d7_retained", 0) == 0) {
            PlayerPrefs.SetInt("d7_retained", 1);
            PlayerPrefs.Save();

            FacebookEventHelper.TrackEvent("d7_retained");
        }
        if (days == 14 && PlayerPrefs.GetInt("d14_retained", 0) == 0) {
            PlayerPrefs.SetInt("d14_retained", 1);
            PlayerPrefs.Save();

            FacebookEventHelper.TrackEvent("d14_retained");
        }
    }
    public static void Track_AF_WatchInterTimes() {
        // The count is incremented and saved before the thresholds are checked, so the tenth call
        // is the one that fires watch_inter_10.
        int watchInter = PlayerPrefs.GetInt(KEY_WATCH_INTER_TIMES, 0) + 1;
        PlayerPrefs.SetInt(KEY_WATCH_INTER_TIMES, watchInter);
        PlayerPrefs.Save();

        // Using >= with a flag instead of == means a threshold already passed still fires once on
        // the next call if its flag is unset.
        if (watchInter >= 10 && PlayerPrefs.GetInt("watch_inter_10", 0) == 0) {
            PlayerPrefs.SetInt("watch_inter_10", 1);
            PlayerPrefs.Save();

            FacebookEventHelper.TrackEvent("watch_inter_10");
        }
        if (watchInter >= 25 && PlayerPrefs.GetInt("watch_inter_25", 0) == 0) {
            PlayerPrefs.SetInt("watch_inter_25", 1);
            PlayerPrefs.Save();

            FacebookEventHelper.TrackEvent("watch_inter_25");
        }
    }
    /// <summary>
    /// Same count-then-flag pattern as the interstitial tracker, with thresholds 5 and 15 for
    /// rewarded views.
    /// </summary>
    public static void Track_AF_WatchVideoTimes() {
        int watchVideo = PlayerPrefs.GetInt(KEY_WATCH_VIDEO_TIMES, 0) + 1;
        PlayerPrefs.SetInt(KEY_WATCH_VIDEO_TIMES, watchVideo);
        PlayerPrefs.Save();

        if (watchVideo >= 5 && PlayerPrefs.GetInt("watch_rewarded_5", 0) == 0) {
            PlayerPrefs.SetInt("watch_rewarded_5", 1);
            PlayerPrefs.Save();

            FacebookEventHelper.TrackEvent("watch_rewarded_5");
        }
        if (watchVideo >= 15 && PlayerPrefs.GetInt("watch_rewarded_15", 0) == 0) {
            PlayerPrefs.SetInt("watch_rewarded_15", 1);
            PlayerPrefs.Save();

            FacebookEventHelper.TrackEvent("watch_rewarded_15");
        }
    }
    /// <summary>
    /// Same pattern again, counting rewarded-ad clicks with thresholds 5 and 15.
    /// </summary>
    public static void Track_AF_ClickVideoTimes() {
        int clickVideo = PlayerPrefs.GetInt(KEY_CLICK_VIDEO_TIMES, 0) + 1;
        PlayerPrefs.SetInt(KEY_CLICK_VIDEO_TIMES, clickVideo);
        PlayerPrefs.Save();

        if (clickVideo >= 5 && PlayerPrefs.GetInt("click_reward_5", 0) == 0) {
            PlayerPrefs.SetInt("click_reward_5", 1);
            PlayerPrefs.Save();

            FacebookEventHelper.TrackEvent("click_reward_5");
        }
        if (clickVideo >= 15 && PlayerPrefs.GetInt("click_reward_15", 0) == 0) {
            PlayerPrefs.SetInt("click_reward_15", 1);
            PlayerPrefs.Save();

            FacebookEventHelper.TrackEvent("click_reward_15");
        }
    }
    public static void Track_Level_Achieved() {
        // The stored index is zero-based, so index 9 counts as level 10 and fires
        // level_achieved_10.
        int level = GetLevelIndex() + 1;
        if (level >= 10 && PlayerPrefs.GetInt("level_achieved_10", 0) == 0) {
            PlayerPrefs.SetInt("level_achieved_10", 1);
            PlayerPrefs.Save();

            FacebookEventHelper.TrackEvent("level_achieved_10");
        }
        if (level >= 20 && PlayerPrefs.GetInt("level_achieved_20", 0) == 0) {
            PlayerPrefs.SetInt("level_achieved_20", 1);
            PlayerPrefs.Save();

            FacebookEventHelper.TrackEvent("level_achieved_20");
        }
        if (level >= 50 && PlayerPrefs.GetInt("level_achieved_50", 0) == 0) {
            PlayerPrefs.SetInt("level_achieved_50", 1);
            PlayerPrefs.Save();

            FacebookEventHelper.TrackEvent("level_achieved_50");
        }
        if (level >= 100 && PlayerPrefs.GetInt("level_achieved_100", 0) == 0) {
            PlayerPrefs.SetInt("level_achieved_100", 1);
            PlayerPrefs.Save();

            FacebookEventHelper.TrackEvent("level_achieved_100");
        }
        // Fires once the one-based level reaches the configured level count; with 120 levels, that
        // happens at stored index 119.
        if (level >= LevelSetting.Instance.Levels.Count && PlayerPrefs.GetInt("completed_all_levels", 0) == 0) {
            PlayerPrefs.SetInt("completed_all_levels", 1);
            PlayerPrefs.Save();

            FacebookEventHelper.TrackEvent("completed_all_levels");
        }
    }

    public static void SetPlayerName(string name) {
        PlayerPrefs.SetString(KEY_PLAYER_NAME, name);
        PlayerPrefs.Save();
    }
    public static string GetPlayerName() {
        // A stored name always wins; otherwise the default depends on the settings asset's
        // language, giving a Chinese string for Chinese or ChineseSimplified and "Player" for any
        // other language.
        return PlayerPrefs.GetString(KEY_PLAYER_NAME, IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.Language == SystemLanguage.Chinese || IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.Language == SystemLanguage.ChineseSimplified ? "玩家" : "Player");
    }
    public static void SetDataVersion(int? version = null) {
        // With no argument, the stored version is incremented: 2 becomes 3, and a first call gives
        // 1 because the default is 0.
        PlayerPrefs.SetInt(KEY_DATA_VERSION, version != null ? (int)version : GetDataVersion() + 1);
        PlayerPrefs.Save();
    }
    public static int GetDataVersion() {
        return PlayerPrefs.GetInt(KEY_DATA_VERSION, 0);
    }

    public static void SetCoin(int num, Vector3? startPos = null, bool isAdd = true) {
        // With isAdd, num is added to the stored total; otherwise it replaces the total. No bounds
        // are applied, so a negative num can push the total below zero.
        int total = isAdd ? GetCoin() + num : num;
        PlayerPrefs.SetInt(KEY_COIN, total);
        PlayerPrefs.Save();

        if (OnCoinUpdate != null) OnCoinUpdate(total, startPos);//call to reload text
    }
    public static int GetCoin() {
        return PlayerPrefs.GetInt(KEY_COIN, 0);
    }

    /// <summary>
    /// Unlike SetCoin, startPos has no default, so every caller must pass it, though null is
    /// allowed.
    /// </summary>
    public static void SetDiamond(int num, Vector3? startPos, bool isAdd = true) {
        int total = isAdd ? GetDiamond() + num : num;
        PlayerPrefs.SetInt(KEY_DIAMOND, total);
        PlayerPrefs.Save();

        if (OnDiamondUpdate != null) OnDiamondUpdate(total, startPos);
    }
    public static int GetDiamond() {
        return PlayerPrefs.GetInt(KEY_DIAMOND, 0);
    }

    public static void SetNoAds(bool remove) {
        PlayerPrefs.SetInt(KEY_NO_ADS, remove ? 1 : 0);
        PlayerPrefs.Save();
    }
    public static bool GetNoAds() {
        return PlayerPrefs.GetInt(KEY_NO_ADS, 0) == 1;
    }
    public static bool GetVibrate() {
        return PlayerPrefs.GetInt(KEY_VIBRATE, 1) == 1;
    }
    public static void SetVibrate(bool open) {
        PlayerPrefs.SetInt(KEY_VIBRATE, open ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static void SetLogin() {
        // Built without zero padding (month 3 is written as "3") to match the split-and-parse in
        // GetLoginDate and Track_AF_Login.
        string date = string.Format("{0}-{1}-{2}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        // Read before anything is written, so the comparison below uses the previous login date.
        DateTime lastDate = GetLoginDate();

        // Written only on the very first call, so later logins never move the first-login date.
        if (!PlayerPrefs.HasKey(KEY_FIRST_LOGIN_DATE)) {
            PlayerPrefs.SetString(KEY_FIRST_LOGIN_DATE, date);
            PlayerPrefs.Save();
        }
        
        // A new day is counted when the current year, month or day is greater than the stored one;
        // this resets the daily award claim and adds one to the login-day count.
        if (System.DateTime.Now.Year > lastDate.Year || System.DateTime.Now.Month > lastDate.Month || System.DateTime.Now.Day > lastDate.Day) {
            SetLoginAwardGet(false);

            PlayerPrefs.SetInt(KEY_LOGIN_DAYS, GetLoginDays() + 1);
            PlayerPrefs.SetString(KEY_LOGIN_DATE, date);
            PlayerPrefs.Save();

            
        }
    }
    public static DateTime GetLoginDate() {
        // Splitting on '-' gives year, month and day; a stored value in any other form makes
        // int.Parse or the DateTime constructor throw.
        string[] dates = PlayerPrefs.GetString(KEY_LOGIN_DATE, "1970-1-1").Split('-');
        return new DateTime(int.Parse(dates[0]), int.Parse(dates[1]), int.Parse(dates[2]));
    }
    public static int GetLoginDays() {
        return PlayerPrefs.GetInt(KEY_LOGIN_DAYS, 0);
    }
    public static void SetLoginAwardIndex() {
        // Takes no value, and each call advances the stored index by exactly one.
        PlayerPrefs.SetInt(KEY_LOGIN_AWARD_INDEX, GetLoginAwardIndex() + 1);
        PlayerPrefs.Save();
    }
    public static int GetLoginAwardIndex() {
        return PlayerPrefs.GetInt(KEY_LOGIN_AWARD_INDEX, 0);
    }
    public static void SetLoginAwardGet(bool isGet) {
        PlayerPrefs.SetInt(KEY_LOGIN_AWARD_GET, isGet ? 1 : 0);
        PlayerPrefs.Save();
    }
    public static bool GetLoginAwardGet() {
        // No default is given, so an unset key reads as 0 and counts as not collected.
        return PlayerPrefs.GetInt(KEY_LOGIN_AWARD_GET) == 1 ;
    }

    public static void AddTotalPlayTimes() {
        PlayerPrefs.SetInt(KEY_TOTAL_PLAY_TIMES, GetTotalPlayTimes() + 1);
        PlayerPrefs.Save();
    }
    public static int GetTotalPlayTimes() {
        return PlayerPrefs.GetInt(KEY_TOTAL_PLAY_TIMES, 0);
    }

    /// <summary>
    /// Passing true resets the counter to 0, while the default false adds one; the value is saved
    /// either way.
    /// </summary>
    public static void SetLevelClearTimes(bool clear = false) {
        if (clear) {
            PlayerPrefs.SetInt(KEY_LEVEL_CLEAR_TIMES, 0);
        } else {
            PlayerPrefs.SetInt(KEY_LEVEL_CLEAR_TIMES, GetLevelClearTimes() + 1);
        }PlayerPrefs.Save();
    }
    public static int GetLevelClearTimes() {
        return PlayerPrefs.GetInt(KEY_LEVEL_CLEAR_TIMES, 0);
    }

    public static void AddMTBackgroundPlay(bool reset = false) {
        // Passing reset sets the counter to 0; otherwise it adds one to the stored value.
        PlayerPrefs.SetInt(KEY_MT_BACKGROUND_PLAY, reset ? 0 : GetMTBackgroundPlay() + 1);
        PlayerPrefs.Save();
    }
    public static int GetMTBackgroundPlay() {
        return PlayerPrefs.GetInt(KEY_MT_BACKGROUND_PLAY, 0);
    }

    public static void SetLevelIndex(int index) {
        // The index only moves forward: a value equal to or below the stored one is ignored, which
        // also keeps Track_Level_Achieved from running on replays.
        if (index <= GetLevelIndex()) return;

        PlayerPrefs.SetInt(KEY_LEVEL_INDEX, index);
        PlayerPrefs.Save();

        Track_Level_Achieved();
    }
    public static int GetLevelIndex() {
        return PlayerPrefs.GetInt(KEY_LEVEL_INDEX, 0);
    }

    public static void SetLevelData(string json) {
        PlayerPrefs.SetString(KEY_LEVEL_DATA, json);
        PlayerPrefs.Save();
    }
    public static string GetLevelData() {
        // Returns an empty string when nothing is stored, and LevelDataManager.Load treats that as
        // having no saved data.
        return PlayerPrefs.GetString(KEY_LEVEL_DATA);
    }

    public static void SetLevelLastPlay(int index) {
        PlayerPrefs.SetInt(KEY_LEVEL_LAST_PLAY, index);
        PlayerPrefs.Save();
    }
    public static int GetLevelLastPlay() {
        return PlayerPrefs.GetInt(KEY_LEVEL_LAST_PLAY, 0);
    }

    public static void SetOwnKey(int num) {
        // Clamped to at most 3; values below zero are stored unchanged.
        if (num >  3) num = 3;

        PlayerPrefs.SetInt(KEY_OWN_KEY, num);
        PlayerPrefs.Save();
    }
    public static int GetOwnKey() {
        return PlayerPrefs.GetInt(KEY_OWN_KEY, 0);
    }

    /// <summary>
    /// Any int can be stored, but GetTurntablePlayed reports true only for 1.
    /// </summary>
    public static void SetTurntablePlayed(int turned = 1) {
        PlayerPrefs.SetInt(KEY_TURNTABLE_PLAYED, turned);
        PlayerPrefs.Save();
    }
    public static bool GetTurntablePlayed() {
        return PlayerPrefs.GetInt(KEY_TURNTABLE_PLAYED) == 1;
    }


    #region 分组方案
    private const string KEY_AB_TEST = "ABTest";
    private const string KEY_AB_INIT_VERSION = "ABInitVersion";
    public static GameModeType ABGameType { get; private set; }
    public static string Version_ABTest { get; private set; } //分组版本定义
    /// <summary>
    /// Computed inside InitABType and also read by SetTestModeABType, so it is 0 until InitABType
    /// has run.
    /// </summary>
    static int DEFAULT_AB_VERSION;
    const int AB_GROUP_PART = 4;
    //分组版本定义
    public static void InitABType(GameModeType? forceSetType = null) {
        //定义分组版本号规则：基础版本号数字 + 4个数字
        DEFAULT_AB_VERSION = int.Parse("1.0.5".Replace(".", "").PadRight(AB_GROUP_PART, '0'));

        // A forced type bypasses both the stored A/B flag and the device id.
        if (forceSetType != null) {
            ABGameType = (GameModeType)forceSetType;
        } else {
            if (GetUserABTest()) {
                // A user counts as old when the stored init version differs from "1.0.5", or when
                // _MT_INSTALL is nonzero but no init version was ever stored. Because
                // GetABInitVersion defaults to "1.0.5", an unset key alone never trips the first
                // test.
                if (GetABInitVersion() != "1.0.5" || (PlayerPrefs.GetInt("_MT_INSTALL", 0) != 0 && !HadSetABVersionBefore())) {
                    ABGameType = GameModeType.Mode_OldUser;
                } else {
                    //使用deviceId进行分组
                    string uid = WJUtils.GetDeviceUID();
                    // The last six hex characters of the device id become a number of at most
                    // 0xFFFFFF; an id shorter than six characters, or one that is not hexadecimal,
                    // throws.
                    int numId = Convert.ToInt32(uid.Substring(uid.Length - 6, 6), 16);

                    int modulo = System.Enum.GetValues(typeof(GameModeType)).Length - 1;//模数是启用的方案个数
                    // With four members the modulo is 3, so numId falls in 0..2; for example, an
                    // id ending in 00000A gives 10 % 3 = 1, which is Mode_B.
                    numId = modulo > 0 ? numId % modulo : 0;

                    Debug.Log("##########AB Test uid New User===========modulo=" + modulo);
                    switch (numId) {
                        case 0:
                            ABGameType = GameModeType.Mode_Default;
                            break;
                        case 1:
                            ABGameType = GameModeType.Mode_B;
                            break;
                        case 2:
                            ABGameType = GameModeType.Mode_C;
                            break;
                        default:
                            ABGameType = GameModeType.Mode_OldUser;
                            break;
                    }
                }
            } else {
                // With A/B testing switched off, every user goes into the default group.
                ABGameType = GameModeType.Mode_Default;
            }
        }

        // For "1.0.5", removing the dots gives "105", which is padded to four digits as 1050, so
        // Mode_B yields "1051" and Mode_OldUser yields "1053".
        Version_ABTest = (DEFAULT_AB_VERSION + (int)ABGameType).ToString();

        Debug.Log("##########AB Test version ========IsOpen: " + GetUserABTest().ToString() + "===Version: " + Version_ABTest);
    }
    /// <summary>
    /// Overrides the group without touching any stored flag, and builds the version from
    /// DEFAULT_AB_VERSION as InitABType last computed it.
    /// </summary>
    public static void SetTestModeABType(GameModeType type) {
        ABGameType = type;
        Version_ABTest = (DEFAULT_AB_VERSION + (int)ABGameType).ToString();
    }
    public static void SetUserABTest(bool doTest) {
        PlayerPrefs.SetInt(KEY_AB_TEST, doTest ? 1 : 0);
        PlayerPrefs.Save();
    }
    public static bool GetUserABTest() {
        return PlayerPrefs.GetInt(KEY_AB_TEST, 0) == 1;
    }

    public static void SetABInitVersion() {
        PlayerPrefs.SetString(KEY_AB_INIT_VERSION, "1.0.5");
        PlayerPrefs.Save();
    }
    public static string GetABInitVersion() {
        // Defaults to "1.0.5" when unset, so only HadSetABVersionBefore can tell whether the value
        // was ever stored.
        return PlayerPrefs.GetString(KEY_AB_INIT_VERSION, "1.0.5");
    }
    public static bool HadSetABVersionBefore() {
        return PlayerPrefs.GetString(KEY_AB_INIT_VERSION, "") != "";
    }
    #endregion

}
