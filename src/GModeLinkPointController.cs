/*
 * A one-stroke grid puzzle: child units hold grid coords, and a drag from the start unit adds each
 * adjacent unit the pointer enters to a stack while one line traces the path and another follows
 * the pointer. Releasing early rolls back to the start unit, and covering every child ends the
 * mode. The Grid context menu lays the children out in the editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GModeLinkPointController : GModeBase
{
    [Header("Grid")]
    [SerializeField]
    private GameObject gridPrefab;
    [SerializeField]
    private Vector2Int gridSize = new Vector2Int(1, 1);
    [SerializeField]
    private float gridSnap = 1;

    [Header("Line")]
    [SerializeField]
    private Material lineMaterial;
    [SerializeField]
    private float lineWidth = 0.2f;
    [SerializeField]
    private Color lineColor = Color.black;
    [SerializeField]
    private int lineSortingOrder = 10;
    [SerializeField]
    private bool isEndHideLine;

    public static GModeLinkPointController Instance
    {
        get;
        private set;
    }

    private bool b_IsBeginLink;

    private bool b_IsAllLink;
    public override bool IsFinish => b_IsAllLink;

    /// <summary>
    /// Linked units in link order; the start unit stays at the bottom, so the stack is never empty
    /// once it has registered.
    /// </summary>
    private Stack<GModeLinkPointUnit> stackLink = new Stack<GModeLinkPointUnit>();

    /// <summary>
    /// World positions of the linked units in the same order, fed to the link line.
    /// </summary>
    private List<Vector3> listPos = new List<Vector3>();

    private LineRenderer m_LineLink;
    private LineRenderer m_LineMouse;

    /// <summary>
    /// Stack.Peek throws on an empty stack, so this relies on the start unit having been added.
    /// </summary>
    public GModeLinkPointUnit LastPoint => stackLink.Peek();

    public bool IsBeginLink
    {
        get
        {
            // Reports false after completion, so the unit drag and hover handlers ignore further
            // input.
            if (IsFinish) return false;
            return b_IsBeginLink;
        }
        set
        {
            b_IsBeginLink = value;
            if (m_LineLink != null) m_LineLink.gameObject.SetActive(value);
            if (m_LineMouse != null) m_LineMouse.gameObject.SetActive(value);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        // Disabled until Begin so End's guard ignores calls before the mode starts, and unit
        // colliders stay off until then.
        enabled = false;
        EnableUnitsCollider(false);
    }

    public override void Begin(Action<string> onFinish)
    {
        base.Begin(onFinish);
        EnableUnitsCollider(true);
    }

    public override void End(string key = "")
    {
        base.End(key);

        // After End the lines stay on screen unless isEndHideLine is set.
        if (m_LineLink != null) m_LineLink.gameObject.SetActive(!isEndHideLine);
        if (m_LineMouse != null) m_LineMouse.gameObject.SetActive(!isEndHideLine);
    }

    /// <summary>
    /// 控制所有单位碰撞体
    /// </summary>
    private void EnableUnitsCollider(bool active)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Every direct child is treated as a unit and must carry a Collider2D.
            transform.GetChild(i).GetComponent<Collider2D>().enabled = active;
        }
    }

    /// <summary>
    /// 添加连接点
    /// </summary>
    /// <param name="point">连接点</param>
    /// <returns>是否添加成功</returns>
    public bool AddLinkPoint(GModeLinkPointUnit point)
    {
        // A unit already in the path is refused, so the path never visits a unit twice.
        if (stackLink.Contains(point)) return false;

        stackLink.Push(point);
        // The cast drops z, so the path line lies at z 0.
        listPos.Add((Vector2)point.transform.position);

        point.SetLink(true);

        // CheckAllLink ends the mode on completion, and the finishing unit gets a different
        // vibration.
        if (CheckAllLink())
        {
            TUtility.Vibrate(2);

        }
        else
        {
            TUtility.Vibrate(1);
        }

        if (IsFinish)
        {
            // On completion the path is redrawn without a pointer end, which hides the pointer
            // line.
            SetLinePosition(null);
        }
        return true;
    }

    /// <summary>
    /// 删除最新连接点
    /// </summary>
    public void DeletLinkPoint()
    {
        // Never pops the start unit.
        if (stackLink.Count <= 1) return;

        stackLink.Pop().SetLink(false);
        listPos.RemoveAt(listPos.Count - 1);
    }

    /// <summary>
    /// 清除链接点
    /// </summary>
    public void ClearLinkPoint()
    {
        while (stackLink.Count > 1)
        {
            DeletLinkPoint();
        }
    }

    /// <summary>
    /// 检测前一个连接是否可以连接 相邻的点
    /// </summary>
    public bool CheckLinkLastPoint(GModeLinkPointUnit point)
    {
        // Chebyshev neighbour test with diagonals allowed: with the last unit at (2,3), (3,4)
        // passes but (4,3) does not.
        int x = Mathf.Abs(point.coord.x - LastPoint.coord.x);
        int y = Mathf.Abs(point.coord.y - LastPoint.coord.y);

        return x <= 1 && y <= 1;
    }

    public bool CheckAllLink()
    {
        // Complete only when every child is in the path: a 3x3 grid needs all 9 units.
        b_IsAllLink = stackLink.Count == transform.childCount;
        if (b_IsAllLink)
        {
            End();
            return true;
        }
        return false;
    }

    /// <summary>
    /// 设置线的位置
    /// </summary>
    /// <param name="screenPos"></param>
    public void SetLinePosition(Vector2? screenPos)
    {
        if (m_LineLink == null)
        {
            m_LineLink = CreatLine("LinkLink");
        }
        if (m_LineMouse == null)
        {
            m_LineMouse = CreatLine("LinkMouse");
        }

        // The link line is rebuilt from listPos on every call.
        m_LineLink.positionCount = listPos.Count;
        m_LineLink.SetPositions(listPos.ToArray());

        if (screenPos != null)
        {
            var worldPos = (Vector2)Camera.main.ScreenToWorldPoint(screenPos.Value);
            m_LineMouse.positionCount = 2;
            // The pointer line runs from the newest linked unit to the pointer's world point at z
            // 0.
            m_LineMouse.SetPosition(0, listPos[listPos.Count - 1]);
            m_LineMouse.SetPosition(1, worldPos);
        }
        else
        {
            m_LineMouse.gameObject.SetActive(false);
        }
    }

    public LineRenderer CreatLine(string lineName)
    {
        var newLine = new GameObject("Line - " + lineName).AddComponent<LineRenderer>();
        newLine.sharedMaterial = lineMaterial;
        newLine.widthMultiplier = 0.1f;
        newLine.startWidth = lineWidth;
        newLine.endWidth = lineWidth;
        newLine.startColor = lineColor;
        newLine.endColor = lineColor;
        newLine.useWorldSpace = true;
        newLine.numCornerVertices = 20;
        newLine.numCapVertices = 20;
        newLine.sortingOrder = lineSortingOrder;

        return newLine;
    }

    #region 编辑器
    [ContextMenu("Creat Grid")]
    private void Grid()
    {
        //清除原有
        while (transform.childCount > 0)
        {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }

        //根据网格生成
        var sprite = gridPrefab.GetComponent<SpriteRenderer>();
        float width = sprite.sprite.rect.width / 100.0f;
        float height = sprite.sprite.rect.height / 100.0f;

        // Offset that centres the grid on this object: with gridSize.x 3, width 1 and gridSnap
        // 0.5, startX is 1.5 and columns sit at -1.5, 0 and 1.5.
        float startX = (gridSize.x - 1) / 2.0f * width + (gridSize.x - 1) / 2.0f * gridSnap;
        float startY = (gridSize.y - 1) / 2.0f * height + (gridSize.y - 1) / 2.0f * gridSnap;
        for (int y = 0; y < gridSize.y; y++)
        {
            for (int x = 0; x < gridSize.x; x++)
            {
                var pointNew = UnityEngine.Object.Instantiate(gridPrefab, transform);
                pointNew.SetActive(true);

                // Rows go downward from startY, so row 0 is on top; units are named "x-y".
                Vector3 pos = new Vector2(-startX + x * width + x * gridSnap, startY - y * height - y * gridSnap);
                pointNew.transform.localPosition = pos;
                pointNew.name = x + "-" + y;
                var point = pointNew.GetComponent<GModeLinkPointUnit>();
                point.coord = new Vector2Int(x, y);
            }
        }
        var point0 = transform.GetChild(0).GetComponent<GModeLinkPointUnit>();
        point0.isStart = true;
        // Marks the first unit, at (0,0), as the start and lets its OnValidate clear the flag on
        // all siblings.
        point0.OnValidate();
    }

    private void OnDrawGizmos()
    {
        var sprite = gridPrefab.GetComponent<SpriteRenderer>();
        float width = sprite.sprite.rect.width / 100.0f;
        float height = sprite.sprite.rect.height / 100.0f;

        float startX = (gridSize.x - 1) / 2.0f * width + (gridSize.x - 1) / 2.0f * gridSnap;
        float startY = (gridSize.y - 1) / 2.0f * height + (gridSize.y - 1) / 2.0f * gridSnap;
        // Re-applies the layout from each unit's coord whenever gizmos are drawn, so in the editor
        // units snap back to their cells and follow changes to gridSize, gridSnap or the sprite.
        for (int i = 0; i < transform.childCount; i++)
        {
            var unit = transform.GetChild(i).GetComponent<GModeLinkPointUnit>();
            if (unit == null) continue;
            float x = unit.coord.x;
            float y = unit.coord.y;
            Vector3 pos = new Vector2(-startX + x * width + x * gridSnap, startY - y * height - y * gridSnap);
            unit.transform.localPosition = pos;
        }
    }

    [ContextMenu("Test Begin")]
    private void TestBegin()
    {
        Begin(null);
    }
    #endregion
}
