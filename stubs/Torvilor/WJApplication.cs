// Stands in for WJApplication, the studio SDK's application behaviour whose Awake hands over to SuperOnAwake.
using UnityEngine;

public class WJApplication : MonoBehaviour
{
    void Awake()
    {
        SuperOnAwake();
    }

    protected virtual void SuperOnAwake()
    {
    }
}
