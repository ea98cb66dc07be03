/// <summary>
/// 游戏全局设置与调试开关
/// </summary>
public static class GameSetting
{
    //发布平台,国际版走AB实验,其余为国内包
    public static PlatformVersion AppPlatform = PlatformVersion.International;

    //显示GM调试按钮
    public static bool Test_ShowGMTools = false;
    //显示FPS
    public static bool ShowFPS = false;
    //UIManager不加载GDPR流程
    public static bool Test_UIManagerNotLoad = false;
    //GM:提示不需要看视频
    public static bool GM_HintNoVideo = false;

    //碰撞判定的相对速度阈值
    public static float RelativeSpeedThredhold = 1f;
}
