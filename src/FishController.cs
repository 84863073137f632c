/*
 * After delayTime seconds, moves the fish with iTween along six points around its start in the xz
 * plane, looping forever and turning to face along the path. The final point is the start
 * position, so each lap ends where the fish began.
 */
using UnityEngine;
using System.Collections;

public class FishController : MonoBehaviour {

    private Vector3 target;
    private Vector3[] pathDotsCircle = new Vector3[6];
    public float moveSpeed = 0.5f;
    public float XOffset = 1f;
    public float delayTime;
	// Use this for initialization
	void Start () {
        
        target = this.transform.position;
        // Example: with XOffset 1 at the origin the points are (1,0,0), (1.4,0,0.3), (0,0,0.3),
        // (-1.4,0,0.3), (-1.2,0,0) and (0,0,0).
        pathDotsCircle[0] = new Vector3(target.x + XOffset, target.y, target.z);
        pathDotsCircle[1] = new Vector3(target.x + XOffset + 0.4f, target.y, target.z + 0.3f);
        pathDotsCircle[2] = new Vector3(target.x, target.y, target.z + 0.3f);
        pathDotsCircle[3] = new Vector3(target.x - XOffset - 0.4f, target.y, target.z + 0.3f);
        pathDotsCircle[4] = new Vector3(target.x - XOffset - 0.2f, target.y, target.z);
        pathDotsCircle[5] = new Vector3(target.x, target.y, target.z);

        StartCoroutine(startMotion());
	}
	
	// Update is called once per frame
	void Update () {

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
}
