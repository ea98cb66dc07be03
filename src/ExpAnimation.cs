/*
 * Moves a text label in a straight line between two local points, flattened to z = 0, over
 * Duration unscaled seconds, then runs the callback given to Play and destroys its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ExpAnimation : MonoBehaviour {
	public Text Label_txt;
	public float Duration = 0.5f;

	private System.Action OnEnd;

	public void Play(string txt, Vector3 startLocal, Vector3 endLocal, System.Action onEnd) {
		Label_txt.text = txt;
		OnEnd = onEnd;
		startLocal.z = 0;
		endLocal.z = 0;
		transform.localPosition = startLocal;
		StartCoroutine(_Motion(startLocal, endLocal));
	}

	IEnumerator _Motion(Vector3 start, Vector3 end) {
		float time = 0;

		// Each rendered frame adds its own unscaled time, so the flight lasts Duration seconds.
		yield return new WaitWhile(() => {
			transform.localPosition = Vector3.Lerp(start, end, time / Duration);
			time += Time.unscaledDeltaTime;
			return time < Duration;
		});

		// The callback runs before the object is destroyed.
		if (OnEnd != null) OnEnd();

		Destroy(gameObject);
	}
}
