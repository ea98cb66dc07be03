using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UGUI事件监听: forwards the pointer events that the event system sends to this object to
/// whoever set the actions, so a script can react to a graphic without a component of its own.
/// </summary>
public class UGUIEvent : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public Action<PointerEventData> onClick;
    public Action<PointerEventData> onDown;
    public Action<PointerEventData> onUp;

    public void OnPointerClick(PointerEventData eventData)
    {
        onClick?.Invoke(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        onDown?.Invoke(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        onUp?.Invoke(eventData);
    }
}
