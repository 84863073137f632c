/*
 * After delayTime, loops the seahorse with iTween through nine fixed offsets from its start, in x
 * and y only. The final point is the start, so each loop closes where it began.
 */
using UnityEngine;
using System.Collections;

public class SeahorseController : MonoBehaviour {

    private Vector3 target;
    private Vector3[] pathDots = new Vector3[9];
    public float delayTime;
    public float moveSpeed = 1;
	// Use this for initialization

    void Start()
    {
        target = this.transform.position;

        // These offsets are fixed units, not scaled by any field; the lowest point is 2.22 below
        // the start, and one lap's duration grows with path length at the given moveSpeed.
        pathDots[0] = new Vector3(target.x - 0.9f, target.y - 0.8f, target.z);
        pathDots[1] = new Vector3(target.x - 0.16f, target.y - 0.8f, target.z);
        pathDots[2] = new Vector3(target.x +  0.73f, target.y - 0.48f, target.z);
        pathDots[3] = new Vector3(target.x - 1.16f, target.y - 1.1f, target.z);
        pathDots[4] = new Vector3(target.x + 0.76f, target.y - 1.33f, target.z);
        pathDots[5] = new Vector3(target.x - 0.2f, target.y - 1.9f, target.z);
        pathDots[6] = new Vector3(target.x + 0.73f, target.y - 2.22f, target.z);
        pathDots[7] = new Vector3(target.x +  0.15f, target.y - 0.15f , target.z);
        pathDots[8] = new Vector3(target.x, target.y, target.z);

        StartCoroutine(startMotion());
    }

    IEnumerator startMotion() {
        yield return new WaitForSeconds(delayTime);

        Hashtable args = new Hashtable();
        args.Add("path", pathDots);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("speed", moveSpeed);
        args.Add("loopType", "loop");
        
        
        iTween.MoveTo(this.gameObject, args);
    }
	// Update is called once per frame
	void Update () {
        
	}
}
