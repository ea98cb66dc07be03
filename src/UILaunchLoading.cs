/*
 * Shows a startup progress bar. Once at least TOTAL_TIME seconds have passed and MagicTavernHelper
 * reports that it is initialized, it opens UIPreloading to load the saved level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// UI启动加载器
/// </summary>
public class UILaunchLoading : UIWindowBase
{
    public Image Im_Logo;
    public Slider m_Slider;

    //静待时间,取决于加载画面渐入渐出的总时长
    const float TOTAL_TIME = 3.2f;

    protected override void Awake()
    {
        base.Awake();
    }

    //持续检测是否加载完资源,如果完成关闭界面打开MainMenu
    IEnumerator Start()
    {
        m_Slider.value = 0;
        float duration = 0;
        yield return new WaitUntil(() =>
        {
            duration += Time.deltaTime;
            // Lerp clamps its input, so the bar reads 0.5 at 1.6 s and is full at 3.2 s. It then
            // stays full while initialization is still pending.
            m_Slider.value = Mathf.Lerp(0f, 1f, duration / TOTAL_TIME);
            return duration >= TOTAL_TIME && MagicTavernHelper.IsInited;
        });
        DoCloseEvent();
    }

    /// <summary>
    /// 界面关闭
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    void DoCloseEvent()
    {
        UIManager.Instance.OpenWindow<UIPreloading>(EUIName.Preloading, (win) =>
        {
            //隐藏背景自爱UIPreloading中读条,防止和加载图一起显示
            win.SetAlpha0();
            // OpenLevel with no config picks the level from saved progress.
            win.OpenLevel();
        });
    }
}
