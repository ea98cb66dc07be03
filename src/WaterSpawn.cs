/*
 * Holds water spawn settings and draws a wire box of size range around this object in the Scene
 * view.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WaterSpawn : MonoBehaviour
{
    public int Num = 100;
    public Vector2 range = new Vector2(4, 3);
    public GameObject waterPrefab;
 
 
 
 
    [ContextMenu("Spawn")]
    private void Spawn()
    {
      
    }
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position, range);
    }
}
