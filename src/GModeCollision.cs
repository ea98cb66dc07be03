/*
 * Ends the mode with the key mapped to whichever listed object first collides with this one, in 2D
 * or 3D, or with timeEndKey once timeToEnd seconds pass without such a hit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 碰撞游戏玩法
/// </summary>
public class GModeCollision : GModeBase
{
    [System.Serializable]
    public class CollisionObject
    {
        public GameObject target;
        public string key = "";
    }

    public CollisionObject[] collisionTargets;
    private Dictionary<GameObject, string> Dic_Collision;

    [Space]
    public float timeToEnd = 3;
    public string timeEndKey = "";

    protected override void Start()
    {
        base.Start();

        Dic_Collision = new Dictionary<GameObject, string>();
        foreach (var item in collisionTargets)
        {
            // A target listed twice makes Dictionary.Add throw, so each target may appear only
            // once.
            Dic_Collision.Add(item.target, item.key);
        }
    }

    public override void Begin(Action<string> onFinish)
    {
        base.Begin(onFinish);
        // A keyed hit calls StopAllCoroutines, which cancels this timer before its key can follow.
        StartCoroutine(TimeOver());
    }

    private IEnumerator TimeOver()
    {
        yield return new WaitForSeconds(timeToEnd);
        End(timeEndKey);
    }

    private string collisionKey = string.Empty;
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // TryGetValue sets collisionKey to null on a miss, so no key from an earlier hit carries
        // over.
        if (!Dic_Collision.TryGetValue(collision.gameObject, out collisionKey))
        {
            // If the collided object itself is not listed, the object holding its Rigidbody is
            // tried, so a listed parent matches hits on its child colliders.
            if (collision.rigidbody != null) Dic_Collision.TryGetValue(collision.rigidbody.gameObject, out collisionKey);
        }

        // A listed target with an empty key is ignored and does not end the mode.
        if (!string.IsNullOrEmpty(collisionKey))
        {
            StopAllCoroutines();
            End(collisionKey);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!Dic_Collision.TryGetValue(collision.gameObject, out collisionKey))
        {
            if (collision.rigidbody != null) Dic_Collision.TryGetValue(collision.rigidbody.gameObject, out collisionKey);
        }

        if (!string.IsNullOrEmpty(collisionKey))
        {
            StopAllCoroutines();
            End(collisionKey);
        }
    }
}
