/*
 * Loops a drag hint for this UI element: it sits at an offset from the Player-tagged object's
 * screen point, eases toward that point plus diff while the tapIcon line grows upward, and
 * restarts after a 0.2-second pause once close.
 */
using System.Collections;
using UnityEngine;

public class UIImageDrag : MonoBehaviour {

	private Transform player;

	private Vector3 startPosition;
	private Vector3 endPosition;
	public Vector3 diff;

	public Transform tapIcon; 

	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		SetPositions();
	}

	void Update () {
		if(transform.position == startPosition)
		{
			StartCoroutine(FadeIn());
		}

		// Lerp never exactly reaches the target, so arrival is within 15 units; waiting stops a
		// second trigger while FadeOut runs.
		if(Vector3.Distance(transform.localPosition, endPosition) < 15f && !waiting)
		{
			waiting = true;
			SetPositions();
			StartCoroutine(FadeOut());
		}

		if(!waiting)
		{
			transform.localPosition = Vector3.Lerp(transform.localPosition, endPosition, Time.deltaTime * 1f);

			lineEnd = Vector3.Lerp(lineEnd, lineStart + new Vector3(0f, 60f, 0f), Time.deltaTime);
			tapIcon.GetComponent<LineRenderer>().SetPosition(1, lineEnd);
		}
	}

	IEnumerator FadeOut()
	{
		yield return new WaitForSeconds(0.2f);
		transform.localPosition = startPosition;
		waiting = false;
	}

	IEnumerator FadeIn()
	{
		yield return new WaitForSeconds(0.2f);
	}

	private bool waiting = false;

	void SetPositions()
	{
		Vector3 pos = Camera.main.WorldToScreenPoint(player.position);
		// On an 800x600 screen, a player at pixel (400,300) gives (-20,-140), measured from the
		// screen centre.
		pos -= new Vector3(Camera.main.pixelWidth / 2f + 20f, Camera.main.pixelHeight/2f + 140f, 10f);
		transform.localPosition = pos;
		startPosition = transform.localPosition;

		tapIcon.localPosition = startPosition + new Vector3(20f, 40f, 0f);
		tapIcon.GetComponent<LineRenderer>().SetPosition(0, Vector3.zero);
		tapIcon.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
		lineStart = Vector3.zero;
		lineEnd = Vector3.zero;

		endPosition = startPosition + diff;
	}

	Vector3 lineStart;
	Vector3 lineEnd;
}
