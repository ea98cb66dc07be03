using UnityEngine;

public class IgnoreXAdaptive : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
		#if UNITY_EDITOR
        return;
        #endif

#pragma warning disable
        if (!WJUtils.IsAndroidNotchSupport())
        {
            return;
        }
#pragma warning restore

        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();

        if (UIManager.Instance == null || rectTransform == null)
            return;

        rectTransform.offsetMax = new Vector2(0, 107);
        
    }
	
}
