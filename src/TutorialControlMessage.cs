/*
 * Counts left clicks, and after more than three, once the player is below y 4, fades this text out
 * and a replacement text in. It then destroys this object.
 */
using UnityEngine;
using System.Collections;

public class TutorialControlMessage : MonoBehaviour {

	public Transform replacementMessage;
	public Transform player;

	private float clickCount;
	private bool replaced;

	void Update () {
		if(Input.GetMouseButtonDown(0)){
			clickCount++;
		}

		if(!replaced && clickCount>3){
			if(player.position.y<4){
				// The flag keeps the fade coroutine from starting more than once.
				replaced = true;
				StartCoroutine(FadeOutAndFadeInNew());
			}
		}
	}

	private IEnumerator FadeOutAndFadeInNew(){
		UnityEngine.UI.Text message = transform.GetComponent<UnityEngine.UI.Text>();
		Color c = message.color;
		
		while(c.a>0){
			yield return null;
			// Fades by 0.005 a frame, so a full-alpha text fades out in about 200 frames.
			c.a-=0.005f;
			message.color = c;
		}

		message = replacementMessage.GetComponent<UnityEngine.UI.Text>();
		// The replacement fades in only up to 156/255, about 0.61 alpha.
		float alpha = 156f/255f;
		c = message.color;
		while(c.a<alpha){
			yield return null;
			c.a+=0.005f;
			message.color = c;
		}

		Destroy(gameObject);
	}
}
