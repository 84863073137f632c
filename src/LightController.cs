using UnityEngine;
using System.Collections;

public class LightController : MonoBehaviour {

	// Where will the light head towards
	private Vector3 target;
	// This stores the positions of the 2 dots which define the path the light will move down
	// between.
	private Vector3[] pathDots = new Vector3[2];
	private float moveSpeed = 1.5f;
	private float XOffet = 1f;

	// Use this for initialization
	void Start () {
		target = transform.position;
		// Integer Random.Range leaves out the upper bound, so the offset is -2, -1, 0 or 1. With 0
		// both dots coincide and the light stays still.
		XOffet = Random.Range(-2, 2);
		pathDots[0] = new Vector3 (target.x + XOffet , target.y, target.z);
		pathDots[1] = new Vector3 (target.x , target.y, target.z);
				
			// Loops linearly between the offset dot and the start point at moveSpeed.
			Hashtable moveHash = new Hashtable();
			moveHash.Add("path", pathDots);
			moveHash.Add("easeType", iTween.EaseType.linear);
			moveHash.Add("speed", moveSpeed);
			moveHash.Add("loopType", "loop");
			
			iTween.MoveTo(gameObject, moveHash);
	}

	// Update is called once per frame
	void Update () {
	}
}
