/*
 * Repeatedly eases a sprite from startPosition to endPosition, then fades it out, snaps it back
 * and fades it in, as PullAnimation does without the line or icon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuickDrag : MonoBehaviour
{
	public Vector3 startPosition;
	public Vector3 endPosition;

	private bool waiting;
	/// <summary>
	/// When true, Start replaces the inspector's startPosition with the object's current position.
	/// </summary>
	public bool startIsCurrent = true;
	
	// Use this for initialization
	void Start () 
	{
		if(startIsCurrent)
			startPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(transform.position == startPosition)
		{
			StartCoroutine(FadeIn());
		}
		
		// The 0.3 threshold is needed because Lerp never lands exactly on endPosition; waiting
		// stops movement and repeated FadeOut calls until the reset.
		if(Vector3.Distance(transform.position, endPosition) < 0.3f && !waiting) {
			waiting = true;
			StartCoroutine(FadeOut());
		}
		
		if(!waiting)
			transform.position = Vector3.Lerp(transform.position, endPosition, Time.deltaTime * 2);
	}
	
	IEnumerator FadeOut()
	{
		Color c = transform.GetComponent<SpriteRenderer>().color;
		while (c.a > 0f)
		{
			yield return null;
			c.a -= 0.2f;
			transform.GetComponent<SpriteRenderer>().color = c;
		}
		
		yield return new WaitForSeconds(0.2f);
		transform.position = startPosition;
		waiting = false;
	}
	
	IEnumerator FadeIn()
	{
		Color c = transform.GetComponent<SpriteRenderer>().color;
		while (c.a < 1f)
		{
			yield return null;
			c.a += 0.8f;
			transform.GetComponent<SpriteRenderer>().color = c;
		}
	}
}
