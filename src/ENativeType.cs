public partial class AdsManager
{
    /// <summary>
    /// 信息流广告出入口类型, 以int汇报给统计, 不要修改已有数值
    /// </summary>
    public enum ENativeType
    {
        GameOver = 1,   //结算界面
        MainMenu = 2,   //主界面
    }
}
