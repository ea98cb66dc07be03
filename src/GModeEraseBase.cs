using System;
using UnityEngine;

/// <summary>
/// Base for the erase modes (GModeEraseDrag, GModeEraseRoll): the mode hands the screen points it
/// sweeps to CheckScreenPoint, and OnEraserEndEvent is raised once the erasing is complete.
/// </summary>
public class GModeEraseBase : GModeBase
{
    /// <summary>
    /// true: the layer shows at the start and the strokes erase it (drag); false: it starts
    /// hidden and the strokes bring it out (roll). Set by the mode in Awake.
    /// </summary>
    protected bool DefaultShow = true;

    /// <summary>
    /// 擦除完成: raised once when the erasing is complete; the modes end themselves from it.
    /// </summary>
    protected Action OnEraserEndEvent;

    /// <summary>
    /// 检测屏幕点: one point that the stroke passed, in screen pixels. The erasing itself (the
    /// layer and its cleared share) comes with the modes; until then no point erases anything.
    /// </summary>
    public virtual void CheckScreenPoint(Vector2 screenPos)
    {
    }

    /// <summary>
    /// Raises OnEraserEndEvent, only while the mode runs (End disables it, so a mode that ends
    /// from the event hears it once).
    /// </summary>
    protected void EraserEnd()
    {
        if (!enabled) return;
        OnEraserEndEvent?.Invoke();
    }
}
