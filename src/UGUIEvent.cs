/*
 * Forwards the pointer click, down and up events that Unity's event system delivers to this object
 * to three assignable callbacks; an unset callback makes that event do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UGUI事件监听: hands this object's pointer events to whoever set the actions.
/// </summary>
public class UGUIEvent : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Plain public fields, so assigning with = replaces any earlier handler; use += to add one.
    /// </summary>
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
