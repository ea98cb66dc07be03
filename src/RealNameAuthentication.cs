/*
 * A popup that offers a one-time coin reward for completing real-name authentication. If the
 * reward was already claimed, it destroys itself at start; otherwise it scales in and subscribes
 * to the SDK's success and close events. Until the player is authenticated, the button opens the
 * authentication page. The date of the first authentication is saved, and the reward can only be
 * claimed on a later calendar day. Claiming it grants the coins, saves a claimed flag and destroys
 * the popup, and OnDestroy removes the event handlers.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Events;

public class RealNameAuthentication : MonoBehaviour
{
    /// <summary>
    /// 通过实名验证获取的奖励
    /// </summary>
    const int RewardNum = 500;
    public Button Button;
    public Text RewardText;
    /// <summary>
    /// 可以领取奖励状态
    /// </summary>
    public GameObject getReward;
    /// <summary>
    /// 提示状态
    /// </summary>
    public GameObject tips;

    //是否already领取奖励
    const string IsGetReward = "IsGetReward";
    //是否成功实名认证
    const string IsAuthenticationSuccess = "IsAuthenticationSuccess";
    //记录实名认证的成功日期(主要为了判断跨天)
    const string AuthenticationSuccessDate = "AuthenticationSuccessDate";
    //是否成功实名认证
    bool IsAuthentication;
    Vector3 localScale;

    void Start()
    {
        // The original scale is saved before it is set to zero, because the scale-in tween and the
        // PingPong pulse both use it as their base.
        localScale = transform.localScale;
        transform.localScale = Vector3.zero; 
        if (!IsShow())
        {
            // Returns before subscribing, so OnDestroy's unsubscribes remove handlers that were
            // never added. That is harmless with -=.
            Destroy(gameObject);
            return;
        }
        transform.DOScale(localScale, 0.3f);
        //注册实名认证成功的回调函数
        WJUtils.realNameAuthenticationSuceess += AuthenticationSuccess;

        //注册关闭SDK认证页面的回调
        WJUtils.realNameAuthenticationUIClose += UserCloseSDKUI;
        
        RewardText.text = RewardNum.ToString();

        IsAuthentication = GameTool.GetConfig_Int(IsAuthenticationSuccess, 0) == 1;
        DoAuthenticationSuccess(false);

        Button.onClick.AddListener(delegate ()
        {
            // While the tips state is showing, the button opens the authentication page instead of
            // claiming the reward.
            if (tips.activeSelf)
            {
                MagicTavernHelper.Track("certification", 0);
                //进入实名认证
                WJUtils.CallAction_Void(8001, "");
                return;
            }
            GetReward();
        });
    }

    bool IsShow()
    {
        if (GameTool.GetConfig_Int(IsGetReward, 0) == 1) return false;
        return true;
    }
    /// <summary>
    /// 记录最后一次进入SDK认证的时间
    /// </summary>
    void UserCloseSDKUI()
    {
        // Saves the current local time as text, which DoAuthenticationSuccess later reads back
        // with Convert.ToDateTime. Each close of the authentication page overwrites the saved
        // time.
        GameTool.SetConfig(AuthenticationSuccessDate, DateTime.Now.ToString());
    }

    void AuthenticationSuccess()
    {
        IsAuthentication = true;
        GameTool.SetConfig(IsAuthenticationSuccess, 1);
        DoAuthenticationSuccess(true);
        MagicTavernHelper.Track("certification", 1);
    }
    /// <summary>
    /// Already认证成功
    /// </summary>
    /// <param name="isclick">If set to <c>true</c> isclick.</param>
    void DoAuthenticationSuccess(bool isclick)
    {
        tips.SetActive(false);
        getReward.SetActive(false);
        if (IsAuthentication)
        {
            // isclick is true only when called from the SDK success callback. In that case an
            // eligible reward is claimed at once instead of just being shown.
            string time = GameTool.GetConfig(AuthenticationSuccessDate, "");
            if (time == "")
            {
                tips.SetActive(true);
                // An authenticated player with no saved date gets today's date recorded, so the
                // reward waits until tomorrow.
                UserCloseSDKUI();
                MagicTavernHelper.Track("certification", 3);
            }
            else
            {
                //判断是否跨天
                if ((Convert.ToDateTime(time) - DateTime.Now.Date).TotalSeconds > 0)
                {
                    tips.SetActive(true);
                    if (isclick)
                    {
                        WJUtils.ShowMessageBox("明天登陆游戏即可领取奖励！");
                    }
                }
                else
                {
                    if (isclick)
                    {
                        GetReward();
                    }
                    else
                    {
                        getReward.SetActive(true);
                        PingPong(0.2f);
                    }
                }
            }
        }
        else
        {
            tips.SetActive(true);
        }
    }

    /// <summary>
    /// Pulses the scale forever around the saved base, 0.5 s per linear step, flipping the sign
    /// each time. With 0.2 it goes base+0.2, then base−0.2, then base+0.2 again.
    /// </summary>
    void PingPong(float direct)
    {
        Vector3 localScale = this.localScale + Vector3.one * direct;
        direct *= -1;
        transform.DOScale(localScale, 0.5f).SetEase(Ease.Linear).OnComplete(delegate () { PingPong(direct); });
    }
    void GetReward()
    {
        MagicTavernHelper.Track("certification", 2);
        GameData.SetCoin(RewardNum);
        // Saving this flag makes IsShow return false, so the popup never appears again.
        GameTool.SetConfig(IsGetReward, 1);
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        // These events are reached through the WJUtils type and outlive this object, so they are
        // removed here to stop callbacks reaching a destroyed component.
        WJUtils.realNameAuthenticationSuceess -= AuthenticationSuccess;
        WJUtils.realNameAuthenticationUIClose -= UserCloseSDKUI;
    }
}
