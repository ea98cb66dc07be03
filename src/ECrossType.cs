public partial class AdsManager
{
    /// <summary>
    /// 交叉推广出入口类型, 以int汇报给统计, 不要修改已有数值
    /// </summary>
    public enum ECrossType
    {
        SkinUnlock = 2, //皮肤解锁界面
        NetWarning = 3, //网络提示界面
    }
}
