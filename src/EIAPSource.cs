/// <summary>
/// 内购入口来源, 以int汇报给统计(ShopManager.RequestPurchase), 不要修改已有数值
/// </summary>
public enum EIAPSource
{
    None = 0,
    MainMenu = 1,       //主界面去广告
    PlayerInfo = 2,     //资产信息条金币
}
