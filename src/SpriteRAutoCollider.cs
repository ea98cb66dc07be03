/*
 * In the editor, each gizmo redraw sets the BoxCollider2D's size to the SpriteRenderer's size,
 * when both components exist.
 */
using DG.Tweening;
using UnityEngine;

public class SpriteRAutoCollider : MonoBehaviour
{
    private void OnDrawGizmos()
    {
        SpriteRenderer SR = GetComponent<SpriteRenderer>();
        BoxCollider2D BC = GetComponent<BoxCollider2D>();
        if (SR == null || BC == null)
            return;
        BC.size = SR.size;
    }
}
