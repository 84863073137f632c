/*
 * After delayTime seconds, iTween swings this object back and forth along x between two points
 * XOffet either side of where it started, at moveSpeed with easeInOutQuad easing, looping pingPong
 * forever.
 */
using UnityEngine;
using System.Collections;

public class Fog1 : MonoBehaviour {

	public float delayTime;
	public float XOffet = 4.5f;
	public float moveSpeed = 1;

	private Vector3 target;

	private Vector3[] pathDots = new Vector3[2];

	void Start () {
		target = this.transform.position;
		
		// With the default 4.5, an object starting at x 0 swings between x 4.5 and x -4.5, with y
		// and z unchanged.
		pathDots[0] = new Vector3(target.x + XOffet, target.y, target.z);
		pathDots[1] = new Vector3(target.x - XOffet, target.y, target.z);
		
		StartCoroutine(moveMotion());
	}
	
	void Update () {

	}
	
	private IEnumerator moveMotion(){
		yield return new WaitForSeconds(delayTime);
		Hashtable args = new Hashtable();
		args.Add("path", pathDots);
		args.Add("easeType", iTween.EaseType.easeInOutQuad);
		args.Add("speed", moveSpeed);
		args.Add("loopType", "pingPong");
		
		iTween.MoveTo(this.gameObject, args);
	}
}
