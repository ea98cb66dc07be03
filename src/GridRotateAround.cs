/*
 * From the context menu, fans the children around Center: each starts at its parent's origin, then
 * turns about Center by its index times SpaceAngle.
 */
using UnityEngine;


public class GridRotateAround : MonoBehaviour
{
    public Transform Center;

    public float SpaceAngle;

    public bool ResetRotate;


    [ContextMenu("Grid Item")]
    public void GridItem()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var t = transform.GetChild(i);
            t.transform.localPosition = Vector3.zero;
            // With SpaceAngle 30, child 2 turns 60 degrees about the world z axis.
            t.RotateAround(Center.transform.position, Vector3.forward, i * SpaceAngle);

            if (ResetRotate)
            {
                t.rotation = Quaternion.identity;
            }
        }
    }
}
