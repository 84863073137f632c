/*
 * Cycles a particle jet on and off, and pushes jelly bodies near the player while the player stays
 * inside its box trigger. Start derives the jet's angle from the offset between the object and its
 * box collider's center, then starts a loop that shows emission, collider and audio for
 * displayTime and hides them for disappearTime. Update starts or stops the sound by the player's
 * distance. OnTriggerStay splits the angle into up and right forces, scaled by how close the
 * player is.
 */
using UnityEngine;
using System.Collections;

public class ParticleChecker : MonoBehaviour 
{
	private float angle;
	public float power = 9;

	private Vector3 objectPos;
	private Vector3 boxPos;
	public Transform player;
	private bool isPlaying;
	
	public float displayTime=5;
	public float disappearTime=2;
	public bool isOn = true;
	public float DelayTime = 0;
	
	void Start () 
	{
		objectPos = gameObject.transform.localPosition;
		boxPos = transform.TransformPoint( GetComponent<BoxCollider>().center);
		float l = Mathf.Pow((boxPos.x - objectPos.x), 2f)+ Mathf.Pow((boxPos.y - objectPos.y), 2f);
		// The angle is in degrees, about -90 to 90, and is set to 90 when the box center lies
		// within 0.01 of the object on x.
		if(Mathf.Abs(boxPos.x - objectPos.x) > 0.01f)
		{
			float sin = Mathf.Abs(boxPos.y - objectPos.y) / Mathf.Pow(l, 0.5f);
			angle = Mathf.Asin(sin) * 57.2956f;
			if(boxPos.y < objectPos.y)
				angle = -angle;
		}
		else
		{
			angle = 90f;
		}

		StartCoroutine(startDisplay());
	}

	IEnumerator startDisplay()
	{
		yield return new WaitForSeconds(DelayTime);
		while(true){
			gameObject.GetComponent<ParticleSystem>().enableEmission = true;
			gameObject.GetComponent<BoxCollider>().enabled = true;
			gameObject.GetComponent<AudioSource>().enabled = true;

			isOn = true;
			if(isPlaying)
				GetComponent<AudioSource>().Play();
			
			yield return new WaitForSeconds(displayTime);

			gameObject.GetComponent<ParticleSystem>().enableEmission = false;
			gameObject.GetComponent<BoxCollider>().enabled = false;
			gameObject.GetComponent<AudioSource>().enabled = false;

			isOn = false;
			if(!isPlaying)
				GetComponent<AudioSource>().Stop();
			
			yield return new WaitForSeconds(disappearTime);
		}
	}

	void Update () 
	{
		// Sound starts when the object is up to 3 above the player or the player is up to 6 above
		// the object, within 5 on x, and only while the jet is on. The stop limits sit 0.1 further
		// out, so the sound does not toggle at the edge.
		if( (transform.position.y - player.transform.position.y <= 3.0f && transform.position.y > player.transform.position.y) 
		   ||(player.transform.position.y - transform.position.y <= 6.0f && player.transform.position.y > transform.position.y))
		{
		
			if(!isPlaying)
			{
				if(Mathf.Abs(transform.position.x - player.transform.position.x) <= 5.0f && isOn)
				{
					isPlaying = true;
					GetComponent<AudioSource>().Play();
				}
			}
		}

		if((player.transform.position.y - transform.position.y >= 6.1f && isPlaying && isOn)
		   || (transform.position.y - player.transform.position.y >= 3.1f && isPlaying && isOn)
		   || (Mathf.Abs(player.transform.position.x - transform.position.x) >=  5.1f && isPlaying && isOn ))
		{
			isPlaying = false;
			GetComponent<AudioSource>().Stop();
		}
	}

	void OnTriggerStay(Collider other) 
	{
		if(other.tag == "Player"){
			float l = Mathf.Pow((player.transform.position.x - transform.position.x), 2f)+ Mathf.Pow((player.transform.position.y - transform.position.y), 2f);
			float playerDistance = Mathf.Pow(l, 0.5f);
			// Falls from 1 at the jet's origin toward 0 at the box depth; for example, 2 units
			// away with size.z 8 gives 0.75.
			float distance = 1.0f - playerDistance / GetComponent<BoxCollider>().size.z * 1f;

			float radius = player.transform.localScale.x *3;
			Vector3 center= player.position;
			Collider[] inRangeGameObjects = Physics.OverlapSphere(center, radius);
			
			// With power 9 this branch gives an up force of 0.27 and no sideways force, and the up
			// force is flipped when the box center is below the object.
			if( angle == 90f)
			{
				float sin = angle / 10f;
				float cos = 9f - sin;
				sin = power * (sin/9f) * 0.03f;
				cos = power * (cos/9f) * 0.03f;
				if(boxPos.y < objectPos.y)
					sin = -sin;
				
				foreach(Collider obj in inRangeGameObjects){
					if(obj.transform.GetComponent<JellyMesh>())
					{
						obj.transform.GetComponent<JellyMesh>().AddForce(player.up*sin*distance, false);
						obj.transform.GetComponent<JellyMesh>().AddForce(player.right*cos*distance, false);

					}
				}
			}
			else
			{
				if(angle >=0 && angle < 90f)
				{
					// Splits the push by tenths of the angle out of 9. At 30 degrees and power 9,
					// sin becomes 0.09 and cos 0.18, and cos is flipped when the box center's x is
					// smaller than the object's.
					float sin = angle / 10f;
					float cos = 9f - sin;
					sin = power * (sin/9f) * 0.03f;
					cos = power * (cos/9f) * 0.03f;
					if(boxPos.x < objectPos.x)
						cos = -cos;
					foreach(Collider obj in inRangeGameObjects){
						if(obj.transform.GetComponent<JellyMesh>())
						{
							obj.transform.GetComponent<JellyMesh>().AddForce(player.up*sin*distance, false);
							obj.transform.GetComponent<JellyMesh>().AddForce(player.right*cos*distance, false);
						}
					}
				}
				else
				{
					// Negative angles mirror the branch above, so -30 with power 9 gives sin -0.09
					// and cos 0.18.
					float sin = -angle / 10f;
					float cos = 9f - sin;
					sin = -power * (sin/9f) *0.03f;
					cos = power * (cos/9f) * 0.03f;

					if(boxPos.x < objectPos.x)
						cos = -cos;

					foreach(Collider obj in inRangeGameObjects){
						if(obj.transform.GetComponent<JellyMesh>())
						{
							obj.transform.GetComponent<JellyMesh>().AddForce(player.up*sin*distance, false);
							obj.transform.GetComponent<JellyMesh>().AddForce(player.right*cos*distance, false);
						}
					}
				}
			}
		}
	}
}
