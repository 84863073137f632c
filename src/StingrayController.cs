/*
 * After delayTime, moves the stingray with iTween around a rectangle XOffset either side of its
 * start and 5 units ahead in z, looping and facing its direction of travel. The final point is the
 * start.
 */
using UnityEngine;
using System.Collections;

public class StingrayController : MonoBehaviour {

    private Vector3 target;

    private Vector3[] pathDotsCircle = new Vector3[5];
    public float XOffset = 4;
	public float moveSpeed = 3f;
	public float delayTime = 2f;
	// Use this for initialization
	void Start () {
        target = this.transform.position;

        pathDotsCircle[0] = new Vector3(target.x + XOffset, target.y , target.z);
        // Depth is fixed at 5. Example: XOffset 4 gives a 4+5+8+5+4 = 26 unit lap, about 8.7 s at
        // speed 3.
        pathDotsCircle[1] = new Vector3(target.x + XOffset, target.y, target.z + 5);
        pathDotsCircle[2] = new Vector3(target.x - XOffset, target.y, target.z + 5);
        pathDotsCircle[3] = new Vector3(target.x - XOffset, target.y, target.z);
        pathDotsCircle[4] = new Vector3(target.x, target.y, target.z);
        StartCoroutine(startMotion());
	}
    IEnumerator startMotion() {
        yield return new WaitForSeconds(delayTime);

        Hashtable args = new Hashtable();
        args.Add("path", pathDotsCircle);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("speed", moveSpeed);
        args.Add("loopType", "loop");
        args.Add("orienttopath", true);
        
        
        iTween.MoveTo(this.gameObject, args);
    }
	// Update is called once per frame
	void Update () {
	
	}
}
