/*
 * Base for play modes: Begin stores a finish callback and enables the component, and End disables
 * it and passes a result key to that callback.
 */
using System;
using UnityEngine;

public class GModeBase : MonoBehaviour
{
    [SerializeField]
    private bool showTips = true;
    protected Action<string> OnFinishEvent;
    public virtual bool IsFinish => false;

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    public virtual void Begin(Action<string> onFinish)
    {
        OnFinishEvent = onFinish;
        enabled = true;

        if(UIGamePlay.Instance != null && showTips)
        {
            UIGamePlay.Instance.ShowTips();
        }
    }

    /// <summary>
    /// 结束游戏
    /// </summary>
    /// <param name="key">"成功"或"失败"</param>
    public virtual void End(string key = "")
    {
        // The enabled flag doubles as the running state, so a second End, such as a timer firing
        // after a win, is dropped and the callback runs at most once per Begin.
        if (!enabled) return;
        enabled = false;
        OnFinishEvent?.Invoke(key);
        OnFinishEvent = null;
    }

    #region 编辑器
    [ContextMenu("Test Begin")]
    private void TestBegin()
    {
        Begin(null);
    }
    #endregion
}
