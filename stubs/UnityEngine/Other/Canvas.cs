// Stand-in for Unity's UnityEngine.Canvas and CanvasGroup (engine not available here; values are kept).
namespace UnityEngine;

public sealed class Canvas : Behaviour
{
    [SerializeField] bool m_OverrideSorting;
    [SerializeField] int m_SortingOrder;
    [SerializeField] float m_ScaleFactor = 1f;
    [SerializeField] float m_ReferencePixelsPerUnit = 100f;
    public bool overrideSorting { get => m_OverrideSorting; set => m_OverrideSorting = value; }
    public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    public float scaleFactor { get => m_ScaleFactor; set => m_ScaleFactor = value; }
    public float referencePixelsPerUnit { get => m_ReferencePixelsPerUnit; set => m_ReferencePixelsPerUnit = value; }
}

public sealed class CanvasGroup : Behaviour
{
    [SerializeField] float m_Alpha = 1f;
    [SerializeField] bool m_Interactable = true;
    [SerializeField] bool m_IgnoreParentGroups;
    public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    public bool ignoreParentGroups { get => m_IgnoreParentGroups; set => m_IgnoreParentGroups = value; }
}
