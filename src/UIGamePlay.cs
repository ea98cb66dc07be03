/*
 * Runs the in-level screen. On Start it spawns the level, subscribes to GameManager's level-start,
 * mode-over and game-over events, builds one progress point per stage, starts the game and logs
 * the start. The caller sets the static GameLevelStartType before the window opens; Start copies
 * it into lastStartType and then resets it to None, so each value is used by only one open.
 * ShowTips reveals the tip panel and buttons, and a later touch hides the panel. On a loss, or on
 * a win that ends the final stage, OnGameOver closes the screen and opens the skin-unlock or
 * result window; a final win first saves progress through UpdateLevelIndex. The skip and hint
 * buttons go through rewarded ads, and replay requests an interstitial ad and reloads the level
 * through UIPreloading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using DG.Tweening;

/// <summary>
/// UI游戏场景界面
/// </summary>
public class UIGamePlay : UIWindowBase
{
    /// <summary>
    /// Awake sets this to the window that awoke most recently, and other code reaches the live
    /// screen through it.
    /// </summary>
    public static UIGamePlay Instance { get; private set; }

    //UIPreloading会根据原始的GameStartType进行赋值
    public static MagicTavernHelper.LevelStartType GameLevelStartType = MagicTavernHelper.LevelStartType.None;
    //本次关卡使用的开始方式
    private static MagicTavernHelper.LevelStartType lastStartType;

    /// <summary>
    /// Template cloned once per stage under Root_LevelPoint. OnLevelStart turns on the first child
    /// of the clone whose position matches the current stage.
    /// </summary>
    public GameObject Obj_LevelPoint;

    public SpriteAtlas m_Atlas;
    public Transform Root_LevelPoint;
    public Button Btn_Skip;
    public Button Btn_Replay;
    public Button Btn_Hint;
    public Text Label_Level;
    public Text Label_Tips;
    public Image Im_Tips;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    //启动定时器等准备工作
    void Start()
    {
        //角色生成
        MagicTavernHelper.LevelOpen();

        //UI初始化函数
        GameManager.Instance.OnLevelStart += OnLevelStart;
        // These handlers are attached before GameStart below, so they are in place for any event
        // that call raises. Close detaches the same three.
        GameManager.Instance.OnLevelModeOver += OnLevelModeOver;
        GameManager.Instance.OnGameOver += OnGameOver;

        //实例化用户资产顶部信息条
        UIManager.CreatPlayerInfoItem(transform);

        //创建关卡进度指示点
        for (int i = 0; i < GameManager.Instance.TotalIndex; i++)
        {
            // The points are built before GameStart because OnLevelStart looks them up by child
            // position using NowIndex.
            Instantiate(Obj_LevelPoint, Root_LevelPoint);
        }
        // The level number is shown one-based: Index 0 is formatted into localized string 2004 as
        // 1.
        Label_Level.text = string.Format(LocalizationSetting.Instance.GetString("2004"), GameManager.CurrentLevel.Index + 1);

        //开始游戏
        GameManager.Instance.GameStart();

        //游戏前提示
        Label_Tips.text = LocalizationSetting.Instance.GetString((3000 + (int)GameManager.CurrentLevel.Mode).ToString());
        // The tip text and the icon both use the mode number: mode 2 reads localized key 3002 and
        // the sprite tips_icon_2. The panel stays hidden until ShowTips opens it.
        Im_Tips.sprite = m_Atlas.GetSprite("tips_icon_" + (int)GameManager.CurrentLevel.Mode);
        Label_Tips.transform.parent.gameObject.SetActive(false);

        //临时隐藏按钮,等待开始时才显示
        Btn_Skip.gameObject.SetActive(false);
        Btn_Replay.gameObject.SetActive(false);
        Btn_Hint.gameObject.SetActive(false);

        //闯关开始埋点
        MagicTavernHelper.LevelStart(GameLevelStartType);
        // Replays that follow a failure are logged as restarts, and every other start type as a
        // plain start. The logged id is 1001 plus the zero-based index, so level index 0 reports
        // 1001.
        if (GameLevelStartType == MagicTavernHelper.LevelStartType.FailAutoReplay 
            || GameLevelStartType == MagicTavernHelper.LevelStartType.FailClickReplay)
        {
            FacebookEventHelper.TrackLevelRestart(1001 + GameManager.CurrentLevel.Index, -1);
        }
        else
        {
            FacebookEventHelper.TrackLevelStart(1001 + GameManager.CurrentLevel.Index, -1);
        }
        //本次种关卡开始使用的开始方式
        lastStartType = GameLevelStartType;
        //开启提示任务
        b_IsShowHint = GameLevelStartType == MagicTavernHelper.LevelStartType.GameOverHintReplay;
        //恢复默认开始方式
        GameLevelStartType = MagicTavernHelper.LevelStartType.None;
    }

    /// <summary>
    /// 关闭时取消事件订阅
    /// </summary>
    public override void Close()
    {
        // Close removes the three handlers that Start attached, so events that GameManager raises
        // after the screen closes no longer reach this window.
        base.Close();
        GameManager.Instance.OnLevelStart -= OnLevelStart;
        GameManager.Instance.OnLevelModeOver -= OnLevelModeOver;
        GameManager.Instance.OnGameOver -= OnGameOver;
    }

    /// <summary>
    /// ShowTips sets this and the first touch clears it. The hide coroutine therefore starts once
    /// per showing, even while one touch lasts several frames.
    /// </summary>
    bool b_IsShowTips = false;
    /// <summary>
    /// When this is true, ShowTips activates the hint directly and leaves the skip and hint buttons
    /// hidden. Start sets it for GameOverHintReplay, and a successful rewarded hint ad sets it too.
    /// </summary>
    bool b_IsShowHint = false;
    private void Update()
    {        
        //点击屏幕关闭菜品图片提示
        if (Label_Tips.transform.parent.gameObject.activeSelf && b_IsShowTips)
        {
            if(Input.touchCount > 0)
            {
                b_IsShowTips = false;
                StartCoroutine(HideTips());
            }
        }
    }

    //开始即显示操作提示
    public void ShowTips()
    {
        // The replay button is shown in every case. Skip and hint appear only when no hint is
        // already active.
        b_IsShowTips = true;
        Label_Tips.transform.parent.gameObject.SetActive(true);        
        Btn_Replay.gameObject.SetActive(true);

        if(b_IsShowHint)
        {
            GameManager.Instance.ActiveHint();
        }
        else
        {
            Btn_Hint.gameObject.SetActive(true);
            Btn_Skip.gameObject.SetActive(true);            
        }
    }

    IEnumerator HideTips()
    {
        // The tip stays visible for one more second after the touch, and then its parent panel is
        // hidden.
        yield return new WaitForSeconds(1f);

        Label_Tips.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// 开始时有过关环节时,开始方式为关卡开始
    /// </summary>
    void OnLevelStart()
    {
        // A NowIndex at or beyond the number of built points is ignored instead of throwing; with
        // 3 points, index 3 does nothing.
        if (GameManager.Instance.NowIndex < Root_LevelPoint.childCount)
        {
            Root_LevelPoint.GetChild(GameManager.Instance.NowIndex).GetChild(0).gameObject.SetActive(true);
        }
    }

    void OnLevelModeOver()
    {        
        // Hides skip and hint once a stage mode ends, and leaves replay as ShowTips set it.
        Btn_Skip.gameObject.SetActive(false);
        Btn_Hint.gameObject.SetActive(false);
    }

    void OnGameOver(bool isWin)
    {
        bool updateLevelIndex = false;
        // Progress is saved only on a win that finishes every stage. A win of an earlier stage
        // leaves IsEnd false, and the method then does nothing at all.
        if (isWin && GameManager.Instance.IsEnd)
        {
            // This is computed before UpdateLevelIndex because that call advances the stored
            // index. Clearing index 3 with a stored index of 3 gives true; replaying index 1 with
            // a stored index of 3 gives false. The flag is passed on to the result window.
            updateLevelIndex = GameManager.CurrentLevel.Index >= GameData.GetLevelIndex();
            UpdateLevelIndex();
        }
        //只有关卡完成所有关卡环节才打开结果对话框
        //闯关失败:游戏场景关闭
        if (isWin && GameManager.Instance.IsEnd || !isWin)
        {
            // Reached on a final win or on any loss.
            Close();

            //闯关失败埋点
            if (!isWin)
            {
                FacebookEventHelper.TrackLevelFail(1001 + GameManager.CurrentLevel.Index, -1);
            }
            MagicTavernHelper.LevelEnd(isWin ? MagicTavernHelper.LevelEndType.EndWin : MagicTavernHelper.LevelEndType.EndFail);

            //完成全部关卡环节的胜利局,比如所有食材装进碗后,开始判定是否解锁皮肤,否则直接弹出游戏结果对话框
            //判定当前关卡是否有对应皮肤,切皮肤未解锁
            if (isWin && GameManager.CurrentLevel.LevelSkin != null
                && !SkinManager.Instance.CheckSkinOwn(GameManager.CurrentLevel.LevelSkin.Key))
            {
                //解锁皮肤
                UIManager.Instance.OpenWindow<UISkinUnlock>(EUIName.SkinUnlock, (winUnlock) =>
                {
                    // The result window opens from the unlock window's OnCloseOpen callback, so
                    // the two windows are shown one after the other.
                    winUnlock.OnCloseOpen = () =>
                    {
                        //弹出游戏结果对话框
                        UIManager.Instance.OpenWindow<UIGameOver>(EUIName.GameOver, (win) =>
                        {
                            win.Open(isWin, updateLevelIndex);
                        });
                    };
                    // Open is called after OnCloseOpen is assigned, so the callback already exists
                    // when the unlock window closes.
                    winUnlock.Open(GameManager.CurrentLevel.LevelSkin, true);
                });
            }
            else
            {
                //弹出游戏结果对话框
                UIManager.Instance.OpenWindow<UIGameOver>(EUIName.GameOver, (win) =>
                {
                    win.Open(isWin, updateLevelIndex);
                });
            }
        }
    }

    //更新关卡进度
    public static void UpdateLevelIndex()
    {
        //设置关卡通关记录
        LevelDataManager.Instance.SetLevelClear(GameManager.CurrentLevel.Index);

        //如果当前关卡索引已经是最后一关
        if (GameManager.CurrentLevel.Index >= LevelSetting.Instance.Levels.Count - 1)
        {
            //将索引重置到最后一关最后一关通关再通关时,重置为第一关
            if (GameData.GetLevelIndex() <= GameManager.CurrentLevel.Index)
            {
                //Facebook发送通关埋点               
                FacebookEventHelper.TrackAllLevelsComplete(); //过完全部关卡
            }
            // On the last level, the stored index is set to Levels.Count, one past the end. With
            // 10 levels, clearing index 9 stores 10 and last-played 0, and UIPreloading.OpenLevel
            // then loads level 0. The all-complete event fires only when the stored index had not
            // yet passed the current level.
            GameData.SetLevelIndex(LevelSetting.Instance.Levels.Count);
            GameData.SetLevelLastPlay(0);            

            //不是回放获得胜利且已经通关过一次,通关记录+1
            if (lastStartType != MagicTavernHelper.LevelStartType.WinReplay)
            {
                // lastStartType is static, so this static method can see how the level began. A
                // clear that started as WinReplay is not counted.
                GameData.SetLevelClearTimes(false);
            }
        }
        else
        {
            // Otherwise the Index of the next level is stored both as progress and as last played;
            // clearing index 4 stores 5 in both.
            GameData.SetLevelIndex(LevelSetting.Instance.GetLevelByIndex(GameManager.CurrentLevel.Index + 1).Index);
            GameData.SetLevelLastPlay(GameManager.CurrentLevel.Index + 1);
        }

        //Facebook发送通关埋点
        FacebookEventHelper.TrackLevelComplete(1001 + GameManager.CurrentLevel.Index, -1); //过关
    }

    /// <summary>
    /// 广告跳关
    /// </summary>
    public void ButtonEvent_Skip()
    {
        // The code inside the callback runs only when the rewarded ad reports success. The button
        // sound and vibration below play right away, whatever the ad result.
        AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.GamePlaySkip, null, (bool success) =>
        {
            if (success)
            {
                UpdateLevelIndex();
                MagicTavernHelper.LevelEnd(MagicTavernHelper.LevelEndType.GamePlaySkip);                
                // The next UIGamePlay.Start uses this value. A null config makes OpenLevel pick
                // the level from the progress that was just saved.
                GameLevelStartType = MagicTavernHelper.LevelStartType.GamePlaySkip;
                UIManager.Instance.OpenWindow<UIPreloading>(EUIName.Preloading, (win) =>
                {
                    //记录完成后播放下一关
                    win.OpenLevel(null);
                });
            }
        });

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    /// <summary>
    /// 广告提示
    /// </summary>
    public void ButtonEvent_Hint()
    {
        AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.GamePlayHint, null, (bool success) =>
        {
            if (success)
            {
                // Also recorded in b_IsShowHint, so later ShowTips calls activate the hint instead
                // of showing the buttons again.
                b_IsShowHint = true;
                Btn_Hint.gameObject.SetActive(false);
                GameManager.Instance.ActiveHint();
            }
        });

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }

    /// <summary>
    /// 广告重玩
    /// </summary>
    public void ButtonEvent_Replay()
    {
        // Replay needs no ad reward. It logs the attempt as a failure, reloads the same config and
        // also requests an interstitial ad.
        FacebookEventHelper.TrackLevelFail(1001 + GameManager.CurrentLevel.Index, -1); //闯关失败
        MagicTavernHelper.LevelEnd(MagicTavernHelper.LevelEndType.GamePlayReplay);        
        GameLevelStartType = MagicTavernHelper.LevelStartType.GamePlayReplay;
        UIManager.Instance.OpenWindow<UIPreloading>(EUIName.Preloading, (win) =>
        {
            win.OpenLevel(GameManager.CurrentLevel);
        });
        AdsManager.ShowChartBoost(AdsManager.EInterstitialType.GamePlayReplay, null, null);

        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }
}
