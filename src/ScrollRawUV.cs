using UnityEngine;
using UnityEngine.UI;


public class ScrollRawUV : MonoBehaviour
{

    public Vector2 Speed;

    private RawImage m_Raw;

    private Rect m_Rect;

    // Use this for initialization
    void Start ()
    {
        m_Raw = gameObject.GetComponent<RawImage>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // uvRect is a struct copy, so the changed rect must be assigned back to take effect.
        m_Rect = m_Raw.uvRect;
        m_Rect.x += Speed.x * Time.deltaTime;
        m_Rect.y += Speed.y * Time.deltaTime;
        m_Raw.uvRect = m_Rect;
	}
}
