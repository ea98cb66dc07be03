// Stand-in for Unity's UnityEngine.UI components: Graphic, Text, Image, RawImage, Selectable, Button, Toggle, Slider, ScrollRect, InputField, GraphicRaycaster (engine not available here; nothing is drawn, values are kept).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public abstract class Graphic : UIBehaviour
{
    [SerializeField] Color m_Color = Color.white;
    public virtual Color color { get => m_Color; set => m_Color = value; }
    public RectTransform rectTransform => transform as RectTransform;
    public Canvas canvas => GetComponentInParent<Canvas>();
}

public abstract class MaskableGraphic : Graphic { }

public class Text : MaskableGraphic
{
    [SerializeField] protected string m_Text = "";
    public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
}

public class Image : MaskableGraphic
{
    [SerializeField] Sprite m_Sprite;
    [SerializeField] float m_FillAmount = 1f;
    public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    // The sprite's pixel size over its pixels per unit (against the canvas's 100 per unit), with the anchors closed up, as Unity sizes it.
    public void SetNativeSize()
    {
        var rt = rectTransform;
        if (m_Sprite == null || rt == null) return;
        var c = canvas;
        float ppu = m_Sprite.pixelsPerUnit / (c != null ? c.referencePixelsPerUnit : 100f);
        rt.anchorMax = rt.anchorMin;
        rt.sizeDelta = new Vector2(m_Sprite.rect.width / ppu, m_Sprite.rect.height / ppu);
    }
}

public class RawImage : MaskableGraphic
{
    [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
    public Rect uvRect { get => m_UVRect; set => m_UVRect = value; }
}

public class Selectable : UIBehaviour
{
    [SerializeField] bool m_Interactable = true;
    public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    // Interactable, and no enabled CanvasGroup above forbids it (up to one that ignores its parents).
    public virtual bool IsInteractable()
    {
        if (!m_Interactable) return false;
        for (var t = transform; t != null; t = t.parent)
        {
            bool stop = false;
            foreach (var g in t.GetComponents<CanvasGroup>())
            {
                if (!g.enabled) continue;
                if (!g.interactable) return false;
                stop |= g.ignoreParentGroups;
            }
            if (stop) break;
        }
        return true;
    }
}

// A click (ExecuteEvents' pointerClickHandler with the left button, or onClick.Invoke) runs onClick while active and interactable.
public class Button : Selectable, IPointerClickHandler
{
    [Serializable] public class ButtonClickedEvent : UnityEvent { }
    [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
    public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) m_OnClick.Invoke();
    }
}

public class Toggle : Selectable, IPointerClickHandler
{
    [Serializable] public class ToggleEvent : UnityEvent<bool> { }
    [SerializeField] bool m_IsOn;
    [SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();
    // A change notifies onValueChanged; setting the same value does not.
    public bool isOn { get => m_IsOn; set { if (m_IsOn == value) return; m_IsOn = value; m_OnValueChanged.Invoke(value); } }
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) isOn = !isOn;
    }
}

public class Slider : Selectable
{
    [Serializable] public class SliderEvent : UnityEvent<float> { }
    [SerializeField] protected float m_Value;
    [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
    // Clamped to the default range 0..1; a change notifies onValueChanged.
    public virtual float value
    {
        get => m_Value;
        set
        {
            float v = Mathf.Clamp01(value);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }
}

public class ScrollRect : UIBehaviour
{
    [SerializeField] RectTransform m_Content;
    public RectTransform content { get => m_Content; set => m_Content = value; }
}

public class InputField : Selectable
{
    [Serializable] public class SubmitEvent : UnityEvent<string> { }
    [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
    // The player's finished edit is onEndEdit.Invoke(text).
    public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
}

public class GraphicRaycaster : BaseRaycaster { }
