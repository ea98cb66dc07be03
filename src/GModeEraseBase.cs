using System;
using UnityEngine;

/// <summary>
/// Base for the erase modes (GModeEraseDrag, GModeEraseRoll): the mode hands the screen points it
/// sweeps to CheckScreenPoint, which erases (or brings out) the layer's pixels around each point,
/// and OnEraserEndEvent is raised once the changed share of the layer reaches finishRate.
/// </summary>
public class GModeEraseBase : GModeBase
{
    /// <summary>
    /// 擦除层: the layer whose sprite is erased; its texture is copied in Start so the asset stays as
    /// it is.
    /// </summary>
    public SpriteRenderer eraseSprite;
    /// <summary>
    /// Brush radius in the layer texture's pixels.
    /// </summary>
    public int eraseRadius = 20;
    /// <summary>
    /// Share of the layer's pixels (0 to 1) that must be changed for the erasing to be complete.
    /// </summary>
    public float finishRate = 0.9f;

    /// <summary>
    /// true: the layer shows at the start and the strokes erase it (drag); false: it starts
    /// hidden and the strokes bring it out (roll). Set by the mode in Awake.
    /// </summary>
    protected bool DefaultShow = true;

    /// <summary>
    /// 擦除完成: raised once when the erasing is complete; the modes end themselves from it.
    /// </summary>
    protected Action OnEraserEndEvent;

    private Texture2D texture;
    private Color[] sourcePixels;
    private bool[] changed;
    private int changedCount;

    protected override void Start()
    {
        base.Start();

        // The layer's pixels are kept, and the copy starts shown or cleared by DefaultShow.
        Sprite sprite = eraseSprite.sprite;
        Rect rect = sprite.rect;
        int width = (int)rect.width;
        int height = (int)rect.height;
        texture = new Texture2D(width, height);
        sourcePixels = new Color[width * height];
        changed = new bool[width * height];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                sourcePixels[y * width + x] = sprite.texture.GetPixel((int)rect.x + x, (int)rect.y + y);
                texture.SetPixel(x, y, DefaultShow ? sourcePixels[y * width + x] : Color.clear);
            }
        }
        texture.Apply();
        eraseSprite.sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(sprite.pivot.x / width, sprite.pivot.y / height), sprite.pixelsPerUnit);
    }

    /// <summary>
    /// 检测屏幕点: one point that the stroke passed, in screen pixels. The layer's pixels within
    /// eraseRadius of it are cleared (DefaultShow) or brought back (otherwise).
    /// </summary>
    public virtual void CheckScreenPoint(Vector2 screenPos)
    {
        if (texture == null) return;

        // Screen to the layer's local space, then to pixels from the texture's lower left.
        Vector2 local = eraseSprite.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(screenPos));
        Vector2 center = local * eraseSprite.sprite.pixelsPerUnit + eraseSprite.sprite.pivot;
        int cx = Mathf.RoundToInt(center.x);
        int cy = Mathf.RoundToInt(center.y);
        for (int y = Mathf.Max(0, cy - eraseRadius); y <= Mathf.Min(texture.height - 1, cy + eraseRadius); y++)
        {
            for (int x = Mathf.Max(0, cx - eraseRadius); x <= Mathf.Min(texture.width - 1, cx + eraseRadius); x++)
            {
                int i = y * texture.width + x;
                if (changed[i] || (x - cx) * (x - cx) + (y - cy) * (y - cy) > eraseRadius * eraseRadius) continue;
                changed[i] = true;
                changedCount++;
                texture.SetPixel(x, y, DefaultShow ? Color.clear : sourcePixels[i]);
            }
        }
        texture.Apply();

        if (changedCount >= changed.Length * finishRate)
        {
            EraserEnd();
        }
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
