/// <summary>
/// 奖励配置: one entry of an award pool. TUtility's draws pick entries by Weight.
/// </summary>
[System.Serializable]
public class AwardConfig
{
    /// <summary>
    /// Draw weight; 0 means the entry is never drawn by GetRandomAwardByMulti.
    /// </summary>
    public int Weight;
}
