// Stand-in for Unity's renderers and render assets: Renderer, SpriteRenderer, MeshRenderer, LineRenderer, Material, Shader, Texture, Texture2D, RenderTexture, Sprite, Font, Graphics, Gizmos, ImageConversion (engine not available here; nothing is drawn, values and pixels are kept).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine;

public enum TextureFormat { RGBA32 = 4 }

public class Renderer : Component
{
    [SerializeField] Material m_Material;
    [SerializeField] int m_SortingOrder;
    [NonSerialized] bool m_Instanced;
    public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    public Material sharedMaterial { get => m_Material; set { m_Material = value; m_Instanced = false; } }
    // As in Unity, the first use copies the shared material, so changes stay with this renderer.
    public Material material
    {
        get { if (!m_Instanced && m_Material != null) { m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" }; m_Instanced = true; } return m_Material; }
        set => sharedMaterial = value;
    }
}

public class MeshRenderer : Renderer { }

public sealed class SpriteRenderer : Renderer
{
    [SerializeField] Sprite m_Sprite;
    [SerializeField] Color m_Color = Color.white;
    [SerializeField] Vector2 m_Size;
    public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    public Color color { get => m_Color; set => m_Color = value; }
    // The size set (for a sliced or tiled sprite), else the sprite's own.
    public Vector2 size { get => m_Size != Vector2.zero || m_Sprite == null ? m_Size : (Vector2)m_Sprite.bounds.size; set => m_Size = value; }
}

public sealed class LineRenderer : Renderer
{
    [SerializeField] List<Vector3> m_Positions = new List<Vector3>();
    [SerializeField] bool m_UseWorldSpace = true;
    [SerializeField] float m_StartWidth = 1f, m_EndWidth = 1f, m_WidthMultiplier = 1f;
    [SerializeField] Gradient m_Gradient = new Gradient();
    [SerializeField] int m_NumCornerVertices, m_NumCapVertices;

    public int positionCount
    {
        get => m_Positions.Count;
        set { value = Math.Max(0, value); if (value < m_Positions.Count) m_Positions.RemoveRange(value, m_Positions.Count - value); while (m_Positions.Count < value) m_Positions.Add(Vector3.zero); }
    }
    public void SetPosition(int index, Vector3 position)
    {
        if (index < 0 || index >= m_Positions.Count) Debug.LogError("LineRenderer.SetPosition index out of bounds!"); else m_Positions[index] = position;
    }
    public Vector3 GetPosition(int index)
    {
        if (index >= 0 && index < m_Positions.Count) return m_Positions[index];
        Debug.LogError("LineRenderer.GetPosition index out of bounds!");
        return Vector3.zero;
    }
    // Sets as many as both positionCount and the array allow, as Unity does.
    public void SetPositions(Vector3[] positions) { for (int i = 0; i < Math.Min(positions.Length, m_Positions.Count); i++) m_Positions[i] = positions[i]; }
    public bool useWorldSpace { get => m_UseWorldSpace; set => m_UseWorldSpace = value; }
    public float startWidth { get => m_StartWidth; set => m_StartWidth = value; }
    public float endWidth { get => m_EndWidth; set => m_EndWidth = value; }
    public float widthMultiplier { get => m_WidthMultiplier; set => m_WidthMultiplier = value; }
    public int numCornerVertices { get => m_NumCornerVertices; set => m_NumCornerVertices = value; }
    public int numCapVertices { get => m_NumCapVertices; set => m_NumCapVertices = value; }
    // The start and end colours are the gradient's ends.
    public Gradient colorGradient { get => Copy(m_Gradient); set => m_Gradient = value != null ? Copy(value) : new Gradient(); }
    public Color startColor { get => m_Gradient.Evaluate(0f); set => SetEnds(value, endColor); }
    public Color endColor { get => m_Gradient.Evaluate(1f); set => SetEnds(startColor, value); }
    static Gradient Copy(Gradient g) { var c = new Gradient(); c.SetKeys(g.colorKeys, g.alphaKeys); return c; }
    void SetEnds(Color a, Color b) => m_Gradient.SetKeys(new[] { new GradientColorKey(a, 0f), new GradientColorKey(b, 1f) }, new[] { new GradientAlphaKey(a.a, 0f), new GradientAlphaKey(b.a, 1f) });
}

public sealed class Shader : Object
{
    static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
    public static Shader Find(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        // Any non-empty name yields a shader, made and cached on first use, where Unity's
        // Shader.Find returns null for a shader it does not have.
        if (!s_Shaders.TryGetValue(name, out var s) || s == null) s_Shaders[name] = s = new Shader { name = name };
        return s;
    }
}

public class Material : Object
{
    [Serializable] internal struct Property { public string name; public Color value; }
    [SerializeField] List<Property> m_Properties = new List<Property>();

    Material() { }
    /// <summary>
    /// The shader argument is dropped and this material has no shader property, where Unity's
    /// material keeps the shader it was made with.
    /// </summary>
    public Material(Shader shader) { }
    public Material(Material source) { name = source.name; m_Properties = new List<Property>(source.m_Properties); }

    int Find(string n) => m_Properties.FindIndex(p => p.name == n);
    void Put(string n, Func<Property, Property> change)
    {
        int i = Find(n);
        var p = change(i >= 0 ? m_Properties[i] : new Property { name = n });
        if (i >= 0) m_Properties[i] = p; else m_Properties.Add(p);
    }
    public void SetFloat(string name, float value) => Put(name, p => { p.value.r = value; return p; });
    public float GetFloat(string name) { int i = Find(name); return i >= 0 ? m_Properties[i].value.r : 0f; }
    public void SetColor(string name, Color value) => Put(name, p => { p.value = value; return p; });
}

public class Texture : Object
{
    [SerializeField] protected int m_Width, m_Height;
    // Pixels row by row from the bottom, as GetPixels orders them.
    [SerializeField] internal Color[] m_Pixels = new Color[0];
    public virtual int width { get => m_Width; set => m_Width = value; }
    public virtual int height { get => m_Height; set => m_Height = value; }
    internal Color[] Pixels { get { int n = Math.Max(0, m_Width * m_Height); if (m_Pixels == null || m_Pixels.Length != n) Array.Resize(ref m_Pixels, n); return m_Pixels; } }
}

public sealed class Texture2D : Texture
{
    Texture2D() { }
    public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
    /// <summary>
    /// textureFormat and mipChain are ignored: pixels are always kept as Color values and no
    /// mipmaps exist, where Unity stores the texture in the given format.
    /// </summary>
    public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { m_Width = width; m_Height = height; _ = Pixels; }
    public Color GetPixel(int x, int y) => m_Width > 0 && m_Height > 0 ? Pixels[Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)] : Color.clear;
    public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) Pixels[y * m_Width + x] = color; }
    /// <summary>
    /// The body is empty because GetPixel reads the kept pixels directly; Unity's Apply uploads the
    /// changed pixels to the GPU.
    /// </summary>
    public void Apply() { }
    // Copies the source rectangle of RenderTexture.active (the screen, not kept here, when null) to (destX, destY).
    public void ReadPixels(Rect source, int destX, int destY)
    {
        var rt = RenderTexture.active;
        if (rt == null) return;
        // Parts of the source rectangle outside the render texture are skipped without a message,
        // where Unity logs an error for reading pixels out of bounds.
        for (int y = Math.Max(0, (int)source.y); y < Math.Min(rt.height, (int)source.yMax); y++)
            for (int x = Math.Max(0, (int)source.x); x < Math.Min(rt.width, (int)source.xMax); x++)
                SetPixel(destX + x - (int)source.x, destY + y - (int)source.y, rt.Pixels[y * rt.width + x]);
    }
}

public class RenderTexture : Texture
{
    public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
    public static RenderTexture active { get; set; }
}

public sealed class Sprite : Object
{
    [SerializeField] Texture2D m_Texture;
    [SerializeField] Rect m_Rect;
    [SerializeField] Vector2 m_Pivot;          // in pixels from the rect's lower left
    [SerializeField] float m_PixelsToUnits = 100f;
    Sprite() { }
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        => new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), m_PixelsToUnits = pixelsPerUnit, name = texture != null ? texture.name : "" };
    public Texture2D texture => m_Texture;
    public Rect rect => m_Rect;
    public Vector2 pivot => m_Pivot;
    public float pixelsPerUnit => m_PixelsToUnits;
    public Bounds bounds
    {
        get
        {
            float ppu = m_PixelsToUnits > 0 ? m_PixelsToUnits : 100f;
            return new Bounds(new Vector3((m_Rect.width / 2f - m_Pivot.x) / ppu, (m_Rect.height / 2f - m_Pivot.y) / ppu, 0f), new Vector3(m_Rect.width / ppu, m_Rect.height / ppu, 0f));
        }
    }
}

public sealed class Font : Object { }

public static class Graphics
{
    // No shader runs here: a blit copies the source's pixels into a destination of the same size; the material is not applied.
    public static void Blit(Texture source, RenderTexture dest) => Blit(source, dest, null);
    public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
    {
        // When the sizes differ nothing is copied, where Unity stretches the source over the whole
        // destination.
        if (source != null && dest != null && source.width == dest.width && source.height == dest.height) Array.Copy(source.Pixels, dest.Pixels, dest.Pixels.Length);
    }
}

// Editor scene-view drawing: nothing is drawn in a player.
public static class Gizmos
{
    public static Color color { get; set; } = Color.white;
    public static void DrawWireCube(Vector3 center, Vector3 size) { }
}

public static class ImageConversion
{
    // A PNG (8-bit RGBA) of the pixels; null for an empty texture, as Unity fails then.
    public static byte[] EncodeToPNG(this Texture2D tex)
    {
        if (tex == null || tex.width <= 0 || tex.height <= 0) return null;
        int w = tex.width, h = tex.height;
        var px = tex.Pixels;
        var z = new MemoryStream();
        using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
            for (int y = h - 1; y >= 0; y--)
            {
                zs.WriteByte(0);
                for (int x = 0; x < w; x++) { var c = px[y * w + x]; foreach (var v in new[] { c.r, c.g, c.b, c.a }) zs.WriteByte((byte)Math.Round(Mathf.Clamp01(v) * 255f)); }
            }
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", BE(w).Concat(BE(h)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
        Chunk(png, "IDAT", z.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }
    static byte[] BE(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
    static void Chunk(Stream s, string type, byte[] data)
    {
        var body = type.Select(ch => (byte)ch).Concat(data).ToArray();
        uint crc = 0xFFFFFFFF;
        foreach (var b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
        s.Write(BE(data.Length)); s.Write(body); s.Write(BE((int)~crc));
    }
}
