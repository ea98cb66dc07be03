using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Rotates the object so that it follows the pointer's angle around the object's screen position;
/// the pointer's drag brings the hidden layer out.
/// </summary>
public class GModeEraseRoll : GModeEraseBase, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float m_RotateSpeed = 3f;
    public float m_DragSpeed = 3f;
    public float m_ColliderHeigh = 0.1f;
    private float startAngle;

    protected override void Awake()
    {
        base.Awake();
        DefaultShow = false;
        OnEraserEndEvent += () => End();
    }

    //鼠标按下
    public void OnPointerDown(PointerEventData eventData)
    {
        Vector3 viewPos = Camera.main.WorldToScreenPoint(transform.position); //获得物体在屏幕上的坐标

        Vector3 dir = Input.mousePosition - viewPos; //获得物体到鼠标位置的向量

        startAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg; //返回弧度为单位的夹角，并将弧度转换为角度

        // Storing the pointer angle relative to the object's current facing keeps the object from
        // snapping when a drag starts.
        startAngle -= Mathf.Atan2(transform.right.y, transform.right.x) * Mathf.Rad2Deg; //角度减去物体当前自己的方向
    }

    //鼠标拖动
    public void OnDrag(PointerEventData eventData)
    {
        Vector3 viewPos = Camera.main.WorldToScreenPoint(transform.position); //获得物体在屏幕上的坐标

        Vector3 dir = Input.mousePosition - viewPos; //获得物体到鼠标位置的向量

        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg; //返回弧度为单位的夹角，并将弧度转换为角度

        transform.rotation = Quaternion.AngleAxis(angle - startAngle, Vector3.forward); //减去鼠标按下的位置 与物体自己方向的夹角得到的 物体要旋转的角度，再设置为面向目标的坐标

        CheckScreenPoint(eventData.position);
    }

    //鼠标松开
    public void OnPointerUp(PointerEventData eventData)
    { }
}
