/*
 * Loading window that animates dots while it is open, picks and loads a level through OpenLevel,
 * and fades out on Close. When OpenLevel gets no config, it clamps the stored progress and
 * last-played indices. It then loads the stored level or, when progress is past the last level,
 * the last-played one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ParadoxNotion;
using Spine.Unity;
using DG.Tweening;

/// <summary>
/// UI加载提示框
/// </summary>
public class UIPreloading : UIWindowBase
{
    public CanvasGroup m_Group;
    public Text Label_Txt;

    /// <summary>
    /// Seconds between dot steps; m_PointMaxNum caps the number of dots.
    /// </summary>
    public float m_Duration = 0.1f;
    public int m_PointMaxNum = 3;
    public float m_CloseDutation = 2f;
    private AsyncOperation m_Opatation;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(PreLoad());
    }

    //在UILaunchLoading中隐藏,防止和首次加载的图片一起显示
    public void SetAlpha0()
    {
        m_CanvasGroup.alpha = 0f;
    }

    public void OpenLevel(LevelConfig config = null)
    {
        if (config == null)
        {
            //关卡索引超出关卡数量时修正
            if (GameData.GetLevelIndex() > LevelSetting.Instance.Levels.Count)
            {
                // Trace with 10 levels: a stored index of 12 becomes 10, and a last-played of 10
                // becomes 0. Index 10 is not below 10, so last-played level 0 loads. A stored
                // index of 4 instead loads level 4 and records it as last played.
                GameData.SetLevelIndex(LevelSetting.Instance.Levels.Count);
            }
            //判断最后一次游戏是否超过最大关卡索引
            if (GameData.GetLevelLastPlay() >= LevelSetting.Instance.Levels.Count)
            {
                GameData.SetLevelLastPlay(0);
            }
            //有完成因此索引跳转到下一关
            if (GameData.GetLevelIndex() < LevelSetting.Instance.Levels.Count)
            {
                config = LevelSetting.Instance.GetLevelByIndex(GameData.GetLevelIndex());
                GameData.SetLevelLastPlay(config.Index);
            }
            //不跳转关卡默认加载最后一次游戏关卡
            else
            {
                config = LevelSetting.Instance.GetLevelByIndex(GameData.GetLevelLastPlay());
            }
        }

        GameManager.SetConfigToLoadScene(config, false);
    }

    public override void Close()
    {
        // SetAlpha0 sets m_CanvasGroup to zero, and that case closes at once without the fade.
        if (m_CanvasGroup.alpha != 0)
        {
            StartCoroutine(CloseAlpha());
        }
        else
        {
            base.Close();
        }
    }

    IEnumerator PreLoad()
    {
        float duration = m_Duration;
        int count = 1;
        yield return new WaitWhile(() =>
        {
            // Uses unscaled time, so the dots keep moving even at timeScale 0. The predicate
            // always returns true, so the loop runs until the coroutine ends with the window.
            duration -= Time.unscaledDeltaTime;
            if (duration <= 0)
            {
                // PadRight pads to count characters, so counts 1, 2 and 3 give one to three dots;
                // then count wraps back to 1.
                Label_Txt.text = ".".PadRight(count, '.');
                count++;
                if (count > m_PointMaxNum)
                {
                    count = 1;
                }
                duration = m_Duration;
            }
            return true;
        });
    }

    IEnumerator CloseAlpha()
    {
        yield return new WaitForEndOfFrame();

        float duration = m_CloseDutation;
        yield return new WaitWhile(() =>
        {
            duration -= Time.unscaledDeltaTime;
            // Lerp clamps t, so with m_CloseDutation at 2 the group stays opaque for the first
            // second and fades to 0 over the last second.
            m_Group.alpha = Mathf.Lerp(1f, 0f, 1 - duration);
            return duration > 0;
        });
        base.Close();
    }
}
