using UnityEngine;

/// <summary>
/// 通用接口: 按SoundTemplate表播放音效和背景音乐, 广告开关
/// </summary>
public static class Common
{
    public enum AdsPosition
    {
        Bottom,
    }

    /// <summary>
    /// 播放音效; a key with no SoundTemplate row plays nothing.
    /// </summary>
    public static void PlaySoundEffect(string key)
    {
        SoundTemplate config = SoundTemplate.Tem(key);
        if (config == null)
        {
            Debug.Log("Sound not found: " + key);
            return;
        }
        WJSound2D.PlayEffect(config.Name, config.IsLoop, config.Volume, config.Delay, config.MutexSoundID, config.MutexAndStopSoundID);
    }

    /// <summary>
    /// 停止音效
    /// </summary>
    public static void StopSoundEffect(string key)
    {
        SoundTemplate config = SoundTemplate.Tem(key);
        if (config == null)
        {
            return;
        }
        WJSound2D.StopEffect(config.Name);
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public static void PlayBackground(string key)
    {
        SoundTemplate config = SoundTemplate.Tem(key);
        if (config == null)
        {
            Debug.Log("Background not found: " + key);
            return;
        }
        WJSound2D.PlayBackground(config.Name, config.IsLoop, config.Volume);
    }

    /// <summary>
    /// 是否已购买去广告: GameData's no-ads flag or the SDK's.
    /// </summary>
    public static bool IsAdsRemoved()
    {
        return GameData.GetNoAds() || WJUtils.IsAdsRemoved();
    }

    /// <summary>
    /// 显示Banner, 位置由SDK配置决定
    /// </summary>
    public static void ShowBanner(AdsPosition position)
    {
        if (IsAdsRemoved())
        {
            return;
        }
        WJUtils.StartBanner();
    }

    /// <summary>
    /// 显示插屏
    /// </summary>
    public static void ShowInterstitial()
    {
        if (IsAdsRemoved())
        {
            return;
        }
        WJUtils.ShowInterstitial();
    }

    /// <summary>
    /// 国内广告包
    /// </summary>
    public static bool IsDomesticAdPackage()
    {
        return GameSetting.AppPlatform != PlatformVersion.International;
    }
}
