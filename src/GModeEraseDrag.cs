/*
 * While the left button is held, moves the optional handle to the pointer and, when a 2D collider
 * lies under it, joins successive pointer positions with a short quadratic curve whose points each
 * go to the base class's CheckScreenPoint. Releasing the button starts a new stroke, and the base
 * eraser-end event ends the mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GModeEraseDrag : GModeEraseBase
{
    /// <summary>
    /// Minimum pointer travel in screen pixels before a new curve is drawn.
    /// </summary>
    private float threshold = 1f;
    public float radius = 12f;

    private Vector2 lastPos;
    private Vector2 penultPos;

    public Transform handleObj;

    private bool startDraw;
    private bool twoPoints;

    private Vector2[] points;

    private Vector3 worldPos;

    private RaycastHit2D hit;

    protected override void Awake()
    {
        base.Awake();
        DefaultShow = true;

        OnEraserEndEvent += () =>
        {
            End();
        };
    }

    private void Update()
    {
        if (Input.GetMouseButton(0))
        {
            worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (handleObj != null)
            {
                handleObj.gameObject.SetActive(true);
                Vector3 pos = worldPos;
                pos.z = 0;
                handleObj.transform.position = pos;
            }
            // A zero-length ray at the pointer's world point returns the collider under that
            // point, so erasing only happens over a collider.
            hit = Physics2D.Raycast(worldPos, Vector2.zero);
            if (hit.collider != null)
            {
                //下一帧检测两个点 绘制贝塞尔曲线
                if (twoPoints && Vector2.Distance(Input.mousePosition, lastPos) > threshold)
                {
                    var curPos = (Vector2)Input.mousePosition;
                    // One segment per radius of travel, clamped to 1 to 10: with radius 12, a
                    // 50-pixel move gives 4 segments (5 points) and a 200-pixel move gives 16, cut
                    // to 10.
                    int segments = (int)(Vector2.Distance(lastPos, curPos) / radius);
                    segments = segments < 1 ? 1 : segments;
                    if(segments >= 10)
                    {
                        segments = 10;
                    }
                    points = Beizier(penultPos, lastPos, curPos, segments);
                    for (int i = 0; i < points.Length; i++)
                    {
                        CheckScreenPoint(points[i]);
                    }
                    lastPos = curPos;
                    if(points.Length > 1)
                    {
                        // The second-to-last curve point becomes the next curve's control point,
                        // so each curve is shaped by the end of the one before it.
                        penultPos = points[points.Length - 2];
                    }

                    TUtility.Vibrate(1);
                    Common.PlaySoundEffect("Common:erase");
                }
                else
                {
                    // The first hit frame only records a start position; curves are drawn from the
                    // next frame on.
                    // The first curve of a stroke has no previous segment: its control point is
                    // the stroke's start, so it runs straight.
                    if (!twoPoints) penultPos = Input.mousePosition;
                    twoPoints = true;
                    lastPos = Input.mousePosition;
                }
            }
        }
        else
        {
            // Clearing twoPoints makes the next press start a fresh stroke instead of curving from
            // the last release point.
            twoPoints = false;
            if (handleObj != null)
            {
                handleObj.gameObject.SetActive(false);
            }
        }
    }

    public override void End(string key = "")
    {
        base.End(key);
        // Update stops once End disables the component, so the handle is hidden here or it would
        // stay where the stroke ended.
        if (handleObj != null)
        {
            handleObj.gameObject.SetActive(false);
        }
    }

    //获取曲线点数组
    public Vector2[] Beizier(Vector2 start, Vector2 mid, Vector2 end, int segments)
    {
        float t = 1f / segments;

        // curve[0] is mid, not start: the curve runs from mid to end and start only pulls it as
        // the control point; with segments 4, t takes 0.25, 0.5, 0.75 and 1.
        Vector2[] curve = new Vector2[segments + 1];
        curve[0] = mid;
        for (int i = 1; i < curve.Length; i++)
        {
            float newT = t * i;
            curve[i] = (1 - newT) * (1 - newT) * mid + 2 * newT * (1 - newT) * start + newT * newT * end;
        }
        // Pins the last point to end exactly, since t * segments may not come out as exactly 1 in
        // float.
        curve[curve.Length - 1] = end;

        return curve;
    }
}
