using UnityEngine;

public class BackgroundMover : MonoBehaviour
{
	Vector3 target;
	public float xOffset = -2f, speed = 0.5f;

	// Use this for initialization
	void Start ()
	{
		target = transform.position;
		target.x += xOffset;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Reverses at each end, so the object swings between its start x and start x plus xOffset.
		if(transform.position == target) { 
			xOffset = -xOffset;
			target.x += xOffset;
		} else {
			transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * speed);
		}
	}
}
