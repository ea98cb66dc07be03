/*
 * Ends the mode once the number of colliders on layerMask inside a box around the object crosses
 * minNum, checked every frame in 3D or 2D, with an optional timer that ends it with failKey
 * instead.
 */
using System;
using System.Collections;
using UnityEngine;

public class GModeColliderOverlap : GModeBase
{
    public int minNum = 10;

    public Vector3 rangeExtents = Vector3.one;

    public LayerMask layerMask;
    public bool isLessThan = true;

    public bool isDetect3D = true;

    public float failDelayTime;
    [Header("Fail")]
    public string failKey = "";

    private Collider[] colliders;
    private Collider2D[] colliders2D;
    protected override void Awake()
    {
        base.Awake();
        // Disabled until Begin so Update does no overlap checks before the mode starts; base End
        // disables it again.
        enabled = false;
    }

    public override void Begin(Action<string> onFinish)
    {
        base.Begin(onFinish);
        // Coroutines keep running on a disabled component, so this timer can still fire after a
        // success; End's enabled guard then ignores it.
        if (failDelayTime > 0) StartCoroutine(WaitFail());
    }

    IEnumerator WaitFail()
    {
        yield return new WaitForSeconds(failDelayTime);
        End(failKey);
    }

    private void Update()
    {
        if (isDetect3D)
        {
            // Physics.OverlapBox takes half extents, so halving rangeExtents gives the same
            // full-size box as the 2D check and the gizmo.
            colliders = Physics.OverlapBox(transform.position, rangeExtents * 0.5f, Quaternion.identity, layerMask);
            // With minNum 10, isLessThan ends on 10 or fewer colliders, otherwise on 10 or more;
            // both end with an empty key.
            if (isLessThan ? colliders == null || colliders.Length <= minNum : colliders.Length >= minNum)
            {
                End();
            }
        }
        else
        {
            // OverlapBoxAll takes the full size, so rangeExtents goes in as it is.
            colliders2D = Physics2D.OverlapBoxAll(transform.position, rangeExtents, 0, layerMask);
            if (isLessThan ? colliders2D == null || colliders2D.Length <= minNum : colliders2D.Length >= minNum)
            {
                End();
            }
        }

    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position, rangeExtents);
    }
}
