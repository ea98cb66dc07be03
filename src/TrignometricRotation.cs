using UnityEngine;

/// <summary>
/// Wobbles the local rotation around its starting angles: angle = start + sin(time * frequency) *
/// limit per axis, e.g. limit 10 and frequency 2 swings ±10 degrees with period of about 3.14
/// seconds.
/// </summary>
public class TrignometricRotation : MonoBehaviour
{
    public Vector3 AngleLimit;
    public Vector3 RotationFrequency;

    //旋转控制
    private Vector3 FinalRotation;//最终旋转都多少角度
    private Vector3 StartRotation;//初始旋转角度

    // Start is called before the first frame update
    void Start()
    {
        StartRotation = transform.localEulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        // Both vectors must be non-zero; if either is zero the rotation is left alone.
        if (AngleLimit != Vector3.zero && RotationFrequency != Vector3.zero)
        {
            //正弦计算出，每一个轴的旋转角度
            FinalRotation.x = StartRotation.x + Mathf.Sin(Time.timeSinceLevelLoad * RotationFrequency.x) * AngleLimit.x;
            FinalRotation.y = StartRotation.y + Mathf.Sin(Time.timeSinceLevelLoad * RotationFrequency.y) * AngleLimit.y;
            FinalRotation.z = StartRotation.z + Mathf.Sin(Time.timeSinceLevelLoad * RotationFrequency.z) * AngleLimit.z;

            transform.localEulerAngles = FinalRotation;
        }
    }
}
