/*
 * One end of a link: dragging from it stretches a line to the pointer, and releasing over a unit
 * with a different tag links the two both ways and tells the controller through the callback given
 * in Init. Dragging again from a linked unit, or relinking its partner, breaks the old link.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GModeLinkLineUnit : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// 链接的目标
    /// </summary>
    public GModeLinkLineUnit LinkTarget { get => target; }
    /// <summary>
    /// 唯一索引
    /// </summary>
    public int KeyIndex { get => index; }

    private GModeLinkLineUnit target;
    private int index;
    private System.Action onLinkEnd;

    private LineRenderer line;
    private Vector3 worldPos;

    /// <summary>
    /// 物体启动时调用
    /// </summary>
    public void Init(int _index, System.Action _onLinkEnd)
    {
        index = _index;
        onLinkEnd = _onLinkEnd;
    }

    /// <summary>
    /// 设置链接
    /// </summary>
    public void SetLink(GModeLinkLineUnit _unit)
    {
        //与其他已经链接的物体断开连接
        if (target != null)
        {
            // Clears the old partner's side too, so links stay mutual and neither unit keeps
            // pointing at one that moved on.
            target.ResetLink();
        }
        ResetLink();
        target = _unit;
    }

    /// <summary>
    /// 重置链接
    /// </summary>
    public void ResetLink()
    {
        target = null;
        //隐藏线
        if (line != null)
        {
            // The line is hidden, not destroyed, and is reused on the next drag.
            line.gameObject.SetActive(false);
        }
    }

    private Vector2 ScreenToWorldPos(Vector2 screenPos)
    {
        return Camera.main.ScreenToWorldPoint(screenPos);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        //如果游戏没有启动 不能拖动
        if (!GModeLinkLineController.Instance.IsStart) return;

        //与其他已经链接的物体断开连接
        if (target != null)
        {
            target.ResetLink();
        }
        ResetLink();

        //若线不存在则创建
        if (line == null)
        {
            // Created lazily on the first drag and named from tag and index.
            line = GModeLinkLineController.Instance.CreatLine(gameObject.tag + "-" + index);
        }
        //显示线
        line.gameObject.SetActive(true);
        line.SetPosition(0, transform.position);
        // ScreenToWorldPos returns a Vector2, so the pointer end sits at z 0.
        line.SetPosition(1, ScreenToWorldPos(eventData.position));
    }

    public void OnDrag(PointerEventData eventData)
    {
        //如果游戏没有启动 不能拖动
        if (!GModeLinkLineController.Instance.IsStart) return;
        if (line == null) return;

        line.SetPosition(1, ScreenToWorldPos(eventData.position));
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        //如果游戏没有启动 不能拖动
        if (!GModeLinkLineController.Instance.IsStart) return;
        if (line == null) return;

        //检测拖到的是不是链接点 并且不是自己
        if(eventData.pointerCurrentRaycast.gameObject != null)
        {
            if(eventData.pointerCurrentRaycast.gameObject.GetComponent<GModeLinkLineUnit>() != null)
            {
                // A unit with the same tag, including this one, counts as a miss, so links only
                // form across tags.
                if (!eventData.pointerCurrentRaycast.gameObject.CompareTag(this.gameObject.tag))
                {
                    GModeLinkLineUnit unit = eventData.pointerCurrentRaycast.gameObject.GetComponent<GModeLinkLineUnit>();

                    SetLink(unit);
                    // Each SetLink resets that unit's old partner and hides its own line, which is
                    // why this line is shown again right after.
                    unit.SetLink(this);

                    line.SetPosition(1, unit.transform.position);
                    //设置线
                    line.gameObject.SetActive(true);

                    // Fires only on a successful link; a drop anywhere else just hides the line.
                    onLinkEnd?.Invoke();

                    TUtility.Vibrate(1);
                    return;
                }
            }
        }
        //否则 隐藏线
        line.gameObject.SetActive(false);
    }
}
