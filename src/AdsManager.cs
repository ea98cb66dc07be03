/*
 * Static ad manager. Init hooks static handlers onto WJUtils ad-lifecycle events. Each Show method
 * runs its gates (ads removed, start level, network, busy, cooldown, readiness) and may store the
 * caller's callbacks and the entry type in static fields. When the SDK later reports start, close
 * or click, the handlers report through MagicTavernHelper.TrackADS using those stored types and
 * run the stored callbacks. Init has to run before any show, or those events have no listeners.
 * CrossPromoView is a persistent singleton that hands native and cross-promo display to an
 * implementation object; with none set, it reports not ready and ignores show and hide.
 */
using System;
using System.Diagnostics;

using UnityEngine;
using UnityEngine.UI;


/// <summary>
///广告管理
///</summary>
public partial class AdsManager : MonoBehaviour
{
    /// <summary>
    /// The int value of each member is sent to TrackADS as the entry code, so renumbering changes
    /// the reported data.
    /// </summary>
    public enum EInterstitialType  // 插屏广告出入口类型
    {
        GameWin = 1,  //胜利界面
        GameFail = 2,   //失败界面
        GamePlayReplay = 3,    //关卡界面重玩
    }
    //激励视频广告类型
    public enum ERewardVideoType
    {
        /// <summary>
        /// Only the first value is explicit; the rest count up by one, so GameOverSkip is 2 and
        /// SpecialSkinFromLevelFinish is 10. These ints reach tracking, so inserting or reordering
        /// members shifts the reported codes.
        /// </summary>
        GamePlaySkip = 1, //游戏界面跳关
        GameOverSkip,     //结算界面跳关
        GamePlayHint,     //游戏界面提示
        GameOverHint,    //结算界面提示
        VideoGetSkin,     //视频界面换皮肤
        LevelGetSkin,     //关卡界面换肤
        ProgressGetSkin,  //进度界面换肤
        GameOverMoreCoin, //结算界面加2倍金币
        SpecialSkinFromSkinPanel,   //皮肤界面视频解锁特殊皮肤
        SpecialSkinFromLevelFinish, //关卡完成视频解锁特殊皮肤
    }

    /// <summary>
    /// TrackADS receives ToString() of these members, so the member name, not its number, is the
    /// reported ad type, and renaming one changes the data.
    /// </summary>
    public enum EAdsType
    {
        interstitial = 0,  //插屏
        rewardedVideo = 1,  //激励
        banner = 2,   //Banner
        native = 3,    //信息流
        showCross = 4,    //交叉推广
    }
    /// <summary>
    /// Cast to int as the action argument of TrackADS: Play on start, Finish on a normal close,
    /// Fail on any refusal, Click from the click callback.
    /// </summary>
    public enum EActionType
    {
        Play = 1,
        Finish = 2,
        Fail = 3,
        Click = 4
    }

    /// <summary>
    /// One-shot hook: OnSceneLoaded runs it on the next scene load and then clears it, so each
    /// assignment fires at most once.
    /// </summary>
    public static Action OnSceneLoadAds = null;

    public const bool IsOpenCross = false;//是否开启展示交叉推广
    public const bool IsOpenNative = false;//是否开启原生广告

    //====================
    private static bool IsPlayingInterstitial = false;
    /// <summary>
    /// Seconds. The cooldown check is strictly greater-than, and InitInterstitialGapTime can
    /// overwrite this value at runtime.
    /// </summary>
    private static int InterstitialGapTime = 22;  //插屏最小间隔时间
    /// <summary>
    /// Compared with GameData.GetLevelIndex(); any index below this value skips the interstitial
    /// without tracking and without calling the close callback.
    /// </summary>
    private static int InterstitialStartLevel = 1;  //开始屏插屏关卡
    /// <summary>
    /// Entry type of the latest interstitial request. Start, close and click tracking read it
    /// later, so a newer request overwrites what those events report.
    /// </summary>
    private static EInterstitialType InterstitialType;
    /// <summary>
    /// Set by the reward start handler and cleared by its close handler; while it is true,
    /// interstitial requests are refused.
    /// </summary>
    private static bool IsPlayingFreeRewardVideo = false;
    /// <summary>
    /// Start of the interstitial cooldown. Init sets it, so the first interstitial also waits the
    /// gap unless a GDPR flag is off.
    /// </summary>
    private static DateTime s_last_show_ads_time;
    private static bool b_NativeIsOpening = false;
    public static bool b_CrossIsOpening = false;

    private static Action InsertCloseHandle;
    private static Action InsertStartHandle;
    private static ERewardVideoType m_RewardVideoType;
    private static Action RewardStartHandle;
    private static Action<bool> RewardCloseHandle;
    private static ENativeType m_NativeType;
    private static ECrossType m_CrossType;

    /// <summary>
    /// Call once. Each call adds every handler again with +=, so a second call would make each SDK
    /// event run its handler twice.
    /// </summary>
    public static void Init() //给外部SDK 调用
    {
        s_last_show_ads_time = System.DateTime.Now;
        WJUtils.onInterstitialStart += OnInserAdsStart;
        WJUtils.onInterstitialStop += OnInserAdsClose;
        WJUtils.OnGetFreeRewardVideoStart += OnRewardAdsStart;
        WJUtils.OnGetFreeRewardVideoClose += OnRewardAdsClose;
        WJUtils.OnFeedListStart += OnFeedListStart;
        WJUtils.OnFeedListStop += OnFeedListStop;
        WJUtils.onAdsClick += OnAdsClick;

        if (!Common.IsAdsRemoved())
        {
            WJUtils.StartBanner();
        }
    }
    /// <summary>
    /// Sets the removal flag and then removes the banner at once, instead of waiting for the next
    /// start to skip it.
    /// </summary>
    public static void BuyNoAds()
    {
        WJUtils.SetAdsRemoved(true);
        RemoveBanner();
    }

    void Awake()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
    }

    /// <summary>
    /// Clearing after the call keeps the hook from running again on later scene loads.
    /// </summary>
    void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        if (OnSceneLoadAds != null)
        {
            OnSceneLoadAds();
            OnSceneLoadAds = null;
        }
    }
    public static void ShowBanner()
    {
        Common.ShowBanner(Common.AdsPosition.Bottom);
    }

    public static void HideBanner()
    {
        WJUtils.HideAds();
    }

    public static void RemoveBanner()
    {
        WJUtils.RemoveAds();
    }

    public static void InitInterstitialGapTime(int time)
    {
        InterstitialGapTime = time;
    }

    //Chartboost 展示全屏广告 from为出入口类型
    public static void ShowChartBoost(EInterstitialType from, Action onInsertStart = null, Action onInsertClose = null)
    {
        // The gates run in this order, and only the busy, network, readiness and cooldown refusals
        // call onInsertClose. The removed-ads and start-level refusals return without calling it,
        // so a caller that waits for that callback would not continue.
        if (Common.IsAdsRemoved())
        {
            return;
        }

        if (GameData.GetLevelIndex() < InterstitialStartLevel) //未到起始关卡不弹插屏广告
        {
            return;
        }

        // When an ad is already playing, the close callback runs at once. Nothing is tracked, and
        // InterstitialType keeps the value of the ad that is playing.
        if (IsPlayingInterstitial || IsPlayingFreeRewardVideo)
        {
            UnityEngine.Debug.Log("<color=red>播放插屏-插屏或视频正在播放</color>");
            if (onInsertClose != null)
            {
                onInsertClose();
            }
            return;
        }

        // Stored before the network check, so the failure reports below already carry this
        // request's entry type.
        InterstitialType = from;

        MagicTavernHelper.SetAdsGameState();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            UnityEngine.Debug.Log("网络不畅");
            MagicTavernHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Fail, (int)InterstitialType, MagicTavernHelper.ADS_FAILED.NetworkNotReachable);
            if (onInsertClose != null)
            {
                onInsertClose();
            }
            return;
        }
        //超过间隔时间，或未同意GDPR广告/分析配置时展示
        if (((System.DateTime.Now - s_last_show_ads_time).TotalSeconds > InterstitialGapTime) || !GameData.GetGDPR_ADS() || !GameData.GetGDPR_Analytics()) 
        {
            // Reached when more than InterstitialGapTime seconds have passed since the last reset,
            // or when either GDPR getter returns false, which skips the cooldown. With a gap of
            // 22, 23 s passes and exactly 22 s does not.
            if (WJUtils.IsInterstitialReady())
            {
                // Callbacks are stored only on this path; OnInserAdsStart and OnInserAdsClose run
                // them later and then null them. The reset restarts the cooldown even before the
                // SDK reports the start.
                InsertStartHandle = onInsertStart;
                InsertCloseHandle = onInsertClose;
                ResetChartBoost();
                Common.ShowInterstitial();
                UnityEngine.Debug.Log("<color=red>播放插屏</color>");
            }
            else
            {
                UnityEngine.Debug.Log("<color=red>广告未准备好</color>");
                MagicTavernHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Fail, (int)InterstitialType, MagicTavernHelper.ADS_FAILED.NotReady);
                // A failure path also ends by running onInsertClose right away, so the caller goes
                // on without an ad.
                if (onInsertClose != null) onInsertClose();
            }
        }
        else
        {
            UnityEngine.Debug.Log("<color=red>播放插屏-广告太频繁</color>");
            MagicTavernHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Fail, (int)InterstitialType, MagicTavernHelper.ADS_FAILED.Cooldown);
            if (onInsertClose != null) onInsertClose();
        }
    }

    public static void ResetChartBoost()  //激励视频和插屏视频只要播放了，间隔时间都要重置
    {
        s_last_show_ads_time = System.DateTime.Now;
    }

    /// <summary>
    /// Runs the start callback once and clears it. It also resets the cooldown and marks an
    /// interstitial as playing, which blocks new interstitial requests until the close event.
    /// </summary>
    static void OnInserAdsStart()
    {
        MagicTavernHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Play, (int)InterstitialType, MagicTavernHelper.ADS_FAILED.None);

        if (InsertStartHandle != null)
        {
            InsertStartHandle();
            InsertStartHandle = null;
        }
        ResetChartBoost();
        IsPlayingInterstitial = true;
    }

    /// <summary>
    /// Resetting here times the next cooldown from when the ad closed, not from when it started.
    /// </summary>
    static void OnInserAdsClose()
    {
        MagicTavernHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Finish, (int)InterstitialType, MagicTavernHelper.ADS_FAILED.None);
        if (InsertCloseHandle != null)
        {
            InsertCloseHandle();
            InsertCloseHandle = null;
        }
        ResetChartBoost();
        IsPlayingInterstitial = false;
    }

    /// <summary>
    /// Unlike interstitials, this has no ads-removed or busy check. Callbacks and the type are
    /// stored before the gates, so on a refusal it shows a tip, tracks Fail and returns false
    /// without running onRewardClose. The stored callbacks stay until the next request replaces
    /// them. It returns true only when playback was requested.
    /// </summary>
    public static bool ShowRewardAds(ERewardVideoType type, Action onRewardStart = null, Action<bool> onRewardClose = null)
    {
        m_RewardVideoType = type;  //暂存广告出入口类型

        RewardStartHandle = onRewardStart;
        RewardCloseHandle = onRewardClose;
        MagicTavernHelper.SetAdsGameState();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            UIManager.Instance.CreatFloatingTips(LocalizationSetting.Instance.GetString("1030"));//网络不畅
            MagicTavernHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Fail, (int)m_RewardVideoType, MagicTavernHelper.ADS_FAILED.NetworkNotReachable);
            return false;
        }
        if (WJUtils.IsGetFreeRewardVideoReady(false, ""))
        {
            // The type's member name goes to the SDK as the placement string.
            WJUtils.PlayGetFreeRewardVideo(type.ToString(), true);
            return true;
        }
        UIManager.Instance.CreatFloatingTips(LocalizationSetting.Instance.GetString("1032"));  //广告未准备好
        MagicTavernHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Fail, (int)m_RewardVideoType, MagicTavernHelper.ADS_FAILED.NotReady);
        return false;
    }


    /// <summary>
    /// Setting the busy flag here blocks interstitials for the whole video. The start callback runs
    /// once and is then cleared.
    /// </summary>
    static void OnRewardAdsStart(string getFreeLockKey, int rewarded)
    {
        IsPlayingFreeRewardVideo = true;
        UnityEngine.Debug.Log($"<color=red>{"开始播放激励视频"}</color>");
        MagicTavernHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Play, (int)m_RewardVideoType, MagicTavernHelper.ADS_FAILED.None);
        FacebookEventHelper.TrackRewardedVideoStart(m_RewardVideoType.ToString(), MagicTavernHelper.GetAdsLevel(EAdsType.rewardedVideo.ToString()));
        if (RewardStartHandle != null)
        {
            RewardStartHandle();
            RewardStartHandle = null;
        }
    }

    /// <summary>
    /// The reward comes from WJUtils.IsGetFreeUnlocked on the lock key, not from the rewarded
    /// argument. An unlocked key tracks Finish and a reward received event, anything else tracks
    /// Fail with UserCancel, and the end event is sent in both cases.
    /// </summary>
    static void OnRewardAdsClose(string getFreeLockKey, int rewarded)
    {
        IsPlayingFreeRewardVideo = false;
        bool isGet = WJUtils.IsGetFreeUnlocked(getFreeLockKey);
        if (isGet)
        {
            MagicTavernHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Finish, (int)m_RewardVideoType, MagicTavernHelper.ADS_FAILED.None);
            FacebookEventHelper.TrackRewardedVideoRewardReceived(m_RewardVideoType.ToString(), MagicTavernHelper.GetAdsLevel(EAdsType.rewardedVideo.ToString()));
        }
        else
        {
            MagicTavernHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Fail, (int)m_RewardVideoType, MagicTavernHelper.ADS_FAILED.UserCancel);
        }
        FacebookEventHelper.TrackRewardedVideoEnd(m_RewardVideoType.ToString(), MagicTavernHelper.GetAdsLevel(EAdsType.rewardedVideo.ToString()));
        // Cleared before its one call, so each handler fires at most once per request and may
        // request the next ad.
        if (RewardCloseHandle != null)
        {
            Action<bool> closeHandle = RewardCloseHandle;
            RewardCloseHandle = null;
            closeHandle(isGet);
        }
        UnityEngine.Debug.Log($"<color=red>{"激励视频播放完毕"}</color>");
    }

    /// <summary>
    /// Needs scene objects named Canvas and UICamera. x is the anchor's fraction across the canvas
    /// width: on a 1080-wide canvas, anchored x 0 gives 0.5 and -540 gives 0. y is anchored y
    /// divided by canvas height, with no half-height offset. Width is the screen-x distance from a
    /// to b, and height is the screen-y distance from a to c. If no CrossPromoView exists, nothing
    /// is shown or tracked.
    /// </summary>
    public static void ShowNative(ENativeType type, RectTransform tran, Transform a, Transform b, Transform c, string titleFontColor = "FFFFFF" )
    {
        if (Common.IsAdsRemoved())
        {
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MagicTavernHelper.TrackADS(EAdsType.native.ToString(), (int)EActionType.Fail, (int)type, MagicTavernHelper.ADS_FAILED.NetworkNotReachable);
            return;
        }

        if (CrossPromoView._instance != null)
        {
            if (CrossPromoView._instance.IsReady())
            {
                UnityEngine.Debug.Log("Native will show");
                RectTransform canvas = GameObject.Find("Canvas").GetComponent<RectTransform>();
                float x = (canvas.sizeDelta.x / 2 + tran.anchoredPosition3D.x) / canvas.sizeDelta.x;
                float y = ((tran.anchoredPosition3D.y) / (canvas.sizeDelta.y));
                Camera temp_canvas_camera = GameObject.Find("UICamera").GetComponent<Camera>();
                Vector2 t = temp_canvas_camera.WorldToScreenPoint(a.position);
                Vector2 b1 = temp_canvas_camera.WorldToScreenPoint(b.position);
                Vector2 c1 = temp_canvas_camera.WorldToScreenPoint(c.position);
                float width = (b1.x - t.x);
                float height = Math.Abs(c1.y - t.y);
                m_NativeType = type;
                MagicTavernHelper.TrackADS(EAdsType.native.ToString(), (int)EActionType.Play, (int)m_NativeType, MagicTavernHelper.ADS_FAILED.None);
                // Goes through the feed-list path of CrossPromoView.Show, so the rotation argument
                // 0 is not used there.
                CrossPromoView._instance.Show(x, y, width, height, 0, true, titleFontColor);
                b_NativeIsOpening = true;
            }
            else
            {
                MagicTavernHelper.TrackADS(EAdsType.native.ToString(), (int)EActionType.Fail, (int)type, MagicTavernHelper.ADS_FAILED.NotReady);
                UnityEngine.Debug.Log("Native is not ready");
            }
        }
    }

    /// <summary>
    /// Clears the flag before hiding, so OnFeedListStart treats any later feed list as one that was
    /// not asked for.
    /// </summary>
    public static void HideNative()
    {
        if (CrossPromoView._instance != null)
        {
            UnityEngine.Debug.Log("hide Native");
            b_NativeIsOpening = false;
            CrossPromoView._instance.Hide(true);
        }
    }

    /// <summary>
    /// A feed list that starts while no native ad was opened through ShowNative is hidden at once.
    /// </summary>
    static void OnFeedListStart()
    {
        if (!b_NativeIsOpening)
        {
            HideNative();
        }
    }

    static void OnFeedListStop()
    {

    }

    /// <summary>
    /// Same position math as ShowNative. A rotated transform also changes the size math and is
    /// shown with the negated z angle.
    /// </summary>
    public static void ShowCross(ECrossType type, RectTransform tran,Transform a,Transform b, Transform c )
    {
        if (Common.IsAdsRemoved())
        {
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MagicTavernHelper.TrackADS(EAdsType.showCross.ToString(), (int)EActionType.Fail, (int)type, MagicTavernHelper.ADS_FAILED.NetworkNotReachable);
            return;
        }

        if (CrossPromoView._instance != null)
        {
            if (CrossPromoView._instance.IsReady())
            {
                UnityEngine.Debug.Log("Cross will show");
                RectTransform canvas = GameObject.Find("Canvas").GetComponent<RectTransform>();
                float x = (canvas.sizeDelta.x / 2 + tran.anchoredPosition3D.x) / canvas.sizeDelta.x;
                float y = ((tran.anchoredPosition3D.y ) / (canvas.sizeDelta.y));
                Camera temp_canvas_camera = GameObject.Find("UICamera").GetComponent<Camera>();
                Vector2 t = temp_canvas_camera.WorldToScreenPoint(a.position );
                Vector2 b1 = temp_canvas_camera.WorldToScreenPoint(b.position);
                Vector2 c1 = temp_canvas_camera.WorldToScreenPoint(c.position);
                float width, height;
                // eulerAngles.z lies in [0, 360). For a nonzero angle, width is the screen-y
                // distance from a to b divided by the sine, and height is the screen-y distance
                // from a to c divided by the cosine. At 30°, sin is 0.5, so width is twice the
                // screen-y distance from a to b, and height is that distance from a to c divided
                // by about 0.866.
                if (tran.eulerAngles.z == 0)
                {
                    width = (b1.x - t.x);
                    height = Math.Abs(c1.y - t.y);
                }
                else
                {
                    float a1 = Mathf.PI * tran.eulerAngles.z / 180;
                    width = (float)Math.Abs((b1.y - t.y) / Math.Sin(a1));
                    height = (float)Math.Abs((t.y - c1.y) / Math.Cos(a1));
                }
                m_CrossType = type;
                MagicTavernHelper.TrackADS(EAdsType.showCross.ToString(), (int)EActionType.Play, (int)m_CrossType, MagicTavernHelper.ADS_FAILED.None);
                CrossPromoView._instance.Show(x, y, width, height, -tran.eulerAngles.z);
                b_CrossIsOpening = true;
            }
            else
            {
                MagicTavernHelper.TrackADS(EAdsType.showCross.ToString(), (int)EActionType.Fail, (int)type, MagicTavernHelper.ADS_FAILED.NotReady);
                UnityEngine.Debug.Log("Cross is not ready");
            }
        }
    }

    public static void HideCross()
    {
        if (CrossPromoView._instance != null)
        {
            UnityEngine.Debug.Log("hide Cross");
            b_CrossIsOpening = false;
            CrossPromoView._instance.Hide();
        }
    }

    /// <summary>
    /// Banner clicks report the fixed entry code 1, and the other kinds report the entry type
    /// stored by their latest show request.
    /// </summary>
    private static void OnAdsClick(int action)
    {
        // Action codes map as in the list below. 5 and any other value are ignored.
        UnityEngine.Debug.Log("Click Ad call back, action = " + action);
        // action =1:banner,2:插屏,3:激励,4:Cross,6:Native
        if (action == 1)
        {
            UnityEngine.Debug.Log($"<color=red>{"Banner"}</color>");
            MagicTavernHelper.TrackADS(EAdsType.banner.ToString(), (int)EActionType.Click, 1, MagicTavernHelper.ADS_FAILED.None);
        }
        else if (action == 2)
        { 
            UnityEngine.Debug.Log($"<color=red>{"点击插屏"}</color>");
            MagicTavernHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Click, (int)InterstitialType, MagicTavernHelper.ADS_FAILED.None);
        }
        else if (action == 3)
        {
            UnityEngine.Debug.Log($"<color=red>{"点击激励"}</color>");
            MagicTavernHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Click, (int)m_RewardVideoType, MagicTavernHelper.ADS_FAILED.None);
            FacebookEventHelper.TrackRewardedVideoClick(m_RewardVideoType.ToString(), MagicTavernHelper.GetAdsLevel(EAdsType.rewardedVideo.ToString()));
        }
        else if (action == 4)
        {
            UnityEngine.Debug.Log($"<color=red>{"点击交叉推广"}</color>");
            MagicTavernHelper.TrackADS(EAdsType.showCross.ToString(), (int)EActionType.Click, (int)m_CrossType, MagicTavernHelper.ADS_FAILED.None);
        }
        else if (action == 6)
        {
            UnityEngine.Debug.Log($"<color=red>{"点击信息流广告"}</color>");
            MagicTavernHelper.TrackADS(EAdsType.native.ToString(), (int)EActionType.Click, (int)m_NativeType, MagicTavernHelper.ADS_FAILED.None);
        }
    }
}


/// <summary>
/// Singleton created by Init. Every call forwards to _crossPromoImpl and does nothing, or returns
/// false, while that field is null.
/// </summary>
public class CrossPromoView : MonoBehaviour
{
    public static CrossPromoView _instance;
    private CrossPromoInterface _crossPromoImpl;

    /// <summary>
    /// The !_instance test uses Unity's object check, so an instance that was destroyed is created
    /// again. DontDestroyOnLoad keeps the object across scene loads.
    /// </summary>
    public static void Init()
    {
        if (!_instance)
        {
            _instance = new GameObject("CrossPromoObj").AddComponent<CrossPromoView>();
            DontDestroyOnLoad(_instance.gameObject);
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public bool IsReady()
    {
        if (_crossPromoImpl == null)
            return false;

        return _crossPromoImpl.IsReady();
    }

    /// <summary>
    /// feedList picks ShowFeedList, which does not use rotation; the plain Show path does not use
    /// titleFontColor.
    /// </summary>
    public void Show(float x, float y, float width, float height, float rotation, bool feedList = false, string titleFontColor = "")
    {
        if (_crossPromoImpl == null)
            return;

        if (feedList)
        {
            _crossPromoImpl.ShowFeedList(x, y, width, height, titleFontColor);
        }
        else
        {
            _crossPromoImpl.Show(x, y, width, height, rotation);
        }
    }

    public void Hide(bool feedList = false)
    {
        if (_crossPromoImpl == null)
            return;

        if (feedList)
        {
            _crossPromoImpl.HideFeedList();
        }
        else
        {
            _crossPromoImpl.Hide();
        }
    }

    /// <summary>
    /// Private and nested, so only types inside CrossPromoView can implement it.
    /// </summary>
    private abstract class CrossPromoInterface
    {
        public abstract bool IsReady();

        public abstract void Show(float x, float y, float width, float height, float rotation);

        public abstract void Hide();

        public abstract void ShowFeedList(float x, float y, float width, float height, string titleFontColor);

        public abstract void HideFeedList();
    }
}
