using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UI.Lobby;
using UI.GameCenter;
using Facebook.Unity;

// *** Manager of root canvas window ***
public class UIManager : MonoBehaviour {
    public Canvas   m_Canvas;
    public Camera   m_Camera;
    public RectTransform    m_CanvasRect;

    public RectTransform    m_RootWindow;
    public RectTransform    m_RootOther;
    public RectTransform m_CrossPromoView;
    public RectTransform m_CrossPromoView_Garveren;

    public GameObject   Root_FPS;
    public GameObject Root_XHead;

    [Header("Properties")]
    public UGUIEvent    m_EventTrigger;
    public Button       Btn_GDPRWarning;

    // - 所有開啟視窗記錄 -
    List<UIWindowBase>  List_Window = new List<UIWindowBase>();

    public static UIManager     Instance { get; private set; }
    public bool IsPad { get; private set; }

    private int m_ScreenWidth;
    private int m_ScreenHeigh;
    public const int IPHONEX_OFFSET = -107;



    #region UNITY EVENTS

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;

        Instance = this;

        // *** 偵測是否為平板 ***
        Vector2 v_Padding = Vector2.zero;
        if( ( Mathf.Sqrt( Screen.width * Screen.width + Screen.height * Screen.height ) / Screen.dpi ) >= 7f ) {
            IsPad = true;
        }
        else {
            IsPad = false;
        }
        v_Padding = WJUtils.IsAndroidNotchSupport() ? new Vector2( 0, IPHONEX_OFFSET ) : Vector2.zero;
        m_RootWindow.offsetMax = v_Padding;
        m_RootOther.offsetMax = m_RootWindow.offsetMax;

        Root_FPS.SetActive( GameSetting.ShowFPS );
    }

    void ApplySafeArea(Rect r)
    {
        var anchorMin = r.position;
        var anchorMax = r.position + r.size;
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;
        m_RootWindow.anchorMin = anchorMin;
        m_RootWindow.anchorMax = anchorMax;

        Debug.LogFormat("===New safe area applied to {0}: x={1}, y={2}, w={3}, h={4} on full extents w={5}, h={6}",
            name, r.x, r.y, r.width, r.height, Screen.width, Screen.height);
    }

    private void Start()
    {
        StartCoroutine( GDPRWaitOpen( null ) );
        LoginEventTrack();
        InvokeRepeating( "CheckShowGDPRWarning", 1f, 1f );
    }

    private void OnSceneLoaded( Scene scene, LoadSceneMode mode )
    {
        // 卸除未使用的物件
        Resources.UnloadUnusedAssets();
        Common.PlayBackground( "Common:BG" );

        var curentScene = SceneManager.GetActiveScene();
        switch( curentScene.name )
        {
            case "ApplicationScene":
                CloseAllWindow();
                OpenWindow<UILaunchLoading>( EUIName.LaunchLoading );
                break;
            default:
                CloseAllWindow();
                if( OnGameSceneLoaded == null )
                {
                    if( UIGamePlay.GameLevelStartType == MagicTavernHelper.LevelStartType.None )
                    {
                        OpenWindow<UIMainMenu>( EUIName.MainMenu );
                    }
                    else
                    {
                        OpenWindow<UIGamePlay>(EUIName.GamePlay);
                    }
                }
                else
                {
                    OnGameSceneLoaded();
                    OnGameSceneLoaded = null;
                }
                break;
        }
    }

    #endregion

    Action OnGameSceneLoaded = null;
    public void ReturnMainMenu(Action _onGameSceneLoaded = null)
    {
        OnGameSceneLoaded = _onGameSceneLoaded;
        OpenWindow<UIPreloading>(EUIName.Preloading, (UIPreloading win) =>
        {
            win.OpenLevel();
        });
    }

    // *** 開啟視窗 ***
    public void OpenWindow<T>( EUIName name, Action<T> openEvent = null ) where T : UIWindowBase
    {
        UIWindowBase win = Instantiate<UIWindowBase>( Resources.Load<UIWindowBase>("UI/" + name.ToString() ), m_RootWindow );
        win.name = name.ToString();
        win.transform.localPosition = Vector3.zero;
        win.transform.SetAsLastSibling();
        List_Window.Add( win );
        if( openEvent != null )
        {
            openEvent( (T)win );
        }
    }

    // *** 移除視窗 ***
    public void RemoveWindow( UIWindowBase win )
    {
        List_Window.Remove( win );
    }

    // *** 取得已開啟視窗實體 ***
    public T GetOpenWindow<T>( EUIName name ) where T : UIWindowBase
    {
        var win = List_Window.Find( x => x.gameObject.name == name.ToString() );
        if( win != null )
        {
            return (T)win;
        }
        return null;
    }

    // *** 取得目前最上層視窗深度 ***
    public int GetCurrentWindowDepth()
    {
        if( List_Window.Count > 0 )
        {
            for( int i = List_Window.Count - 1; i >= 0; i-- )
            {
                if( !List_Window[i].IsStaticDepth )
                {
                    return List_Window[i].Depth;
                }
            }
            return 0;
        }
        else
        {
            return 0;
        }
    }

    // *** 確認最上層視窗名稱 ***
    public bool CheckTopWindow( EUIName win )
    {
        if( List_Window.Count > 0 )
        {
            return (EUIName)Enum.Parse(typeof(EUIName), List_Window[List_Window.Count - 1].gameObject.name ) == win;
        }
        return false;
    }


    // *** 移除所有視窗 ***
    public void CloseAllWindow()
    {
        var windows = List_Window.ToArray();
        for( int i = 0; i < windows.Length; i++ ) {
            if( windows[i].gameObject.name != EUIName.GDPRTips.ToString() ) {
                windows[i].Close();
                List_Window.Remove( windows[i] );
            }
        }
    }

    public void LogWinCount()
    {
        Debug.Log("---> Log Win Count: " + List_Window.Count );
    }

    // *** 啟用 / 關閉所有視窗 ***
    public void ActiveAllWindow( bool active )
    {
        List_Window.ForEach( x => x.Active( active ) );
    }

    // *** 關閉視窗 ***
    public void CloseWindow<T>(EUIName name) where T : UIWindowBase
    {
        T win = GetOpenWindow<T>(name);
        if (win != null)
        {
            win.SendMessage("Close");
        }
    }

    // *** 建立提浮訊息 ***
    public void CreatFloatingTips( string txt )
    {
        OpenWindow<UIFloatingTips>( EUIName.FloatingTips, ( win ) => {
            win.Open( txt );
        } );
    }

    // *** 建立玩家資訊單元 ***
    public static PlayerInfoItem CreatPlayerInfoItem(Transform parent)
    {
        return Instantiate<PlayerInfoItem>(Resources.Load<PlayerInfoItem>("UI/Unit/PlayerInfo"), parent);
    }


    // *** GDPR 彈窗提醒 ***
    public IEnumerator GDPRWaitOpen( Action onCloseGDPR )
    {
        yield return new WaitUntil( () => ApplicationScene.GetGDPRFinish );
        if( !GameSetting.Test_UIManagerNotLoad )
        {
            // *** 開啟選項時鎖定背景 ***
            Common.PlayBackground( "Common:BG" );
            // *** 若為EU 玩家 ***
            if( GameData.GetGDPR_EUUser() && !GameData.GetGDPR_Verify() || ( !GameData.GetGDPR_ADS() || !GameData.GetGDPR_Analytics() ) )
            {
                // *** 設為已點選過 ***
                if( !GameData.GetGDPR_Verify() ) {
                    GameData.SetGDPR_Verify( true );
                }
                OpenGDPRWin( 0, onCloseGDPR );
            }
            else if( onCloseGDPR != null ) {
                onCloseGDPR();
            }
        }
    }

    // *** GDPR Warning 按鈕 ***
    public void ButtonEvent_WarningGDPR( int page )
    {
        Common.PlaySoundEffect( "Common:button" );
        TUtility.Vibrate( 1 );
        OpenGDPRWin( page );
    }

    public void OpenGDPRWin( int page, Action onClose = null )
    {
        CancleCrossAds();
        CloseWindow<UIGDPRTips>(EUIName.GDPRTips);
        Btn_GDPRWarning.gameObject.SetActive( false );

        // *** 開啟GDPR Win ***
        OpenWindow<UIGDPR>( EUIName.GDPR, ( win ) =>
        {
            win.OnCloseOpen = () =>
            {
                // *** 接續呼叫 ***
                if( onClose != null ) {
                    onClose();
                }
                if( GetOpenWindow<UIMainMenu>( EUIName.MainMenu ) != null && CheckTopWindow(EUIName.MainMenu) ) {
                    ShowCrossAds();
                }

                GDPRTipsCheckShow();
            };
            win.Open( page );
        } );
    }

    public bool GDPRTipsCheckShow()
    {
        if(!GameData.GetGDPR_EUUser()) return false;
        if((!GameData.GetGDPR_ADS() || !GameData.GetGDPR_Analytics()) && GetOpenWindow<UIGDPRTips>(EUIName.GDPRTips) == null && GetOpenWindow<UIGamePlay>(EUIName.GamePlay) == null)
        {
            OpenWindow<UIGDPRTips>(EUIName.GDPRTips);
            return true;
        }
        return false;
    }

    // *** 當 EU 且未開啟GDPR 視窗時 顯示按鈕 ***
    // *** LoopCheck ***
    public void CheckShowGDPRWarning()
    {
        if( GetOpenWindow<UIGamePlay>(EUIName.GamePlay) != null || SceneManager.GetActiveScene().name == "CutScene" ) {
            Btn_GDPRWarning.gameObject.SetActive( false );
        }
        else {
            Btn_GDPRWarning.gameObject.SetActive( GameData.GetGDPR_EUUser() && ( !GameData.GetGDPR_ADS() || !GameData.GetGDPR_Analytics() ) );
        }
    }

    // == FB Track ==
    Coroutine Co_WaitSendLoing = null;
    public void LoginEventTrack()
    {
        if( Co_WaitSendLoing != null ) {
            StopCoroutine( Co_WaitSendLoing );
        }
        // *** 若brower 未初始化 FB
        Co_WaitSendLoing = StartCoroutine( WaitSendLoginEventTrack() );
    }

    IEnumerator WaitSendLoginEventTrack()
    {
        Debug.Log("===Wait FB Init" );
        yield return new WaitUntil( () => FB.IsInitialized );
        Debug.Log("===Finish FB Init Track Login" );
        GameData.Track_AF_Login();
    }


    // *** 全域顯示 CrossAds ***
    public static void ShowCrossAds()
    {
    }



    public static void CancleCrossAds()
    {
    }

    void ShowCrossPromoView()
    {
        if( !CrossPromoView._instance.IsReady() ) {
            Debug.Log( "####Cross Promo View Not Ready" );
            return;
        }
        CancelInvoke( "ShowCrossPromoView" );
        float width = m_CrossPromoView.sizeDelta.x * Instance.m_Canvas.scaleFactor;
        float height = m_CrossPromoView.sizeDelta.y * Instance.m_Canvas.scaleFactor;

        Vector3 viewportPos = Instance.m_Camera.WorldToViewportPoint( m_CrossPromoView.position );

        CrossPromoView._instance.Show(viewportPos.x, viewportPos.y, width, height, -m_CrossPromoView.localEulerAngles.z, false, "");
    }

    public static void GameShare()
    {
#if !UNITY_EDITOR
        string savePath = Application.persistentDataPath + "/_ShareIcon.png";
        if( !File.Exists( savePath ) ) {
            var shareIcon = Resources.Load<Texture2D>( "ShareIcon" );
            File.WriteAllBytes( savePath, shareIcon.EncodeToPNG() );
            Resources.UnloadAsset( shareIcon );
        }
        NCUtils.ShareMore(string.Format(LocalizationSetting.Instance.GetString("1005"), GameData.GetLevelIndex()), "market://details?id=com.example.puzzlegame", savePath);
#endif
    }
}
