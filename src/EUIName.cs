/// <summary>
/// 视窗名称: one member per window. UIManager.OpenWindow loads the prefab "UI/" + the member name
/// from Resources and names the instance after it, and CheckTopWindow parses that name back, so a
/// member, its prefab and the window's script (UI + name) must keep the same name.
/// </summary>
public enum EUIName
{
    LaunchLoading,  // UILaunchLoading, 启动加载条
    Preloading,     // UIPreloading, 关卡加载遮罩
    MainMenu,       // UIMainMenu, 主菜单
    GamePlay,       // UIGamePlay, 关卡中界面
    GameOver,       // UIGameOver, 结算
    Skin,           // UISkin, 皮肤
    SkinUnlock,     // UISkinUnlock, 皮肤解锁
    Setting,        // UISetting, 设置
    GDPR,           // UIGDPR
    GDPRTips,       // UIGDPRTips, 自动关闭的GDPR提示
    FloatingTips,   // UIFloatingTips, 浮动提示
    MessageBox,     // UIMessageBox, 对话框
    NetWarning,     // UINetWarning, 网络警告
    ContactUs,      // UIContactUs, 联系我们
    Test,           // UITest, 调试界面
}
