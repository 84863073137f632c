/*
 * After delayTime, ping-pongs the whale with iTween between two points XOffset either side of its
 * start along x.
 */
using UnityEngine;
using System.Collections;

public class whaleController : MonoBehaviour {

	// Use this for initialization
    private Vector3 target;
    private Vector3[] pathDots = new Vector3[2];
    public float delayTime;
    public float XOffset = 2f;
    public float moveSpeed = 0.2f;
	void Start () {
        target = this.transform.position;

        // Example: XOffset 2 puts the points 4 units apart, which takes about 20 s at speed 0.2.
        pathDots[0] = new Vector3(target.x + XOffset, target.y, target.z);
        pathDots[1] = new Vector3(target.x - XOffset, target.y, target.z);

        StartCoroutine(moveMotion());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator moveMotion() {
        yield return new WaitForSeconds(delayTime);

        Hashtable args = new Hashtable();
        args.Add("path", pathDots);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("speed", moveSpeed);
        args.Add("loopType", "pingPong");
        
        
        iTween.MoveTo(this.gameObject, args);
    }
}
