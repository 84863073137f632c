/*
 * Eases the object toward a point 10 units left or right while bobbing: y moves upDownDiff/100 per
 * frame until it passes target.y, then the sign flips and the target shifts back, so 0.1 gives
 * about 100 frames per half-bob.
 */
using UnityEngine;

public class BoatMovementController : MonoBehaviour
{
	public bool goRight;
	Vector3 target;
	public float upDownDiff = 0.1f;

	void Start ()
	{
		target = transform.position;
		target.x += goRight ? 10 : -10;
		target.y += upDownDiff;
	}
	
	void Update ()
	{
		if(upDownDiff > 0f && transform.position.y > target.y || upDownDiff < 0f && transform.position.y < target.y) {
			upDownDiff = -upDownDiff;
			target.y += upDownDiff;
		}
		
		Vector3 newPos = transform.position;
		newPos.x = Mathf.Lerp(newPos.x, target.x, Time.deltaTime * 0.01f);
		newPos.y += upDownDiff / 100f;
		transform.position = newPos;
	}
}
