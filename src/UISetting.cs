/*
 * Settings window. Start syncs the sound, music and vibration toggle pairs from saved values,
 * hides the channel-specific nodes, shows the privacy button, and hooks OnCloseOpen to reopen the
 * main menu. The toggle handlers write the setting and swap the visible button of each pair.
 * ButtonEvent_Restore starts two purchase-restore requests; each shows localized tip 1053 on
 * success and can grant the no-ads purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// UI设置界面
/// </summary>
public class UISetting : UIWindowBase
{
    public GameObject Root_Lion;
    public GameObject Root_Vivo;
    /// <summary>
    /// Each array is a pair: element 0 is shown when the setting is off or muted, and element 1
    /// when it is on.
    /// </summary>
    public Button[] Btn_Audio;
    public Button[] Btn_BGM;
    public Button[] Btn_Vibrate;
    public Button Btn_Privacy;
    public Button Btn_Restore;
        
    private void Start()
    {
        //初始化音效,震动状态
        Btn_Audio[0].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMuteSoundEffect", 0) == 1);
        Btn_Audio[1].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMuteSoundEffect", 0) == 0);
        Btn_BGM[0].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMuteBackground", 0) == 1);
        Btn_BGM[1].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMuteBackground", 0) == 0);
        Btn_Vibrate[0].gameObject.SetActive(!GameData.GetVibrate());
        Btn_Vibrate[1].gameObject.SetActive(GameData.GetVibrate());

        //隐藏渠道专属节点
        Root_Lion.SetActive(false);
        Root_Vivo.SetActive(false);

        //全平台显示隐私协议
        Btn_Privacy.gameObject.SetActive(true);

        //关闭打开
        OnCloseOpen += () => {
            // Added with +=, so any handler already on OnCloseOpen still runs. Closing this window
            // leads back to the main menu.
            UIManager.Instance.OpenWindow<UIMainMenu>(EUIName.MainMenu);
        };
    }

    /// <summary>
    /// 界面关闭
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    public void ButtonEvent_Close()
    {
        Close();

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    public void ButtonEvent_Vibrate(bool on)
    {
        // Each toggle handler updates the stored setting first and then shows the button that
        // matches the new state.
        GameData.SetVibrate(on);
        Btn_Vibrate[0].gameObject.SetActive(!on);
        Btn_Vibrate[1].gameObject.SetActive(on);

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    public void ButtonEvent_Audio(bool on)
    {
        WJSound2D.MuteSoundEffect = !on;
        Btn_Audio[0].gameObject.SetActive(!on);
        Btn_Audio[1].gameObject.SetActive(on);

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    public void ButtonEvent_BGM(bool on)
    {
        WJSound2D.MuteBackground = !on;
        Btn_BGM[0].gameObject.SetActive(!on);
        Btn_BGM[1].gameObject.SetActive(on);

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    /// <summary>
    /// 恢复购买
    /// </summary>
    public void ButtonEvent_Restore()
    {
        // The delegate is assigned before InAppRestore so that it is in place for the result. Each
        // press replaces it rather than adding another handler.
        IapManager.restoreFinishDelegate = (sku, result) =>
        {
            // A repeated purchase and a sandbox success also count as restored. Only the no-ads
            // product id calls OnBuyAds, but any success shows the tip.
            if (result == IapManager.IapResult.Success || result == IapManager.IapResult.RepeatedPurchase || result == IapManager.IapResult.IOSSandboxSuccess)
            {
                Debug.Log("恢复购买成功");

                if (sku == "st20200616phonoads")
                {
                    ShopManager.OnBuyAds();
                }

                UIManager.Instance.CreatFloatingTips(LocalizationSetting.Instance.GetString("1053"));
            }
        };
        IapManager.InAppRestore();

        //OPPO专用API InAppRestore
        WJUtils.InAppRestore(9001, (callbackTag, callbackValue) =>
        {
            // This path treats tag 9001 with value R as success and grants no-ads without checking
            // any product id.
            if (callbackTag == 9001 && callbackValue == "R")
            {
                Debug.Log("恢复购买成功");

                ShopManager.OnBuyAds();

                UIManager.Instance.CreatFloatingTips(LocalizationSetting.Instance.GetString("1053"));
            }
        });

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    public void ButtonEvent_Privacy()
    {
        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);

        WJUtils.OpenURL("https://www.studio.example/privacy_policy_zh.html", true);
    }

    public void ButtonEvent_URL(string url)
    {
        // Opens the given address directly through Unity's Application.OpenURL, while the privacy
        // button goes through WJUtils.
        Application.OpenURL(url);
    }
}
