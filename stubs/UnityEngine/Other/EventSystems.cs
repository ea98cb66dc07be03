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

    // The first enabled EventSystem, as in Unity.
    public static EventSystem current
    {
        get { s_Systems.RemoveAll(s => s == null); return s_Systems.Count > 0 ? s_Systems[0] : null; }
        set { if (s_Systems.Remove(value)) s_Systems.Insert(0, value); }
    }
    // No input module raycasts the UI here: the host says what is selected and what the pointer is over.
    public GameObject currentSelectedGameObject { get; private set; }
    public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    public GameObject pointerOverGameObject { get; set; }   // exists only in the stand-in, set by the host
    public bool IsPointerOverGameObject(int pointerId) => pointerOverGameObject != null;

    void OnEnable() { if (!s_Systems.Contains(this)) s_Systems.Add(this); }
    void OnDisable() => s_Systems.Remove(this);
}

public class BaseEventData
{
    public BaseEventData(EventSystem eventSystem) { }
}

public struct RaycastResult
{
    public GameObject gameObject { get; set; }
}

public abstract class BaseRaycaster : UIBehaviour { }

public class PointerEventData : BaseEventData
{
    public enum InputButton { Left = 0 }
    public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    public int pointerId { get; set; } = -1;
    public InputButton button { get; set; }
    public Vector2 position { get; set; }
    public Vector2 pressPosition { get; set; }
    public RaycastResult pointerCurrentRaycast { get; set; }
    public bool dragging { get; set; }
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
