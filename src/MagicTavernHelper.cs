using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MagicTavern统计: works out each event's values from the game's state and hands it to the SDK.
/// Every event carries its arguments as v1, v2... plus "level" (1001 + level index, as the
/// Facebook events) and "confversion" (the A/B version).
/// </summary>
public static class MagicTavernHelper
{
    /// <summary>
    /// 关卡开始方式. Sent as int, so don't renumber existing members.
    /// </summary>
    public enum LevelStartType
    {
        None = 0,               //默认
        MainStart = 1,          //主界面开始
        WinContinue = 2,        //胜利后继续
        WinReplay = 3,          //胜利后重玩
        FailAutoReplay = 4,     //失败后自动重玩
        FailClickReplay = 5,    //失败后点击重玩
        FailSkip = 6,           //失败后视频跳关
        GameOverHintReplay = 7, //失败后视频提示重玩
        GamePlaySkip = 8,       //游戏中视频跳关
        GamePlayReplay = 9,     //游戏中重玩
    }

    /// <summary>
    /// 关卡结束方式. Sent as int, so don't renumber existing members.
    /// </summary>
    public enum LevelEndType
    {
        EndWin = 1,         //胜利
        EndFail = 2,        //失败
        GamePlaySkip = 3,   //游戏中跳关
        GamePlayReplay = 4, //游戏中重玩
    }

    /// <summary>
    /// 广告失败原因. Sent as int, so don't renumber existing members.
    /// </summary>
    public enum ADS_FAILED
    {
        None = 0,
        NetworkNotReachable = 1,    //无网络
        NotReady = 2,               //广告未准备好
        Cooldown = 3,               //间隔时间未到
        UserCancel = 4,             //用户取消
    }

    private const string KEY_INSTALL = "_MT_INSTALL";

    private static int s_AdsLevel;
    private static long s_LevelOpenTime;
    private static long s_LevelStartTime;
    private static LevelStartType s_StartType = LevelStartType.None;

    public static bool IsInited { get { return MagicTavern.IsInited; } }

    public static void Init(string appId, string appKey)
    {
        MagicTavern.Init(appId, appKey);
    }

    /// <summary>
    /// The very first start is sent as "install" and marked under _MT_INSTALL; every start then
    /// sends "app_start" with the login days.
    /// </summary>
    public static void TriggerAppStartEvent()
    {
        if (PlayerPrefs.GetInt(KEY_INSTALL, 0) == 0)
        {
            PlayerPrefs.SetInt(KEY_INSTALL, 1);
            PlayerPrefs.Save();
            Track("install");
        }
        Track("app_start", GameData.GetLoginDays());
    }

    /// <summary>
    /// 通用埋点, args become v1, v2... in order.
    /// </summary>
    public static void Track(string eventName, params object[] args)
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();
        if (args != null)
        {
            for (int i = 0; i < args.Length; i++)
            {
                properties["v" + (i + 1)] = args[i];
            }
        }
        properties["level"] = GetLevelId();
        properties["confversion"] = GetConfVersion();
        MagicTavern.Track(eventName, properties);
    }

    /// <summary>
    /// 广告埋点: v1 ad type, v2 action, v3 entry, v4 failure reason, v5 the level stored by
    /// SetAdsGameState. A finished interstitial or video, and a video click, also count towards
    /// GameData's milestone events.
    /// </summary>
    public static void TrackADS(string adsType, int action, int entry, ADS_FAILED failed)
    {
        Track("ads", adsType, action, entry, (int)failed, s_AdsLevel);

        bool isVideo = adsType == AdsManager.EAdsType.rewardedVideo.ToString();
        if (action == (int)AdsManager.EActionType.Finish)
        {
            if (adsType == AdsManager.EAdsType.interstitial.ToString())
            {
                GameData.Track_AF_WatchInterTimes();
            }
            else if (isVideo)
            {
                GameData.Track_AF_WatchVideoTimes();
            }
        }
        else if (action == (int)AdsManager.EActionType.Click && isVideo)
        {
            GameData.Track_AF_ClickVideoTimes();
        }
    }

    /// <summary>
    /// 记录请求广告时的游戏状态(关卡)
    /// </summary>
    public static void SetAdsGameState()
    {
        s_AdsLevel = GetLevelId();
    }

    /// <summary>
    /// The level stored by the last SetAdsGameState, for the ad events of Facebook.
    /// </summary>
    public static int GetAdsLevel(string adsType)
    {
        return s_AdsLevel;
    }

    public static string GetConfVersion()
    {
        return GameData.Version_ABTest;
    }

    /// <summary>
    /// 关卡界面打开
    /// </summary>
    public static void LevelOpen()
    {
        s_LevelOpenTime = ConvertToUnixTimestamp(DateTime.Now);
        Track("level_open");
    }

    /// <summary>
    /// 关卡开始: v1 start type, v2 total plays.
    /// </summary>
    public static void LevelStart(LevelStartType type)
    {
        s_LevelStartTime = ConvertToUnixTimestamp(DateTime.Now);
        s_StartType = type;
        GameData.AddTotalPlayTimes();
        Track("level_start", (int)type, GameData.GetTotalPlayTimes());
    }

    /// <summary>
    /// 关卡结束: v1 end type, v2 start type, v3 seconds since the level started.
    /// </summary>
    public static void LevelEnd(LevelEndType type)
    {
        long duration = ConvertToUnixTimestamp(DateTime.Now) - s_LevelStartTime;
        Track("level_end", (int)type, (int)s_StartType, duration);
    }

    /// <summary>
    /// 结算界面关闭: v1 seconds since the level screen opened.
    /// </summary>
    public static void LevelClose()
    {
        Track("level_close", ConvertToUnixTimestamp(DateTime.Now) - s_LevelOpenTime);
    }

    /// <summary>
    /// Unix时间戳(秒)
    /// </summary>
    public static long ConvertToUnixTimestamp(DateTime time)
    {
        return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    /// <summary>
    /// The level being played, or the saved progress outside a level; 1001 is level index 0.
    /// </summary>
    private static int GetLevelId()
    {
        return 1001 + (GameManager.CurrentLevel != null ? GameManager.CurrentLevel.Index : GameData.GetLevelIndex());
    }
}
