// Stand-in for Unity's UnityEngine.EventSystems: EventSystem, pointer event data, ExecuteEvents and the pointer handler interfaces (engine not available here; the host sends the events).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems;

public interface IEventSystemHandler { }
public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

public abstract class UIBehaviour : MonoBehaviour
{
    public virtual bool IsActive() => isActiveAndEnabled;
}

public class EventSystem : UIBehaviour
{
    static readonly List<EventSystem> s_Systems = new List<EventSystem>();
    GameObject m_CurrentSelected;
    [NonSerialized] Dictionary<int, GameObject> m_PointerOver;

    // The first enabled EventSystem, as in Unity.
    public static EventSystem current
    {
        get { s_Systems.RemoveAll(s => s == null); return s_Systems.Count > 0 ? s_Systems[0] : null; }
        set { if (s_Systems.Remove(value)) s_Systems.Insert(0, value); }
    }
    public GameObject currentSelectedGameObject => m_CurrentSelected;
    // No input module here: the host selects (a pressed button, say) or clears it, as the module would.
    public void SetSelectedGameObject(GameObject selected) => m_CurrentSelected = selected;

    // Whether the pointer (-1: the mouse, else a touch's fingerId) is over a live UI object, as the host said.
    public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
    public bool IsPointerOverGameObject(int pointerId) => Over.TryGetValue(pointerId, out var go) && go != null && go.activeInHierarchy;
    // Stand-in only: the host says which UI object the pointer is over (null: none), as the input module's raycast would.
    public void SetPointerOverGameObject(GameObject over, int pointerId = -1) { if (over == null) Over.Remove(pointerId); else Over[pointerId] = over; }
    Dictionary<int, GameObject> Over => m_PointerOver ??= new Dictionary<int, GameObject>();

    void OnEnable() { if (!s_Systems.Contains(this)) s_Systems.Add(this); }
    void OnDisable() => s_Systems.Remove(this);
}

public class BaseEventData
{
    readonly EventSystem m_EventSystem;
    public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    public bool used { get; private set; }
    public void Use() => used = true;
    public GameObject selectedObject => m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null;
}

public struct RaycastResult
{
    public GameObject gameObject { get; set; }
    public BaseRaycaster module;
    public Vector3 worldPosition;
    public Vector2 screenPosition;
    public bool isValid => gameObject != null;
}

public abstract class BaseRaycaster : UIBehaviour
{
    public virtual Camera eventCamera => null;
}

public class PointerEventData : BaseEventData
{
    public enum InputButton { Left = 0, Right = 1, Middle = 2 }
    public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    public int pointerId { get; set; } = -1;
    public InputButton button { get; set; }
    public Vector2 position { get; set; }
    public Vector2 delta { get; set; }
    public Vector2 pressPosition { get; set; }
    public RaycastResult pointerCurrentRaycast { get; set; }
    public RaycastResult pointerPressRaycast { get; set; }
    public GameObject pointerEnter { get; set; }
    public GameObject pointerPress { get; set; }
    public GameObject pointerDrag { get; set; }
    public bool dragging { get; set; }
    public int clickCount { get; set; }
}

public static class ExecuteEvents
{
    public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
    static PointerEventData P(BaseEventData d) => d as PointerEventData ?? throw new ArgumentException($"Invalid type: {d?.GetType()} passed to event expecting {typeof(PointerEventData)}");

    public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(P(d));
    public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(P(d));
    public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(P(d));
    public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(P(d));
    public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(P(d));
    public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag(P(d));
    public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag(P(d));
    public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag(P(d));

    // The target's components that take T; a Behaviour only while active and enabled, as in Unity.
    static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
    {
        var list = new List<T>();
        if (target != null)
            foreach (var c in target.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(h);
        return list;
    }
    // Each handler's exception is logged and the others still run, as in Unity.
    public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
    {
        var handlers = Handlers<T>(target);
        foreach (var h in handlers)
            try { functor(h, eventData); } catch (Exception e) { Debug.LogException(e); }
        return handlers.Count > 0;
    }
    // The object nearest up from root (itself first) that takes T, as the input module picks an event's target.
    public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
    {
        for (var t = root == null ? null : root.transform; t != null; t = t.parent)
            if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
        return null;
    }
}
