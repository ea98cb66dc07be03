/*
 * Spawns copies of Obj_Water as children at random points in a creatRange box centred on this
 * object, at most one per frame and no more often than creatInterval, and plays the attached
 * AudioSource. Each copy is destroyed after lifeTime seconds.
 */
using UnityEngine;
 
public class WaterCreator : MonoBehaviour
{
    public float lifeTime = 3;
    public float creatInterval = 0.01f;
    public Vector2 creatRange = new Vector2(0.01f, 0.01f);
    public GameObject Obj_Water;

    /// <summary>
    /// float.MinValue makes the first Update spawn at once.
    /// </summary>
    private float lastSpawnTime = float.MinValue;
 
    void Start()
    {
        GetComponent<AudioSource>().Play();
    }
 
    void Update()
    {
        // One spawn per frame at most, so at high frame rates an interval of 0.01 spawns about 100
        // a second, and fewer at lower frame rates.
        if (lastSpawnTime + creatInterval < Time.time)
        {
            GameObject go = Instantiate(Obj_Water);
            Destroy(go, lifeTime);
 
            go.transform.position = new Vector2(Random.Range(transform.position.x - creatRange.x / 2, transform.position.x + creatRange.x / 2), Random.Range(transform.position.y - creatRange.y / 2, transform.position.y + creatRange.y / 2));
            go.transform.parent = transform;
 
            lastSpawnTime = Time.time;
        }
 
    }

    private void TapClose()
    {
        GetComponent<AudioSource>().Stop();
        GetComponent<WaterCreator>().enabled = false;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube(transform.position,creatRange);
    }
}
