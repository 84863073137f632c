/*
 * Plays the ending roll: starts the main camera's audio, scrolls this object upward in a coroutine
 * until it passes y 100, and after 83 seconds fades to "stageSelect".
 */
using UnityEngine;
using System.Collections;

public class EndingRoll : MonoBehaviour {

	public float speed = 1;

	private float time;

	void Start () {
		StartCoroutine(Scroll());
		Camera.main.transform.GetComponent<AudioSource>().Play();
	}
	
	void Update () {
		time+=Time.deltaTime;
		if(time>83f){
			AutoFade.LoadLevel("stageSelect", 0.5f, .5f, Color.black);
		}
	}

	private IEnumerator Scroll(){
		Vector3 p = transform.position;
		while(transform.position.y<100){
			yield return null;
			// The object rises 0.75 units per second times speed, so at speed 1 a 100-unit climb
			// takes about 133 seconds.
			p.y += 0.75f*Time.deltaTime*speed;
			transform.position=p;
		}
	}
}
