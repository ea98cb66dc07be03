/*
 * Deactivates its GameObject on Awake on every platform except IgnorePlatform.
 */
using UnityEngine;

public class PlatformHide : MonoBehaviour
{
    public PlatformVersion IgnorePlatform;
    private void Awake()
    {
        if (GameSetting.AppPlatform != IgnorePlatform)
        {
            gameObject.SetActive(false);
        }
    }

}
