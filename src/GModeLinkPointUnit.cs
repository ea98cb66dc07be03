/*
 * A cell of the grid puzzle: the start cell registers itself as the first link at Start and alone
 * can begin a drag. Its drag handlers feed the pointer line and roll the path back on an
 * unfinished release, and any cell extends or shortens the path when the pointer enters it during
 * a drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GModeLinkPointUnit : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler
{
    public bool isStart;
    public Vector2Int coord;

    public Sprite spriteDefault;
    public Sprite spriteLink;

    private SpriteRenderer sprite;
    private void Start()
    {
        // Cached here, so SetLink only works once this unit's Start has run.
        sprite = GetComponent<SpriteRenderer>();
        if (isStart)
        {
            SetLink(true);
            // Relies on the controller's Instance set in its Awake; this push makes the start unit
            // the base of the path.
            GModeLinkPointController.Instance.AddLinkPoint(this);
        }
    }

    public void SetLink(bool islink)
    {
        sprite.sprite = islink ? spriteLink : spriteDefault;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Drag events go to the object where the drag began, so OnDrag and OnEndDrag below fire
        // only on the start unit.
        if (!isStart) return; //开始连接点才能响应

        GModeLinkPointController.Instance.IsBeginLink = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!GModeLinkPointController.Instance.IsBeginLink) return;

        GModeLinkPointController.Instance.SetLinePosition(eventData.position);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!GModeLinkPointController.Instance.IsBeginLink) return;

        // Ending the drag hides both lines, and an unfinished path then collapses to the start
        // unit.
        GModeLinkPointController.Instance.IsBeginLink = false;

        if (!GModeLinkPointController.Instance.IsFinish)
        {
            GModeLinkPointController.Instance.ClearLinkPoint();
        }
    }

    /// <summary>
    /// 连接点 响应划过事件
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!GModeLinkPointController.Instance.IsBeginLink) return;

        // Entering the newest unit again after leaving it removes it from the path.
        if (GModeLinkPointController.Instance.LastPoint == this)
        {
            GModeLinkPointController.Instance.DeletLinkPoint();
            return;
        }

        if (GModeLinkPointController.Instance.CheckLinkLastPoint(this))
        {
            GModeLinkPointController.Instance.AddLinkPoint(this);
        }
    }

    public void OnValidate()
    {
        if (GetComponentInParent<GModeLinkPointController>() == null)
        {
            return;
        }
        // Keeps the sprite in step with isStart in the editor, and does nothing for units not
        // under a controller.
        GetComponent<SpriteRenderer>().sprite = isStart ? spriteLink : spriteDefault;
        if (isStart)
        {
            // Keeps a single start unit: marking this one clears isStart on every other unit under
            // the same parent and resets their look.
            var units = transform.parent.GetComponentsInChildren<GModeLinkPointUnit>();
            for (int i = 0; i < units.Length; i++)
            {
                if (units[i] != this)
                {
                    units[i].isStart = false;
                    units[i].GetComponent<SpriteRenderer>().sprite = units[i].spriteDefault;
                    units[i].GetComponent<SpriteRenderer>().color = Color.white;
                }
            }
        }
    }
}
