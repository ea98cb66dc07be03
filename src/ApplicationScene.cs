/*
 * Boots the game once at startup by picking the A/B game mode, starting the SDKs and adding the
 * gameplay components. International builds let remote config choose the mode, either right away
 * or after a 3 second wait if it is not ready yet. Domestic builds are fixed to Mode_B with no gap
 * between interstitial ads. A coroutine polls GDPR ad consent at the same time and starts the
 * banner only when it ends. Focus changes clear the scheduled local notifications and schedule
 * them again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using TORVILOR;

public class ApplicationScene : WJApplication
{
    public static bool GetGDPRFinish { get; private set; }
    
    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        // Turns off all Unity logging, so the Debug.Log calls below print nothing.
        Debug.unityLogger.logEnabled = false;
        
        //如果是国际版则default，对AB进行实验
        //如果是国内版本则对Default版本进行实验
        if (GameSetting.AppPlatform == PlatformVersion.International)
        {
            GameData.SetUserABTest(true);
        }
        else
        {
            // The install check runs before SetUserABTest and InitABType, so a first install gets
            // its initial A/B version recorded before the mode is forced.
            if (PlayerPrefs.GetInt("_MT_INSTALL", 0) == 0)
            {
                GameData.SetABInitVersion();
            }

            GameData.SetUserABTest(false);

            //真实的国内版本B版本
            GameData.InitABType(GameData.GameModeType.Mode_B);
            AdsManager.InitInterstitialGapTime(0);
        }

        // Initialize may add the game components later through the delayed InitRemoteAB, so code
        // that runs after Awake cannot count on them existing yet.
        Initialize();
        
        //坐GDPR询问
        StartCoroutine(GetGDPRInfo());

        //记录玩家登陆情况
        GameData.SetLogin();
        
        Input.multiTouchEnabled = false;

        // Creates the UI root from Resources only when no UIManager instance exists, so reloading
        // the scene does not make a second one.
        if (UIManager.Instance == null)
        {
            Instantiate(Resources.Load("UI/UIRoot"));
        }
    }

    void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            //关闭所有的本地推送
            WJUtils.ClearAllLocalNotifications();
            Debug.Log(string.Format("ApplicationScene--------进入前台 {0}",DateTime.Now));
        }
        else
        {
            // Clears first so that each time the app goes to the background it schedules one set
            // of three notifications instead of piling them up.
            WJUtils.ClearAllLocalNotifications();
            WJUtils.AddCommonLocalNotifications
            (
                MessageTemplate.Tem("notify:nextday").Text, 
                MessageTemplate.Tem("notify:thirdday").Text, 
                MessageTemplate.Tem("notify:fourthday").Text
            );
            Debug.Log(string.Format("ApplicationScene--------进入后台 {0}",DateTime.Now));
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            FacebookEventHelper.TrackAppActivateEvent();
        }
    }

    void Initialize()
    {
        WJUtils.Start("com.example.puzzlegame", "YOUR_APP_KEY", true);
        
        //国内包设为中文
        if (Common.IsDomesticAdPackage())
        {
            IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.Language = SystemLanguage.Chinese;
        }

        //启用OPPO Social服务
        UnityEngine.Social.localUser.Authenticate((bool success) 
            => { Debug.Log("*** Authenticate: success = " + success); });

        if (RemoteConfig.IsInited())
        {
            Debug.Log("Remote Config Inited. Go Ahead.");
            InitRemoteAB();
        }
        else
        {
            Debug.Log("Remote Config Not Inited. Delay Init.");
            // Invoke finds the method by its string name, so renaming InitRemoteAB breaks this
            // delayed call. After 3 s it runs whether or not remote config has loaded by then.
            Invoke("InitRemoteAB", 3f);
        }
        //初始化Adjust
        AdjustEventHelper.Init("IOS_APP_TOKEN", "YOUR_ADJUST_APP_TOKEN");
        //初始化内购
        IapManager.Init(IapManager.SDKType.Adjust);
        
        WJUtils.SetTorvilorNativeAndroidVersion(2);
        AdsManager.Init();
    }

    //初始化MagicTavern统计
    private void InitMT()
    {
        MagicTavernHelper.Init("YOUR_MT_APP_ID", "YOUR_MT_APP_KEY");
        MagicTavernHelper.TriggerAppStartEvent();
    }
    
    private void InitGameComponent()
    {
        gameObject.AddComponent<ExceptionHandler>();

        gameObject.AddComponent<AdsManager>();
        gameObject.AddComponent<LevelDataManager>();
        gameObject.AddComponent<SkinManager>();
        
        // Calls SetLevelClearTimes only while the saved level index is below the number of
        // configured levels.
        if (GameData.GetLevelIndex() < LevelSetting.Instance.Levels.Count) GameData.SetLevelClearTimes(true);
    }

    //海外用的到
    public void InitRemoteAB()
    {
        // Only true for international builds. Otherwise the mode set in SuperOnAwake stays, and
        // the components are still added below.
        if (GameData.GetUserABTest())
        {
            int Version = RemoteConfig.GetRemoteConfigIntValue("confversion");
            int LastVersion = RemoteConfig.GetRemoteConfigIntValue("lastconfversion");
            //AB实验分组
            SetABType(Version);

            //老用户后续要继续老用户实验组
            if (GameData.ABGameType == GameData.GameModeType.Mode_OldUser)
            {
                // Example: confversion 1049 falls to default and gives Mode_OldUser, then
                // lastconfversion 1052 gives Mode_C with a 15 s interstitial gap. If
                // lastconfversion is also unknown, the mode stays Mode_OldUser.
                SetABType(LastVersion);
            }
        }
        
        InitGameComponent();
        InitMT();
    }
    
    
    /// <summary>
    /// Maps a remote config version number to a game mode. Any number other than 1050 to 1052 marks
    /// the user as Mode_OldUser.
    /// </summary>
    private void SetABType(int version)
    {
        switch (version)
        {
            case 1050:
                GameData.InitABType(GameData.GameModeType.Mode_Default);
                break;
            case 1051:
                GameData.InitABType(GameData.GameModeType.Mode_B);
                break;
            case 1052:
            {
                GameData.InitABType(GameData.GameModeType.Mode_C);
                AdsManager.InitInterstitialGapTime(15);
                break;
            }
            default:
            {
                GameData.InitABType(GameData.GameModeType.Mode_OldUser);
                break;
            }
        }
    }

    IEnumerator GetGDPRInfo()
    {
        GetGDPRFinish = false;
        int requestTimes = 0;

        var status = WJUtils.GetGDPRAdsConsent();

        // One first read plus at most three retries, each followed by a 0.5 s wait, so an UNKNOWN
        // status ends the loop after about 1.5 s.
        while (status == WJUtils.GDPRConsentStatus.UNKNOWN && requestTimes < 3)
        {
            status = WJUtils.GetGDPRAdsConsent();
            requestTimes += 1;
            yield return new WaitForSeconds(0.5f);
        }

        // Only an explicit NO_USER_CONSENT marks the player as an EU user. A status still UNKNOWN
        // after the retries takes the else branch.
        if (status == WJUtils.GDPRConsentStatus.NO_USER_CONSENT)
        {
            GDPRChecked = false;
            Debug.Log("===========GDPR User=====");
            GameData.SetGDPR_EUUser(1);
        }
        else
        {
            GDPRChecked = true;
        }

        GetGDPRFinish = true;
        
        // The banner starts only after the consent check has finished, once GetGDPRFinish is true.
        WJUtils.StartBanner();
    }

    private static bool GDPRChecked;
}
