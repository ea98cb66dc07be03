/*
 * Each frame, also in edit mode, orbits the object about Target around the z axis by AngleSpeed
 * degrees per frame, optionally keeping it upright.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RotateAround : MonoBehaviour {

    public Transform Target;

    public float AngleSpeed = 10;

    public bool KeepUp;

	// Update is called once per frame
	void Update ()
    {
        transform.RotateAround(Target.transform.position, Vector3.forward, AngleSpeed);

        if (KeepUp)
        {
            transform.up = Vector3.up;
        }
    }
}
