/*
 * Every frame, also in edit mode, resets the object's up axis to world up.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ForceUpDirect : MonoBehaviour
{
    private void Update()
    {
        
        transform.up = Vector3.up;
    }

}
