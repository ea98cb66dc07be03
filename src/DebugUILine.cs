/*
 * An empty component with only an explicit empty constructor.
 */
using UnityEngine;

public class DebugUILine : MonoBehaviour {

    public DebugUILine () {
    
    }
}
