/// <summary>
/// 发布平台版本, 与GameSetting.AppPlatform比较(PlatformHide按它隐藏节点)
/// </summary>
public enum PlatformVersion
{
    International = 0,  //国际版
    MOBILE = 1,         //国内移动平台
}
