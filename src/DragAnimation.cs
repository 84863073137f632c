/*
 * Loops a drag gesture: this sprite slides at 1 unit per second toward a point 0.7 sideways and
 * 0.5 down, then waits pauseLength seconds before snapping back to its start and fading in. On the
 * first frame of each wait it fades itself out and launches the circle effect, in which the circle
 * grows, fades and drifts toward its own end point. At each reset the circle's position and scale
 * are restored and it fades back in. leftToRight mirrors all the x offsets.
 */
using UnityEngine;
using System.Collections;

public class DragAnimation : MonoBehaviour
{
	public Transform circle;
	Vector3 startPosition, endPosition, circleStartPosition, circleEndPosition, circleScale;
	public bool leftToRight = true;
	float pause, pauseLength = 3f;
	
	// Use this for initialization
	void Start ()
	{
		startPosition = transform.position;
		circleStartPosition = circle.position;
		circleScale = circle.localScale;
		
		if(leftToRight) {
			endPosition = new Vector3(startPosition.x + 0.7f, startPosition.y - 0.5f, startPosition.z);
			circleEndPosition = new Vector3(startPosition.x - 1.2f, startPosition.y + 1f, startPosition.z);
		} else {
			endPosition = new Vector3(startPosition.x - 0.7f, startPosition.y - 0.5f, startPosition.z);
			circleEndPosition = new Vector3(startPosition.x + 1.2f, startPosition.y + 1f, startPosition.z);
		}
		
		pause = pauseLength;
	}
	
	// Update is called once per frame
	void Update ()
	{
	 	if(Vector3.Distance(transform.position, endPosition) < 0.1f) {
			if(pause <= 0f) {
				pause = pauseLength;
				
				transform.position = startPosition;
				circle.position = circleStartPosition;
				circle.localScale = circleScale;
				
				StartCoroutine(FadeIn());
				StartCoroutine(FadeInCircle());
			} else {
				// The pause is reset to exactly pauseLength, so this equality holds only on the
				// first waiting frame and the effects start once per cycle.
				if(pause == pauseLength) {
					StartCoroutine(CreateCircleEffect());
					StartCoroutine(FadeOut());
				}
				
				pause -= Time.deltaTime;
			}
		} else {
			transform.position = Vector3.MoveTowards(transform.position, endPosition, Time.deltaTime * 1);
		}
	}
	
	IEnumerator CreateCircleEffect()
	{
		Color c = circle.GetComponent<SpriteRenderer>().color;
		
		// Alpha falls 0.025 per frame, so the effect lasts 40 frames; once the circle is within
		// 0.5 in x of its end point, it veers toward a point 0.8 back and 3 higher instead.
		while(c.a > 0) {
			yield return null;
			
			circle.localScale += new Vector3(0.001f, 0.001f, 0.001f);
			c.a -= 0.025f;
			circle.GetComponent<SpriteRenderer>().color = c;
			
			if(Mathf.Abs(circle.position.x - circleEndPosition.x) < 0.5f) {
				circle.position = Vector3.MoveTowards(circle.position, new Vector3(circleEndPosition.x + (leftToRight ? -0.8f : 0.8f), circleEndPosition.y + 3f, circleEndPosition.z), Time.deltaTime * 1.25f);
			} else {
				circle.position = Vector3.MoveTowards(circle.position, circleEndPosition, Time.deltaTime * 1.25f);
			}
		}
		
		c.a = 0;
		circle.GetComponent<SpriteRenderer>().color = c;
	}
	
	IEnumerator FadeOut()
	{
		Color c = transform.GetComponent<SpriteRenderer>().color;
		
		while(c.a > 0) {
			yield return null;
			
			// From alpha 1 this reaches zero in five frames.
			c.a -= 0.2f;
			transform.GetComponent<SpriteRenderer>().color = c;
		}
	}
	
	IEnumerator FadeIn()
	{
		Color c = transform.GetComponent<SpriteRenderer>().color;
		
		while(c.a < 1) {
			yield return null;
			
			c.a += 0.8f;
			transform.GetComponent<SpriteRenderer>().color = c;
		}
	}
	
	IEnumerator FadeInCircle()
	{
		Color c = circle.GetComponent<SpriteRenderer>().color;
		
		while(c.a < 1) {
			yield return null;
			
			c.a += 0.5f;
			circle.GetComponent<SpriteRenderer>().color = c;
		}
	}
}
