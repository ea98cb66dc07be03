/*
 * Runs the consent dialog for analytics and ads across four pages while the game is paused. Open
 * loads the stored choices into two flags, hides the banner and shows the requested page; toggles
 * and buttons then edit the flags and move between pages. Only CloseTrue saves the flags, sends
 * the tracking event, restores the banner and time scale and closes the window, since the
 * inherited Close is overridden to do nothing.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Networking;

public class UIGDPR : UIWindowBase
{
    public GameObject Background;

    public GameObject[] Root_Page;//0 一级界面，1 二级界面 2 三级界面 3 无数据

    public GameObject[] Btn_Switch_Analytics;//0 非选中状态 1 选中状态
    public GameObject[] Btn_Switch_Ads;

    //三级界面
    public Toggle Toggle_Analytics;
    public Toggle Toggle_Ads;

    public GameObject[] URL_ios;
    public GameObject[] URL_google;

    private bool _bAllowAnalytics;
    private bool _bAllowAds;
    private int m_StartPage;

    public void Open(int page)
    {
        // Time stays frozen until CloseTrue sets the scale back to 1.
        Time.timeScale = 0;
        m_StartPage = page;

        _bAllowAnalytics = GameData.GetGDPR_Analytics();
        _bAllowAds = GameData.GetGDPR_ADS();

        AdsManager.HideBanner();

        // The iOS link objects are always hidden and the Google ones always shown.
        foreach (var item in URL_ios)
        {
            item.SetActive(false);
        }

        foreach (var item in URL_google)
        {
            item.SetActive(true);
        }

        Background.SetActive(true);
        ShowPage(m_StartPage);
    }

    /// <summary>
    /// Track GDPR choice
    /// 0 Reject Ad and analytics
    /// 1 Accept analytics only
    /// 2 Accept Ad only
    /// 3 Accept AD and analytics
    /// 4 quit
    /// </summary>
    private void TrackGDPR()
    {
        // Maps the two flags to the codes listed above; for example ads off and analytics on sends
        // 1.
        if (!_bAllowAds&&!_bAllowAnalytics)
        {
            MagicTavernHelper.Track("gdpr", new object[] { 0 });
        }
        else if (!_bAllowAds&&_bAllowAnalytics)
        {
            MagicTavernHelper.Track("gdpr", new object[] { 1 });
        }
        else if (_bAllowAds && !_bAllowAnalytics)
        {
            MagicTavernHelper.Track("gdpr", new object[] { 2 });
        }
        else if(_bAllowAds && _bAllowAnalytics)
        {
            MagicTavernHelper.Track("gdpr", new object[] { 3 });
        }
    }

    /// <summary>
    /// Left empty, so a generic Close call leaves the dialog open; only CloseTrue dismisses it.
    /// </summary>
    public override void Close()
    { }

    private void CloseTrue()
    {
        //上次是否普通分析
        bool last = GameData.GetGDPR_Analytics();
        // The stored choice is read before saving. If analytics was on, the event is tracked
        // before the new choice is stored; if it was off and is now on, only after. Going from on
        // to off with ads off still sends 0; off to off sends nothing.
        if (last)
        {
            TrackGDPR();
        }

        GameData.SetGDPR_ADS(_bAllowAds);
        GameData.SetGDPR_Analytics(_bAllowAnalytics);
        
        if (!last && _bAllowAnalytics)
        {
            TrackGDPR();
        }

        // Runs after both setters, so it sees the new choices.
        GameData.InitGDPRState();

        AdsManager.ShowBanner();

        Time.timeScale = 1;

        base.Close();
    }

    private void ShowPage(int index)
    {
        // Only the page at index stays active; an index outside the array hides all pages.
        for (int i = 0; i < Root_Page.Length; i++)
        {
            Root_Page[i].SetActive(i == index);
        }

        // Page 2 copies the flags into the toggles and redraws both switches to match.
        if (index == 2)
        {
            Toggle_Analytics.isOn = _bAllowAnalytics;
            Toggle_Ads.isOn = _bAllowAds;
            OnToggle_Analytics(Toggle_Analytics.isOn);
            OnToggle_Ads(Toggle_Ads.isOn);
        }
    }

    public void ButtonEvent_Accept(int page)
    {
        // Pages 0 and 1 accept both and close. On page 2, any toggle left off leads to page 3
        // instead of closing; accepting on page 3 returns to page 2.
        switch (page)
        {
            case 0:
                OnToggle_Analytics(true);
                OnToggle_Ads(true);
                CloseTrue();
                break;
            case 1:
                OnToggle_Analytics(true);
                OnToggle_Ads(true);
                CloseTrue();
                break;
            case 2:
                // Reads the toggles, not the flags.
                if (!Toggle_Analytics.isOn || !Toggle_Ads.isOn)
                {
                    ShowPage(3);
                }
                else
                {
                    CloseTrue();
                }
                break;
            case 3:
                ShowPage(2);
                break;
        }
    }

    public void ButtonEvent_Next(int page)
    {
        // Next moves 0 to 1, 1 to 2 and 2 back to 1; on page 3 it closes with the flags as they
        // stand.
        switch (page)
        {
            case 0:
                ShowPage(1);
                break;
            case 1:
                ShowPage(2);
                break;
            case 2:
                ShowPage(1);
                break;
            case 3:
                CloseTrue();
                break;
        }
    }

    /// <summary>
    /// Shows the matching switch graphic and sets the flag; nothing is saved until CloseTrue.
    /// </summary>
    public void OnToggle_Analytics(bool on)
    {
        Btn_Switch_Analytics[0].SetActive(!on);
        Btn_Switch_Analytics[1].SetActive(on);

        _bAllowAnalytics = on;
    }

    public void OnToggle_Ads(bool on)
    {
        Btn_Switch_Ads[0].SetActive(!on);
        Btn_Switch_Ads[1].SetActive(on);

        _bAllowAds = on;
    }

    public void ButtonEvent_URL(Text text)
    {
        // Opens whatever text the tapped label shows as a URL.
        Application.OpenURL(text.text);
    }

    void OnApplicationFocus(bool focus)
    {
        // Each loss of focus while the dialog exists sends code 4.
        if (!focus)
        {
            MagicTavernHelper.Track("gdpr", new object[] { 4 });
        }
    }
}
