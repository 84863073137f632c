/*
 * Sweeps this sprite back and forth between its start x and 5.5 units to the right. At each end it
 * flips the x scale and swaps the sorting order and alpha between 1 and 0.5, so it seems to pass
 * in front and behind.
 */
using UnityEngine;
using System.Collections;

public class LighthouseLightEffect : MonoBehaviour {
	
	private Vector3 p, scale;
	
	private float startX, endX;
	
	// Use this for initialization
	void Start () {
		p = transform.position;
		startX = transform.position.x;
		endX = startX + 5.5f;
		scale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		// Exact comparison works because MoveTowards lands exactly on p once in reach.
		if(transform.position.x == endX) {
			p.x = startX;
			scale.x = -scale.x;
			transform.GetComponent<SpriteRenderer>().sortingOrder = 1;
			StartCoroutine(ChangeAlpha(1));
		} else if(transform.position.x == startX) {
			p.x = endX;
			scale.x = -scale.x;
			transform.GetComponent<SpriteRenderer>().sortingOrder = -1;
			StartCoroutine(ChangeAlpha(0.5f));
		}
		transform.position = Vector3.MoveTowards(transform.position,p,Time.deltaTime*1.4f);
		transform.localScale = Vector3.MoveTowards(transform.localScale,scale,Time.deltaTime/2f);
	}
	
	private IEnumerator ChangeAlpha(float targetAlpha) {
		SpriteRenderer sr = transform.GetComponent<SpriteRenderer>();
		Color c = sr.color;
		// Each frame adds diff/50 to alpha, so going from 0.5 to 1 takes 50 steps of 0.01.
		float diff = targetAlpha - sr.color.a;
		while(targetAlpha == 1 && sr.color.a < targetAlpha || targetAlpha == 0.5f && sr.color.a > targetAlpha) {
			yield return null;
			c.a += diff/50;
			sr.color = c;
		}
	}
}
