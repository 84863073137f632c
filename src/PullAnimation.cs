/*
 * Loops a sprite from its start toward start plus diff while a LineRenderer on tapIcon stretches
 * the opposite way. On arrival Update sets waiting, collapses the line, hides the icon and starts
 * FadeOut, which resets the position and clears waiting so the cycle repeats.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PullAnimation : MonoBehaviour
{
	public Vector3 diff;
	public Transform tapIcon;

	private Transform player;
	
	private Vector3 startPosition, endPosition;

	private bool waiting;
	
	private Vector3 lineStart, linePosEndCurrent, linePosEndTarget;

	
	// Use this for initialization
	void Start () 
	{
		startPosition = transform.position;
		endPosition = startPosition + diff;
		
		lineStart = tapIcon.position;
		linePosEndTarget = lineStart - diff;
		
		tapIcon.GetComponent<LineRenderer>().SetPosition(0, lineStart);
		tapIcon.GetComponent<LineRenderer>().SetPosition(1, lineStart);
		linePosEndCurrent = lineStart;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(transform.position == startPosition)
		{
			StartCoroutine(FadeIn());
			
			Color iconColor = tapIcon.GetComponent<SpriteRenderer>().color;
			iconColor.a = 1;
			tapIcon.GetComponent<SpriteRenderer>().color = iconColor;
		}
		
		// Lerp only approaches endPosition and never lands on it, so a distance threshold ends the
		// trip; waiting keeps this branch from running again before FadeOut finishes.
		if(Vector3.Distance(transform.position, endPosition) < 0.1f && !waiting) {
			waiting = true;
			tapIcon.GetComponent<LineRenderer>().SetPosition(1, lineStart);
			linePosEndCurrent = lineStart;
			
			Color iconColor = tapIcon.GetComponent<SpriteRenderer>().color;
			iconColor.a = 0;
			tapIcon.GetComponent<SpriteRenderer>().color = iconColor;
			
			StartCoroutine(FadeOut());
		}
		
		if(!waiting) {
			transform.position = Vector3.Lerp(transform.position, endPosition, Time.deltaTime * 2);
			// The line end eases at half the sprite's rate, Time.deltaTime against Time.deltaTime
			// * 2.
			linePosEndCurrent = Vector3.Lerp(linePosEndCurrent, linePosEndTarget, Time.deltaTime);
			tapIcon.GetComponent<LineRenderer>().SetPosition(1, linePosEndCurrent);
		}
	}
	
	IEnumerator FadeOut()
	{
		Color c = transform.GetComponent<SpriteRenderer>().color;
		while (c.a > 0f)
		{
			yield return null;
			// Steps of 0.2 per frame take an opaque sprite to transparent in about five frames.
			c.a -= 0.2f;
			transform.GetComponent<SpriteRenderer>().color = c;
		}
		
		yield return new WaitForSeconds(0.2f);
		transform.position = startPosition;
		waiting = false;
	}
	
	IEnumerator FadeIn()
	{
		yield return new WaitForSeconds(0.01f);
		Color c = transform.GetComponent<SpriteRenderer>().color;
		while (c.a < 1f)
		{
			yield return null;
			// From alpha 0 this takes two frames, ending at 1.6.
			c.a += 0.8f;
			transform.GetComponent<SpriteRenderer>().color = c;
		}
	}
}
