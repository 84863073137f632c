/*
 * After delayTime seconds, moves the jellyfish with iTween through seven points that step right by
 * XOneOffset and alternate between raised and starting height, ping-ponging back and forth. Its
 * animation speed follows moveSpeed.
 */
using UnityEngine;
using System.Collections;

public class JellyfishController : MonoBehaviour {


    private Vector3 target;
    private bool direction;
    public Transform[] paths;
    private Vector3[] pathDots = new Vector3[7];
    private Vector3 oriScale;
	public float XOneOffset = 0.5f ;
	public float YOneOffset = 1f ;
	public float moveSpeed = 1.1f;
	public float delayTime = 2f;
	// Use this for initialization
	void Start () {

        target = this.transform.position;
        // Example: XOneOffset 0.5 and YOneOffset 1 from the origin give x 0.5, 1.0 … 3.5 with y
        // alternating 1, 0, 1, 0, 1, 0, 1, a zigzag 3.5 units wide.
        pathDots[0] = new Vector3(target.x + XOneOffset, target.y + YOneOffset, target.z);
        pathDots[1] = new Vector3(target.x + 2 * XOneOffset, target.y, target.z);
        pathDots[2] = new Vector3(target.x + 3 * XOneOffset, target.y + YOneOffset, target.z);
        pathDots[3] = new Vector3(target.x + 4 * XOneOffset, target.y, target.z);
        pathDots[4] = new Vector3(target.x + 5 * XOneOffset, target.y + YOneOffset, target.z);
        pathDots[5] = new Vector3(target.x + 6 * XOneOffset, target.y, target.z);
        pathDots[6] = new Vector3(target.x + 7 * XOneOffset, target.y + YOneOffset, target.z);
        // Needs a legacy Animation with a "Take 001" clip; the default moveSpeed 1.1 plays it at
        // normal speed, and faster travel speeds the clip up in proportion.
        animation["Take 001"].speed = moveSpeed / 1.1f;
        
        StartCoroutine(startMotion());
	}

    IEnumerator startMotion() {
        yield return new WaitForSeconds(delayTime);

        Hashtable args = new Hashtable();
        args.Add("path", pathDots);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("speed", moveSpeed);
        args.Add("loopType", "pingPong");


        iTween.MoveTo(this.gameObject, args);
    }
	// Update is called once per frame
	void Update () {
	
	}
}
