/*
 * Forwards animation events to the Target behaviour by method name; a context menu rebinds Target
 * by type name.
 */
using UnityEngine;

public class AnimationEventInvoke : MonoBehaviour
{
    public MonoBehaviour Target;
    public string TargetType;

    public void DoEvent( string methodName )
    {
		Target.Invoke( methodName, 0 );
    }

    [ContextMenu( "Init Target" )]
    void InitTarget()
    {
        Target = Target.gameObject.GetComponent( TargetType ) as MonoBehaviour;
    }
}
