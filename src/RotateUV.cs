/*
 * Feeds an ever-growing angle, in radians, to the renderer material's _Angle property each frame.
 */
using UnityEngine;

public class RotateUV : MonoBehaviour
{
    public float Speed = 10;

    public MeshRenderer m_Renderer;

    private float m_Angle;

    void Start()
    {
        if(m_Renderer == null)
        {
            m_Renderer = gameObject.GetComponent<MeshRenderer>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        m_Angle = m_Angle + Time.deltaTime * Speed;
        // Snaps back to 0 rather than subtracting 360, so any overshoot is dropped.
        if (m_Angle >= 360)
            m_Angle = 0;

        m_Renderer.material.SetFloat("_Angle", m_Angle * Mathf.Deg2Rad);
    }
}
