/// <summary>
/// 内购入口来源, 以int汇报给统计(ShopManager.RequestPurchase), 不要修改已有数值
/// </summary>
public enum EIAPSource
{
    MainMenu = 1,       //主界面去广告
}
