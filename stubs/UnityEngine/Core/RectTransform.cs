// Stand-in for Unity's UnityEngine.RectTransform: anchors, pivot, size and offsets as plain values (engine not available here).
namespace UnityEngine;

public sealed class RectTransform : Transform
{
    [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
    [SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
    [SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);
    [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

    public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
    public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
    public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

    // anchoredPosition is localPosition measured from the anchor point in the parent's rect (none without a RectTransform parent).
    Vector2 AnchorReference
    {
        get
        {
            if (!(m_Parent is RectTransform p)) return Vector2.zero;
            Rect r = p.rect;
            Vector2 a = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
            return new Vector2(r.x + r.width * a.x, r.y + r.height * a.y);
        }
    }
    public Vector2 anchoredPosition
    {
        get => (Vector2)localPosition - AnchorReference;
        set { Vector2 v = value + AnchorReference; localPosition = new Vector3(v.x, v.y, localPosition.z); }
    }
    public Vector3 anchoredPosition3D
    {
        get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
        set { anchoredPosition = value; localPosition = new Vector3(localPosition.x, localPosition.y, value.z); }
    }
    public Vector2 offsetMax
    {
        get => anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
        set { Vector2 d = value - offsetMax; m_SizeDelta += d; anchoredPosition += Vector2.Scale(d, m_Pivot); }
    }
    // Size is sizeDelta plus the anchors' share of the parent's rect.
    public Rect rect
    {
        get
        {
            Vector2 size = m_SizeDelta;
            if (m_Parent is RectTransform p && m_AnchorMin != m_AnchorMax) size += Vector2.Scale(p.rect.size, m_AnchorMax - m_AnchorMin);
            return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
        }
    }
}
