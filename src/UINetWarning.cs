using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// UI网络警告提示框
/// </summary>
public class UINetWarning : UIWindowBase
{
    // Start is called before the first frame update
    void Start()
    {
        // Cross ads are hidden while the warning shows and come back when it closes.
        UIManager.CancleCrossAds();
    }

    // Update is called once per frame
    void Update()
    {
        // Closes itself as soon as any network is reachable; it is never closed from here while
        // offline.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Close();
        }
    }

    /// <summary>
    /// 界面关闭
    /// </summary>
    public override void Close()
    {
        base.Close();
        UIManager.ShowCrossAds();
    }
}
