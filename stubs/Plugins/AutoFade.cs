// Stands in for the AutoFade script: a screen overlay that fades in, loads a level and fades out.
using UnityEngine;
using System.Collections;

public class AutoFade : MonoBehaviour {

	static AutoFade current;

	// The overlay colour; nothing is drawn, its alpha only tracks the fade.
	Color color;

	public static void LoadLevel(string level, float fadeOutTime, float fadeInTime, Color color) {
		if(current != null)
			return;
		GameObject overlay = new GameObject("AutoFade");
		DontDestroyOnLoad(overlay);
		current = overlay.AddComponent<AutoFade>();
		current.color = new Color(color.r, color.g, color.b, 0f);
		current.StartCoroutine(current.Fade(level, fadeOutTime, fadeInTime));
	}

	IEnumerator Fade(string level, float fadeOutTime, float fadeInTime) {
		while(color.a < 1f) {
			yield return null;
			color.a = fadeOutTime > 0f ? Mathf.Clamp01(color.a + Time.deltaTime / fadeOutTime) : 1f;
		}
		Application.LoadLevel(level);
		// The load happens at the end of this frame.
		yield return null;
		while(color.a > 0f) {
			yield return null;
			color.a = fadeInTime > 0f ? Mathf.Clamp01(color.a - Time.deltaTime / fadeInTime) : 0f;
		}
		Destroy(gameObject);
	}
}
