/*
 * Base for UI windows that UIManager opens and tracks. On Awake each window places its canvas
 * sorting order above the current top window. Close removes the window from UIManager's list, may
 * play a close clip, then destroys the window and fires OnCloseOpen. MoveScaleTo gives a
 * shrink-and-move exit that ends in Close.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// *** 提醒! 腳本上的 Unity事件全接棄用 ***
[RequireComponent( typeof( Canvas ) )]
[RequireComponent( typeof( GraphicRaycaster ) )]
[RequireComponent( typeof( CanvasGroup ) )]
public class UIWindowBase : MonoBehaviour
{
    [SerializeField]
    protected Canvas            m_Canvas;
    [SerializeField]
    protected CanvasGroup       m_CanvasGroup;
    [SerializeField]
    protected bool              m_IsStaticDepth;
    [SerializeField]
    string                      m_CloseClipName;

    public System.Action        OnCloseOpen;

    public bool IsStaticDepth { get { return m_IsStaticDepth; } }
    public int Depth { get { return m_Canvas.sortingOrder; } }

    protected virtual void Awake()
    {
        m_Canvas.overrideSorting = true;
        // Awake runs inside Instantiate, before UIManager adds the window to its list, so the
        // depth read here belongs to the previous topmost non-static window.
        int depth = ( UIManager.Instance != null ) ? UIManager.Instance.GetCurrentWindowDepth() : 0;
        if( !m_IsStaticDepth ) {
            // If the top window is at order 50, this one goes to 60; with no such window it starts
            // at 50.
            if( depth > 0 ) {
                m_Canvas.sortingOrder = depth + 10;
            }
            else {
                m_Canvas.sortingOrder = 50;
            }
        }
    }

    // *** 透過此函數關閉視窗 ***
    public virtual void Close()
    {
        // Leaving the list first keeps a closing window out of depth and top-window checks while
        // its clip plays.
        UIManager.Instance.RemoveWindow( this );
        // 若有設定關閉動畫, 動畫結束後再銷毀
        if (!PlayCloseClip()) {
            DestroyWindow();
        }
    }

    void DestroyWindow()
    {
        Destroy( gameObject );
        // *** 呼叫關閉回傳 ***
        if( OnCloseOpen != null ) {
            OnCloseOpen();
        }
    }

    bool PlayCloseClip()
    {
        var anim = GetComponent<Animation>();
        if( anim == null || m_CloseClipName == "" || anim.GetClip(m_CloseClipName) == null ) {
            return false;
        }
        anim.Play( m_CloseClipName );
        // DestroyWindow, and so OnCloseOpen, runs only after the clip's length has passed.
        Invoke("DestroyWindow", anim.GetClip(m_CloseClipName).length );

        return true;
    }

    public void Active( bool active )
    {
        // Only visibility changes; the CanvasGroup's raycast and interaction settings stay as they
        // are.
        m_CanvasGroup.alpha = active ? 1 : 0;
    }

    protected IEnumerator MoveScaleTo(Vector3 pos, Image mask)
    {
        if (mask != null)
        {
            var maskColor = mask.color;
            maskColor.a = 0;
            mask.color = maskColor;
        }
        Vector3 endPos = pos;
        Vector3 startPos = transform.position;
        float duration  = 0.5f;
        yield return new WaitWhile(() =>
        {
            // duration counts down from 0.5, so at 0.25 the window sits midway at half scale.
            transform.position = Vector3.Lerp(startPos, endPos, 1 - duration / 0.5f);
            transform.localScale = Vector3.one * (duration / 0.5f);
            // Each frame takes off its own unscaled time, so the move lasts half a second.
            duration -= Time.unscaledDeltaTime;
            return (duration > 0);
        });
        Close();
    }


    // *** Editor參數初始化 ***
    void Reset()
    {
        BindingInit();
    }

    [ContextMenu( "Binding Init" )]
    void BindingInit()
    {
        // *** 先安前置 ***
        m_Canvas = gameObject.GetComponent<Canvas>();
        m_CanvasGroup = gameObject.GetComponent<CanvasGroup>();
    }
}
