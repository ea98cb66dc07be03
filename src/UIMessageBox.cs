/*
 * Shows either a modal message with a confirm button through Open, or a self-closing floating
 * message through OpenFloat and the static CreatFloat helper. The floating form hides the mask and
 * the button, sets full alpha, and starts FloatClose, which fades the window out and closes it.
 * Calling OpenFloat again restarts that timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// UI消息提示框
/// </summary>
public class UIMessageBox : UIWindowBase
{
    public Image Im_mask;
    public Button Btn_Sure;
    public Text Text_Info;
    public Text Text_Btn;

    /// <summary>
    /// Handle of the running fade, kept so a new OpenFloat can stop it before starting another.
    /// </summary>
    Coroutine Co_FloatClose;

    /// <summary>
    /// 打开对话框
    /// </summary>
    public void Open(string infoTxt, string btnTxt = "")
    {
        // An empty button text falls back to localized string 1016, and so does calling Open
        // without a second argument.
        if (btnTxt == "")
        {
            btnTxt = LocalizationSetting.Instance.GetString("1016");
        }
        Text_Info.text = infoTxt;
        Text_Btn.text = btnTxt;
    }

    /// <summary>
    /// 打开浮动对话框
    /// </summary>
    public void OpenFloat(string infoTxt)
    {
        Text_Info.text = infoTxt;
        Text_Info.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        Im_mask.gameObject.SetActive(false);
        Btn_Sure.gameObject.SetActive(false);
        if (Co_FloatClose != null)
            StopCoroutine(Co_FloatClose);
        // Reset to 1 because an interrupted fade may have left the group partly transparent.
        m_CanvasGroup.alpha = 1;
        Co_FloatClose = StartCoroutine(FloatClose());
    }

    /// <summary>
    /// 创建浮动对话框
    /// </summary>
    /// <param name="infoTxt"></param>
    public static void CreatFloat(string infoTxt)
    {
        UIMessageBox win;
        // An already open message box is reused; otherwise one is opened and the text is set in
        // its ready callback.
        win = UIManager.Instance.GetOpenWindow<UIMessageBox>(EUIName.MessageBox);
        if (win == null)
        {
            UIManager.Instance.OpenWindow<UIMessageBox>(EUIName.MessageBox, (winfloat) => 
            { 
                winfloat.OpenFloat(infoTxt);
            });
        }
        else
        {
            win.OpenFloat(infoTxt);
        }
    }

    /// <summary>
    /// 界面关闭
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    public void ButtonEvent_OK()
    {
        Close();
    }

    IEnumerator FloatClose()
    {
        yield return new WaitForSeconds(1);
        float duration = 0.5f;
        yield return new WaitWhile(() =>
        {
            // After a one-second hold, alpha follows the time left out of 0.5 s: with 0.25 s left
            // it is 0.5. The window closes when the time runs out.
            m_CanvasGroup.alpha = duration / 0.5f;
            duration -= Time.deltaTime;
            return duration > 0;
        });
        Close();
    }
}
