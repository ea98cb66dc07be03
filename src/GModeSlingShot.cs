/*
 * Runs a drag-to-launch step. Dragging away from the press point draws a predicted arc from
 * shotObj, and releasing after a pull of more than one unit launches it the opposite way. The pull
 * is capped at dragMaxLength, and both the arc and the launch speed are shotSpeed times pull /
 * dragMaxLength. Awake keeps the projectile kinematic and adds a disabled 50-unit trigger; Begin
 * enables this component, that trigger and shotObj. After a launch, shotObj is cleared and End is
 * called.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 弹射模式，可拖拽出一个指示路径，控制射出力度和方向
/// </summary>
public class GModeSlingShot : GModeBase, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    #region 重新变量
    public GameObject shotObj;
    //射出速度
    public float shotSpeed = 10f;
    //拖拽最大长度
    public float dragMaxLength = 2f;
    //射出物体的Z转力速度
    public float torqueForce = 10f;
    //路径算出几段
    public int pathSegmentsCount = 15;
    //路径长度比例，影响到中途点的位置
    public int pathSegmentsScale = 2;
    #endregion

    #region 隐藏变量
    //线渲染脚本
    private LineRenderer m_PathLine;

    /// <summary>
    /// 鼠标输入位置 世界坐标
    /// </summary>
    Vector3 m_InputPos;
    /// <summary>
    /// 默认的发射器位置
    /// </summary>
    Vector3 m_DefaultPos;

    Vector3 m_ShotPos;

    Vector3 lastInputPos;

    [Header("Line")]
    [SerializeField] float lineWidth = 0.2f;
    [SerializeField] Material lineMaterial;
    [SerializeField] Gradient lineGradient;
    #endregion

    BoxCollider2D boxCollider2D;

    protected override void Awake()
    {
        base.Start();

        enabled = false;

        m_PathLine = CreatLine("PathLine");
        m_PathLine.gameObject.SetActive(false);

        if (shotObj != null)
        {
            shotObj.GetComponent<Rigidbody2D>().isKinematic = true;
        }

        //增加一个碰撞，用来处理发射完以后的关闭
        boxCollider2D = gameObject.AddComponent<BoxCollider2D>();
        boxCollider2D.size = Vector2.one * 50;
        boxCollider2D.isTrigger = true;
        boxCollider2D.enabled = false;
    }

    public override void Begin(Action<string> onFinish)
    {
        base.Begin(onFinish);

        enabled = true;
        boxCollider2D.enabled = true;
        if (shotObj != null)
        {
            shotObj.gameObject.SetActive(true);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // On the z = 0 plane, as OnDrag puts the input, so the camera's depth is no part of the pull.
        m_DefaultPos = m_InputPos = (Vector2)Camera.main.ScreenToWorldPoint(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_InputPos = Camera.main.ScreenToWorldPoint(eventData.position);
        m_InputPos.z = 0;

        //限制线的长度不能超过拖拽最大值
        if (Vector3.Distance(m_InputPos, m_DefaultPos) > dragMaxLength)
        {
            // A pull past dragMaxLength is clamped along the same direction; e.g. with the default
            // 2, a pointer 5 units right of the press gives a shot point 2 units right.
            m_ShotPos = m_DefaultPos + (m_InputPos - m_DefaultPos).normalized * dragMaxLength;
        }
        else
        {
            m_ShotPos = m_InputPos;
        }

        float distance = Vector3.Distance(m_ShotPos, m_DefaultPos);
        // The arc starts at the projectile and is offset by the pull, so the press can be anywhere
        // on screen; the ratio passed is between 0 and 1.
        UpdatePathLine(distance / dragMaxLength, shotObj.transform.position, m_ShotPos - m_DefaultPos + shotObj.transform.position);

        // Vibrates only on frames where the pointer moved; lastInputPos is never reset, so the
        // first frame of a drag compares with the end of the previous drag.
        if (m_InputPos != lastInputPos)
        {
            TUtility.Vibrate(1);
        }

        lastInputPos = m_InputPos;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_PathLine.gameObject.SetActive(false);

        float distance = Vector3.Distance(m_ShotPos, m_DefaultPos);
        // A pull of one unit or less launches nothing and leaves the step running for another
        // drag; with dragMaxLength below 1, no pull can pass this test.
        if (distance > 1)
        {
            //发射力的方向从拖拽线的另一端开始
            var dir = (m_DefaultPos - m_ShotPos).normalized;

            Rigidbody2D rigidbody2D = shotObj.GetComponent<Rigidbody2D>();
            rigidbody2D.isKinematic = false;
            // Speed is shotSpeed times the pull ratio; e.g. the defaults 10 and 2 with a 1.5 pull
            // give 7.5 units per second, away from the pull.
            rigidbody2D.velocity = new Vector2(dir.x, dir.y) * shotSpeed * distance / dragMaxLength;
            rigidbody2D.AddTorque(torqueForce);

            // Cleared after launch; OnDrag and OnEndDrag read shotObj, so it must be set again
            // before another drag.
            shotObj = null;
            End();
        }
    }

    /// <summary>
    /// 更新路径线
    /// </summary>
    /// <param name="distanceRatio">拖拽长度比例</param>
    /// <param name="startPos">起始位置</param>
    /// <param name="endPos">结束位置</param>
    private void UpdatePathLine(float distanceRatio, Vector3 startPos, Vector3 endPos)
    {
        m_PathLine.gameObject.SetActive(true);

        //当前坐标到右侧坐标的水平方向向量 * 速度系数
        var dir = (startPos - endPos).normalized;

        //线渲染每一段节点坐标的缓存
        Vector3[] pointPos = new Vector3[pathSegmentsCount];
        // Point 0 is the projectile itself; the remaining points sample its flight.
        pointPos[0] = startPos;

        Vector2 velocity = new Vector2(dir.x, dir.y) * shotSpeed * distanceRatio;

        //对比末端坐标点主要差异不同的公式，给数组填充固定数量的坐标节点
        for (int i = 1; i < pathSegmentsCount; i++)
        {
            // Each sample is five fixed steps after the last; with a 0.02 fixed step and 15
            // segments, the arc covers 14 × 0.1 = 1.4 seconds of flight.
            float t = i * Time.fixedDeltaTime * 5;
            // Projectile motion p0 + v·t + g·t²/2 with the same velocity OnEndDrag gives the body,
            // so the arc previews the launch, leaving out drag and spin.
            pointPos[i] = (Vector2)pointPos[0] + velocity * t + 0.5f * Physics2D.gravity * Mathf.Pow(t, 2);
        }

        //更新线上面的节点数量
        m_PathLine.positionCount = pathSegmentsCount;
        m_PathLine.SetPositions(pointPos);
    }

    public LineRenderer CreatLine(string lineName)
    {
        GameObject lineGO = new GameObject("Line - " + lineName);

        // Create the renderer.
        LineRenderer newLine = lineGO.AddComponent<LineRenderer>();

        // Set the width (and implicitly, height) of the line:
        newLine.sharedMaterial = lineMaterial;
        newLine.startWidth = lineWidth;
        newLine.endWidth = lineWidth;
        newLine.colorGradient = lineGradient;
        // The arc points are world coordinates, so they are drawn as given.
        newLine.useWorldSpace = true;
        newLine.numCornerVertices = 20; // 拐角圆滑度
        newLine.numCapVertices = 20; // 尾部圆滑度


        return newLine;
    }
}
