/*
 * Drifts the object between random points at distance from its start position in the XY plane,
 * choosing the next one once MoveTowards lands exactly on the current point; if both random
 * offsets are zero, normalizing gives zero and the point is the start itself.
 */
using UnityEngine;

public class BackgroundMoverRandom : MonoBehaviour
{
	Vector3 startPos, target;
	public float distance = 1f, speed = 0.5f;

	// Use this for initialization
	void Start ()
	{
		startPos = transform.position;
		target = startPos +  new Vector3(Random.Range(-1f,1f), Random.Range(-1f,1f), 0).normalized * distance;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(transform.position == target) { 
			target = startPos + new Vector3(Random.Range(-1f,1f), Random.Range(-1f,1f), 0).normalized * distance;
		} else {
			transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * speed);
		}
	}
}
