// Stand-in for Unity's UnityEngine.Camera: projection between screen, viewport and world from the camera's transform and Screen (engine not available here; nothing is drawn, Render hands image effects a background-coloured image).
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Camera : Behaviour
{
    [SerializeField] bool m_Orthographic;
    [SerializeField] float m_OrthographicSize = 5f;
    [SerializeField] float m_FieldOfView = 60f;
    [SerializeField] float m_NearClipPlane = 0.3f;
    [SerializeField] int m_CullingMask = -1;
    [SerializeField] Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
    [SerializeField] RenderTexture m_TargetTexture;

    // The first enabled camera tagged "MainCamera".
    public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
    public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
    public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
    public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
    public int cullingMask { get => m_CullingMask; set => m_CullingMask = value; }
    public Color backgroundColor { get => m_BackgroundColor; set => m_BackgroundColor = value; }
    public RenderTexture targetTexture { get => m_TargetTexture; set => m_TargetTexture = value; }
    // The render target's size: the target texture's, else the screen's.
    public int pixelWidth => m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
    public int pixelHeight => m_TargetTexture != null ? m_TargetTexture.height : Screen.height;
    public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

    // Half the view's height at a distance in front (camera space here: x right, y up, z forward).
    float HalfHeight(float z) => m_Orthographic ? m_OrthographicSize : (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * z;
    public Vector3 ViewportToWorldPoint(Vector3 v)
    {
        float h = HalfHeight(v.z);
        return transform.position + transform.rotation * new Vector3((v.x * 2f - 1f) * h * aspect, (v.y * 2f - 1f) * h, v.z);
    }
    public Vector3 WorldToViewportPoint(Vector3 w)
    {
        Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
        float h = HalfHeight(l.z);
        return new Vector3((l.x / (h * aspect) + 1f) * 0.5f, (l.y / h + 1f) * 0.5f, l.z);
    }
    public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z));
    public Vector3 WorldToScreenPoint(Vector3 w) { var v = WorldToViewportPoint(w); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
    // From the near plane: along the view for an orthographic camera, else away from the camera's position.
    public Ray ScreenPointToRay(Vector3 p)
    {
        var origin = ScreenToWorldPoint(new Vector3(p.x, p.y, m_NearClipPlane));
        return new Ray(origin, m_Orthographic ? transform.forward : origin - transform.position);
    }
    // Nothing is drawn: the camera's image is its background colour. Scripts on the camera with OnRenderImage(source,
    // destination) get that image and write the target themselves; without one it goes to the target as it is.
    public void Render()
    {
        var source = new RenderTexture(pixelWidth, pixelHeight, 24);
        Array.Fill(source.Pixels, m_BackgroundColor);
        bool effect = false;
        foreach (var b in GetComponents<MonoBehaviour>())
        {
            var m = b.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(RenderTexture), typeof(RenderTexture) }, null);
            if (m == null || !b.isActiveAndEnabled) continue;
            effect = true;
            EngineCore.Guard(() => m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, new object[] { source, m_TargetTexture }, null));
        }
        if (!effect) Graphics.Blit(source, m_TargetTexture);
    }
}
