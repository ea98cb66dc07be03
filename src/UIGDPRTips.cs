/*
 * Short-lived GDPR tip: hides the warning button on start and closes itself after five seconds,
 * while a click reopens the GDPR window at page 2.
 */
using UnityEngine;

public class UIGDPRTips : UIWindowBase {

    // Use this for initialization
    void Start () {
        UIManager.Instance.Btn_GDPRWarning.gameObject.SetActive(false);
        Invoke("Close", 5f);
    }

    public void ButtonEvent_Click()
    {
        Close();
        UIManager.Instance.OpenGDPRWin(2);
    }

    public override void Close()
    {
        base.Close();
        // Runs after the base close so the warning button can be shown again.
        UIManager.Instance.CheckShowGDPRWarning();
    }
}
