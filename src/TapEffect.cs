/*
 * Loops a tap hint: each frame the sprite grows slightly and its alpha drops by 0.03. At zero
 * alpha it waits, then resets to full alpha and its original scale.
 */
using UnityEngine;

public class TapEffect : MonoBehaviour {

	private Vector3 defaultScale;
	private Color c;
	private float pause;

	// Use this for initialization
	void Start () {
		defaultScale = transform.localScale;
		c = transform.GetComponent<SpriteRenderer>().color;
		// The first wait lasts 0.5 seconds; later waits last 1 second.
		pause = 0.5f;
	}
	
	// Update is called once per frame
	void Update () {
		if(c.a>0){
			transform.localScale+=new Vector3(0.00075f,0.00075f,0.00075f);
			// From an alpha of 1, the fade takes about 34 frames.
			c.a-=0.03f;
			transform.GetComponent<SpriteRenderer>().color=c;
		}else{
			if(pause<=0){
				pause = 1f;
				transform.localScale=defaultScale;
				c.a = 1;
				transform.GetComponent<SpriteRenderer>().color=c;
			}else{
				pause-=Time.deltaTime;
			}
		}
	}
}
