/*
 * Drives the end-of-level window. Open shows either the win branch, which credits the level's
 * coins and may advance skin progress, or the lose branch, which starts a ten-second countdown
 * that replays the level unless a rewarded video pauses it. Both branches show an interstitial
 * whose callbacks pause time behind a mask button. b_PauseCountDown is shared by the countdown,
 * the hint-light flight and the skip and hint buttons. Each button sets a start type on UIGamePlay
 * before opening the preloading window with the current level or with null.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class UIGameOver : UIWindowBase {
	public GameObject Root_Win, Root_Lose;
    public Transform HintLightTrans, LightEndTrans;
    public Text Label_Coin, Label_CountDown, Label_SkinProgress, Label_MoreCoin;
    public Image Im_CountDown, Im_SkinProgress;
    public Button Btn_TimeScaleMask, Btn_Hint, Btn_Skip, Btn_MoreCoin;

    /// <summary>
    /// Set while a skip or hint video runs, and left set after a rewarded success, so the countdown
    /// then never triggers its replay; it also freezes the hint light.
    /// </summary>
    bool b_PauseCountDown;
    /// <summary>
    /// Skin chosen in Open for the progress bar; stays null when every skin is owned.
    /// </summary>
    SkinConfig m_CurrentSkin;
    float m_OldSkinProgress;
    /// <summary>
    /// Set when this level's progress reached 100; AddWinCoin then opens the unlock window.
    /// </summary>
    bool b_IsUnlockSkin;
    /// <summary>
    /// Only when true does a win add the level's skin progress.
    /// </summary>
    bool Is_UpdateLevelIndex;
    bool b_ShowHint = true;

    public void Open(bool win,bool updateLevelIndex)
    {
        UIManager.CreatPlayerInfoItem(this.transform);
        Root_Win.SetActive(win);
        Root_Lose.SetActive(!win);
        Is_UpdateLevelIndex = updateLevelIndex;

        if (win)
        {
            Label_Coin.text = "" + GameManager.CurrentLevel.Money;

            Label_MoreCoin.text = "" + GameManager.CurrentLevel.Money * 4;
            StartCoroutine(AddWinCoin());

            // The bar appears only while some skin is unowned and this level grants progress.
            if (SkinManager.Instance.GetOwnSkinCount() < SkinSetting.Instance.Skins.Length && GameManager.CurrentLevel.AddSkinProgress > 0)
            {
                m_CurrentSkin = null;
                // Picks the first unowned skin from ShowIndexValue onward, then wraps to the skins
                // before it. With 5 skins, ShowIndexValue 3 and skins 3 and 4 owned, the search
                // wraps and takes the first unowned of 0 to 2.
                for (int i = SkinManager.Instance.ShowIndexValue; i < SkinSetting.Instance.Skins.Length; i++)
                {
                    if (!SkinManager.Instance.CheckSkinOwn(SkinSetting.Instance.Skins[i].Key))
                    {
                        m_CurrentSkin = SkinSetting.Instance.Skins[i];
                        break;
                    }
                }

                if (m_CurrentSkin == null)
                {
                    for (int i = 0; i < SkinManager.Instance.ShowIndexValue  && i<SkinSetting.Instance.Skins.Length; i++)
                    {
                        if (!SkinManager.Instance.CheckSkinOwn(SkinSetting.Instance.Skins[i].Key))
                        {
                            m_CurrentSkin = SkinSetting.Instance.Skins[i];
                            break;
                        }
                    }
                }

                if (m_CurrentSkin == null)
                {
                    Im_SkinProgress.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    // The bar first shows the stored progress; AddProgress returns the new total
                    // that UpdateSkinProgress animates toward.
                    m_OldSkinProgress = SkinManager.Instance.CurrentProgressValue;
                    Im_SkinProgress.fillAmount = m_OldSkinProgress / 100f;
                    Label_SkinProgress.text = m_OldSkinProgress + "%";
                    if (Is_UpdateLevelIndex && GameManager.CurrentLevel.AddSkinProgress > 0)
                    {
                        int _value = SkinManager.Instance.AddProgress(GameManager.CurrentLevel.AddSkinProgress);
                        StartCoroutine(UpdateSkinProgress(_value));


                        // At 100 or more the skin counts as unlocked and the show index is set to
                        // the slot after it.
                        if (_value >= 100)
                        {
                            b_IsUnlockSkin = true;
                            SkinManager.Instance.SetShowSkinIndex(SkinSetting.Instance.GetSkinIndex(m_CurrentSkin.Key) + 1);
                        }
                    }
                }
            }
            else
            {
                Im_SkinProgress.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            // A hint is offered only when the level has a HintRoot; otherwise the skip button
            // takes its place.
            b_ShowHint = GameManager.Instance.HintRoot != null;
            HintLightTrans.parent.gameObject.SetActive(b_ShowHint);
            Btn_Hint.gameObject.SetActive(b_ShowHint);
            Btn_Skip.gameObject.SetActive(!b_ShowHint);

            if(b_ShowHint)
            {
                StartCoroutine(LightAnime());
            }            

            StartCoroutine(DelayToReplay());
        }

        // The first callback pauses time and shows the mask; the second resumes.
        AdsManager.ShowChartBoost(win? AdsManager.EInterstitialType.GameWin: AdsManager.EInterstitialType.GameFail,()=> 
        {
            SetTimeScale(true);
        }, () =>
        {
            SetTimeScale(false);
        });

        Common.PlaySoundEffect(win ? "Common:win" : "Common:fail");
    }

    /// <summary>
    /// Besides closing, cancels cross ads and reports the level end.
    /// </summary>
    public override void Close()
    {
        base.Close();
        UIManager.CancleCrossAds();

        // 结束游戏
        MagicTavernHelper.LevelClose();
    }

    /// <summary>
    /// True freezes the game and shows Btn_TimeScaleMask, whose handler ButtonEvent_ResetTimeScale
    /// undoes both.
    /// </summary>
    private void SetTimeScale(bool open)
    {
        Time.timeScale = open ? 0 : 1;
        Btn_TimeScaleMask.gameObject.SetActive(open);
    }

    public void ButtonEvent_ResetTimeScale()
    {
        SetTimeScale(false);
    }

    private void CheckPopWin()
    {
    }

    IEnumerator AddWinCoin()
    {
        // Waits until this frame has been rendered before reading Label_Coin's world position,
        // from which the coin credit starts.
        yield return new WaitForEndOfFrame();
        GameData.SetCoin(GameManager.CurrentLevel.Money, Label_Coin.transform.position, true);
        yield return new WaitForSeconds(1);
        // The unlock window opens one second after the coins are credited; CheckPopWin runs when
        // it closes, or at once when nothing unlocked.
        if (b_IsUnlockSkin)
        {
            UIManager.Instance.OpenWindow<UISkinUnlock>(EUIName.SkinUnlock, (UISkinUnlock win) =>
            {
                win.OnCloseOpen = () =>
                {
                    CheckPopWin();
                };
                win.Open(m_CurrentSkin);
            });
        }
        else
        {
            CheckPopWin();
        }
    }

    IEnumerator UpdateSkinProgress(int newProgress)
    {
        // After half a second, counts up over half a scaled second in whole percents: from 40 to
        // 70, at 0.25 s the label shows 55%.
        yield return new WaitForSeconds(0.5f);
        float _durtime = 0f;
        float _duration = 0.5f;
        int _value = 0;
        yield return new WaitWhile(() =>
        {
            _durtime += Time.deltaTime;
            _value = (int)Mathf.Lerp(m_OldSkinProgress, newProgress, _durtime / _duration);
            Im_SkinProgress.fillAmount = _value / 100f;
            Label_SkinProgress.text = _value + "%";
            return _durtime < _duration;
        });

        Im_SkinProgress.fillAmount = newProgress / 100f;
        Label_SkinProgress.text = newProgress + "%";
    }

    IEnumerator LightAnime()
    {
        // Reparenting to the window lets the light fly freely; from here on HintLightTrans.parent
        // is this window, so the Animation played next is the window's own.
        HintLightTrans.SetParent(transform);

        Vector3 _startPos = HintLightTrans.position;
        yield return new WaitForSeconds(0.5f);
        HintLightTrans.parent.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(0.5f);
        float _durtime = 0f;
        yield return new WaitWhile(() =>
        {
            if (!b_PauseCountDown)
            {
                // _durtime is the lerp factor itself, so the flight lasts one scaled second, grows
                // from 0.6 to full scale and halts while the countdown is paused.
                HintLightTrans.position = Vector3.Lerp(_startPos, LightEndTrans.position, _durtime);
                HintLightTrans.localScale = Vector3.one * Mathf.Lerp(0.6f, 1f, _durtime);
                _durtime += Time.deltaTime;
            }
            return _durtime < 1;
        });

        // On arrival the hint button plays its animation and adopts the light, which then moves
        // with the button.
        Btn_Hint.GetComponent<Animation>().Play();
        HintLightTrans.SetParent(Btn_Hint.transform);
    }

    IEnumerator DelayToReplay()
    {
        // Ten-second countdown. The fill drops from 1 to 0, and the label rounds up, so 9.3 shows
        // 10. It holds while a skip or hint video plays.
        float time = 10;

        yield return new WaitWhile(() =>
        {
            Im_CountDown.fillAmount = time / 10;
            Label_CountDown.text = "" + Mathf.CeilToInt(time);
            if (!b_PauseCountDown)
            {
                time -= Time.deltaTime;
            }
            return time > 0;
        });

        // Reached only when the countdown runs out; the level then replays as an automatic fail
        // replay.
        UIGamePlay.GameLevelStartType = MagicTavernHelper.LevelStartType.FailAutoReplay;

        // 重玩本关
        UIManager.Instance.OpenWindow<UIPreloading>(EUIName.Preloading, win =>
        {
            win.OpenLevel(GameManager.CurrentLevel);
        });
    }

    public void ButtonEvent_MoreCoin()
    {
        // A paid-out video credits four times the level's coins from the button and hides the
        // button, so the bonus is granted once per window.
        AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.GameOverMoreCoin, null, success =>
        {
            if (success)
            {
                GameData.SetCoin(GameManager.CurrentLevel.Money * 4, Btn_MoreCoin.transform.position, true);
                Btn_MoreCoin.gameObject.SetActive(false);
            }
        });
        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    public void ButtonEvent_Replay()
    {
        UIGamePlay.GameLevelStartType = MagicTavernHelper.LevelStartType.WinReplay;

        UIManager.Instance.OpenWindow<UIPreloading>(EUIName.Preloading, win =>
        {
            win.OpenLevel(GameManager.CurrentLevel);
        });
        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    public void ButtonEvent_Continue()
    {
        UIGamePlay.GameLevelStartType = MagicTavernHelper.LevelStartType.WinContinue;

        // 跳转到下一关
        UIManager.Instance.OpenWindow<UIPreloading>(EUIName.Preloading, win =>
        {
            win.OpenLevel(null);
        });
        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    public void ButtonEvent_Skip()
    {
        // A true return means the video is showing, so the countdown pauses at once.
        if (AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.GameOverSkip, null, success =>
        {
            // A video closed without its reward lets the countdown run on.
            b_PauseCountDown = success;
            if (success)
            {
                // Skipping advances the level index before loading, then opens with null as
                // Continue does.
                UIGamePlay.UpdateLevelIndex();
                UIGamePlay.GameLevelStartType = MagicTavernHelper.LevelStartType.FailSkip;
                UIManager.Instance.OpenWindow<UIPreloading>(EUIName.Preloading, win =>
                {
                    win.OpenLevel(null);
                });
            }
        }) == true)
        {
            b_PauseCountDown = true;
        }

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    public void ButtonEvent_Hint()
    {
        // Same pause handling as ButtonEvent_Skip, but success replays the current level instead
        // of advancing.
        if (AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.GameOverHint, null, success =>
        {
            b_PauseCountDown = success;
            if (success)
            {
                UIGamePlay.GameLevelStartType = MagicTavernHelper.LevelStartType.GameOverHintReplay;
                // 重玩本关
                UIManager.Instance.OpenWindow<UIPreloading>(EUIName.Preloading, win =>
                {
                    win.OpenLevel(GameManager.CurrentLevel);
                });
            }
        }) == true)
        {
            b_PauseCountDown = true;
        }

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    public void ButtonEvent_GiveUpSkip()
    {
        UIGamePlay.GameLevelStartType = MagicTavernHelper.LevelStartType.FailClickReplay;

        // 重玩本关
        UIManager.Instance.OpenWindow<UIPreloading>(EUIName.Preloading, win =>
        {
            win.OpenLevel(GameManager.CurrentLevel);
        });
        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    public void ButtonEvent_Main()
    {
        UIManager.Instance.ReturnMainMenu();
        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    public void ButtonEvent_Rate()
    {
        Common.PlaySoundEffect("Common:button");
        Application.OpenURL("market://details?id=com.example.puzzleapp");
    }

    public void ButtonEvent_Share()
    {
        TUtility.Vibrate(1);
        Common.PlaySoundEffect("Common:button");
        UIManager.GameShare();
    }

    public void ButtonEvent_Rank()
    {
        // Only plays the button sound; it opens nothing.
        Common.PlaySoundEffect("Common:button");
    }
}
