/*
 * Watches Unity's log stream and reports Error and Exception entries to a remote endpoint when the
 * device is online. Each report is an ExceptionHandlerData object turned into JSON by JsonUtility
 * and signed with a lowercase MD5 of that JSON plus the same literal used as appId. A coroutine
 * then sends it as a POST. IsHandler turns the whole mechanism off, and IsQuitWhenException quits
 * right after starting the send.
 */
using System;
using System.Collections;
using System.Text;

using UnityEngine;
using UnityEngine.Networking;

using TORVILOR;

/// <summary>
/// Exception处理和发包, 还有bug上报
/// </summary>
public class ExceptionHandler : MonoBehaviour
{
    public const string URL = "http://track.example/v2/app_log";
    public bool IsHandler = true;
    public bool IsQuitWhenException = false;
    /// <summary>
    /// When IsHandler is false, there is no subscription and the object is not kept across scenes;
    /// OnDestroy skips the removal to match.
    /// </summary>
    void Awake()
    {
        if (!IsHandler)
            return;

        Application.logMessageReceived += Handler;
        DontDestroyOnLoad(this.gameObject);
    }

    void OnDestroy()
    {
        if (!IsHandler)
            return;

        Application.logMessageReceived -= Handler;
    }

    void Handler(string logString, string stackTrace, LogType type)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        if (type == LogType.Exception || type == LogType.Error)
        {
            string jsonData = JsonUtility.ToJson(ExceptionHandlerData.Packages((int)type, logString, stackTrace));
            string sign = CryptUtils.Md5(jsonData + "com.example.girlgenius.nearme.gamecenter", Encoding.UTF8).ToLower();
            byte[] postData = Encoding.UTF8.GetBytes(jsonData);
            
            StartCoroutine(DoPost(postData, sign));

            //异常立刻退出
            if (IsQuitWhenException)
            {
                Application.Quit();
            }
        }
    }

    /// <summary>
    /// The callbacks are optional, and Handler passes neither of them, so the result of the send is
    /// not used.
    /// </summary>
    IEnumerator DoPost(byte[] data, string sign, Action onFailed = null, Action onSuccessed = null)
    {
        using (UnityWebRequest unityWeb = new UnityWebRequest(URL, "POST"))
        {
            unityWeb.SetRequestHeader("Content-Type", "application/json");
            unityWeb.SetRequestHeader("sign", sign);
            unityWeb.uploadHandler = new UploadHandlerRaw(data);
            yield return unityWeb.SendWebRequest();
            if (!string.IsNullOrEmpty(unityWeb.error) || !unityWeb.isDone)
            {
                if (onFailed != null)
                {
                    onFailed();
                }
            }
            else
            {
                if (onSuccessed != null)
                {
                    onSuccessed();
                }
            }
        }
    }
}
