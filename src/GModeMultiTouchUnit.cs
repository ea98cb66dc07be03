using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A button that moves targetObj toward its offset position while held and back while released;
/// once close enough it latches in the pressed state.
/// </summary>
public class GModeMultiTouchUnit : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Sprite spritePress;
    public Sprite spriteNormal;

    public Transform targetObj;
    public Vector3 positionAdd;//本地坐标偏移
    public float moveSpeed = 10f;
    public float distanceClose = 2;
    public bool IsFinish
    {
        get
        {
            // Finished when targetObj is within distanceClose of the offset position, so a small
            // positionAdd shorter than distanceClose counts as finished from the start.
            return Vector3.Distance(targetObj.position, m_TargetPosition) < distanceClose;
        }
    }

    private SpriteRenderer m_SpriteRenderer;
    private Vector3 m_DefaultPosition;
    private Vector3 m_TargetPosition;
    private Vector3 m_NowPosition;
    private bool b_IsPress = false;
    private float moveProgress;
    // Start is called before the first frame update
    void Start()
    {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_NowPosition = m_DefaultPosition = targetObj.position;
        m_TargetPosition = targetObj.position + positionAdd;
    }

    // Update is called once per frame
    void Update()
    {
        if (b_IsPress || IsFinish)
        {
            // moveProgress is the Lerp factor; it grows by moveSpeed per second from the last press or
            // release; at the default 10 the move completes in 0.1 seconds and then clamps at the
            // target.
            targetObj.position = Vector3.Lerp(m_NowPosition, m_TargetPosition, moveProgress);
        }
        else
        {
            targetObj.position = Vector3.Lerp(m_NowPosition, m_DefaultPosition, moveProgress);
        }

        if (b_IsPress && !IsFinish)
        {
            TUtility.Vibrate(1);
            Common.PlaySoundEffect("Common:stonedoor");
        }

        moveProgress += Time.deltaTime * moveSpeed;

        if (IsFinish)
        {
            m_SpriteRenderer.sprite = spritePress;
        }

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (IsFinish)
        {
            return;
        }
        // Restarting the Lerp from the current position avoids a jump when pressing mid-return.
        moveProgress = 0;
        m_NowPosition = targetObj.position;
        m_SpriteRenderer.sprite = spritePress;
        b_IsPress = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        b_IsPress = false;
        if (IsFinish)
        {
            return;
        }
        m_SpriteRenderer.sprite = spriteNormal;
        moveProgress = 0;
        m_NowPosition = targetObj.position;
    }
}
