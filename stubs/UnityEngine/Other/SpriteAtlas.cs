// Stand-in for Unity's UnityEngine.U2D.SpriteAtlas (engine not available here; its sprites are blank placeholders named as asked).
using System;

namespace UnityEngine.U2D;

public class SpriteAtlas : Object
{
    // The packed sprites' names when the atlas asset lists them; an atlas that lists none holds any name (the art is not kept here).
    [SerializeField] string[] m_PackedSpriteNames = new string[0];
    SpriteAtlas() { }
    // A new blank sprite of that name each call; null for a name the atlas does not hold.
    public Sprite GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name) || (m_PackedSpriteNames.Length > 0 && Array.IndexOf(m_PackedSpriteNames, name) < 0)) return null;
        var s = Sprite.Create(null, new Rect(0, 0, 0, 0), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }
}
