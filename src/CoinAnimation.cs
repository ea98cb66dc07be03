/*
 * Flies an object from a randomly scattered start point to an end point in local space over
 * Duration unscaled seconds. It then runs the end callback, destroys the object and plays a sound.
 */
using UnityEngine;
using System.Collections;

public class CoinAnimation : MonoBehaviour
{
    public float Duration = 0.5f;
    public float CircleRange = 100;

    System.Action OnEnd; 

    public void Play( Vector3 startLocal, Vector3 endLocal, System.Action onEnd )
    {
        // The seed comes from real time in hundredths of a second, so coins started in the same
        // hundredth get the same scatter.
        Random.InitState((int)(Time.realtimeSinceStartup * 100));
        OnEnd = onEnd;
        startLocal = startLocal + (Vector3)Random.insideUnitCircle * CircleRange;
        startLocal.z = 0;
        endLocal.z = 0;
        transform.localPosition = startLocal;
		StartCoroutine( _Motion( startLocal, endLocal ) );
    }

    IEnumerator _Motion( Vector3 start, Vector3 end )
    {
        float time = 0f;
        yield return new WaitWhile( () =>
        {
            // With Duration 0.5, a time of 0.25 gives t 0.5, which is the midpoint.
            transform.localPosition = Vector3.Lerp( start, end, time / Duration );
            // Each frame adds its own unscaled time, so the flight lasts Duration seconds.
            time += Time.unscaledDeltaTime;
            return time < Duration;
        } );
        if( OnEnd != null ) {
            OnEnd();
        }
        Destroy(gameObject);
        Common.PlaySoundEffect( "Common:goldfly" );
    }
}
