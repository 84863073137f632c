/*
 * Spawns number copies of lantern at random points inside this object's box collider bounds. Each
 * gets a random yaw, a size tied to depth and an upward velocity tied to that size.
 */
using UnityEngine;

public class LanternController : MonoBehaviour {

	public Transform lantern;

	public int number = 15;

	// Use this for initialization
	void Start () {
	
		Bounds bounds = GetComponent<BoxCollider>().bounds;
	
		for(int i=0;i<number;i++) {
			Vector3 rndPosition = new Vector3(Random.Range(bounds.min.x, bounds.max.x), 
			                                  Random.Range(bounds.min.y, bounds.max.y),
			                                  Random.Range(bounds.min.z, bounds.max.z));
			Transform t = (Transform) Instantiate(lantern,rndPosition,Quaternion.identity);
			t.eulerAngles = t.eulerAngles + new Vector3(0,Random.Range(0f,90f),0);
			// Dividing by z makes deeper lanterns smaller. At z 10, scale falls between 0.05 and
			// 0.5, height adds up to 5% more, and rise speed is scale/5 plus up to scale/2.
			float scale = Random.Range(0.5f,5) / rndPosition.z;
			float scaleY = scale + Random.Range(0,scale/20);
			t.localScale = new Vector3(scale,scaleY,scale);
			t.rigidbody.velocity = new Vector3(0,scale/5+Random.Range(0,scale/2),0);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
