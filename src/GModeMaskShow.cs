/*
 * Lets the player drag a mask and reveals target points it has covered for long enough. Each
 * frame, Update adds frame time to every pending point inside the mask collider and vibrates while
 * any point is covered. A point past m_CheckTime leaves Dic_Point, and MoveToShow glides the mask
 * to the average position of the points revealed together, then shows m_CheckObj for 1.5 seconds.
 * b_IsLock blocks dragging and further reveals until that coroutine's callback clears it. The step
 * ends when every point is revealed, or, with m_CheckAnyFinish, as soon as one is.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class GModeMaskShow : GModeBase, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public List<Transform> m_TargetPoints;
    public float m_CheckTime = 1f;
    public BoxCollider2D m_MaskCollider;
    public GameObject m_CheckObj;
    public bool m_CheckAnyFinish;

    private Dictionary<Transform, float> Dic_Point = new Dictionary<Transform, float>();

    private Vector3 defaultPos;
    private Vector3 deltaDir;
    private Vector3 worldPos;
    private List<Transform> showList = new List<Transform>();
    public override bool IsFinish
    {
        get
        {
            if (m_CheckAnyFinish)
            {
                // Counts as finished once any point has left Dic_Point, or when there are no
                // targets; e.g. 3 targets with 2 still pending gives true.
                return Dic_Point.Count < m_TargetPoints.Count || m_TargetPoints.Count <= 0;
            }
            // Otherwise finished only when every point has been revealed and removed.
            return Dic_Point.Count <= 0;
        }
    }
    private bool b_IsDrag;
    private bool b_IsLock;
    private bool b_IsVibrate;

    protected override void Awake()
    {
        base.Awake();
        foreach (var item in m_TargetPoints)
        {
            // Each target starts at zero seconds of overlap; Dictionary.Add throws if the same
            // Transform appears twice in m_TargetPoints.
            Dic_Point.Add(item, 0);
        }
    }

    private void Update()
    {
        if (IsFinish)
        {
            return;
        }
        b_IsVibrate = false;
        m_TargetPoints.ForEach(x =>
        {
            if (Dic_Point.ContainsKey(x))
            {
                if (m_MaskCollider.OverlapPoint(x.position))
                {
                    b_IsVibrate = true;
                    Dic_Point[x] += Time.deltaTime;
                }
            }
        });

        if (b_IsVibrate)
        {
            TUtility.Vibrate(1);
        }

        // Strictly greater than m_CheckTime, so with the default 1 a point needs just over one
        // second of overlap in total; the time is not reset when the mask moves off. A point that
        // passes it while a reveal runs waits for that reveal to end.
        showList = m_TargetPoints.Where(x => Dic_Point.ContainsKey(x) && Dic_Point[x] > m_CheckTime).ToList();
        if (showList.Count > 0 && !b_IsLock)
        {
            b_IsDrag = false;
            b_IsLock = true;

            showList.ForEach(x => Dic_Point.Remove(x));
            StartCoroutine(MoveToShow(showList, () =>
            {
                b_IsLock = false;
            }));
        }

        // Checked again because the removal above can finish the step this frame; Update returns
        // at its top from then on, so End is called from here once.
        if (IsFinish)
        {
            End();
        }
    }

    private IEnumerator MoveToShow(List<Transform> show, Action onOver)
    {
        Vector3 center = Vector3.zero;
        show.ForEach(x => { center += x.position; });
        // Average of the revealed points; show has at least one entry, because Update starts this
        // coroutine only when showList is not empty.
        center /= show.Count;

        yield return new WaitUntil(() =>
        {
            // Each frame closes about deltaTime*10 of the remaining gap, so the mask slows as it
            // nears the centre and stops once within 0.1 units in x and y.
            transform.position = Vector3.Lerp(transform.position, center, Time.deltaTime * 10);
            return Vector2.Distance(center, transform.position) < 0.1f;
        });
        show.Clear();

        m_CheckObj.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        m_CheckObj.SetActive(false);

        onOver?.Invoke();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (IsFinish || b_IsLock)
        {
            return;
        }
        b_IsDrag = true;

        worldPos = Camera.main.ScreenToWorldPoint(eventData.position);
        // The offset from pointer to mask keeps the grabbed spot under the pointer instead of
        // snapping the mask's pivot to it.
        deltaDir = transform.position - worldPos;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (IsFinish || b_IsLock)
        {
            return;
        }

        worldPos = Camera.main.ScreenToWorldPoint(eventData.position);
        transform.position = worldPos + deltaDir;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        b_IsDrag = false;
    }
}
