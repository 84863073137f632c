/*
 * Turns mouse or touch input into bubbles on the z = 0 plane. When the maker is enabled and the
 * pointer is not over UI, a press taps any tracked bubble under the ray. Otherwise it records a
 * start point, skipping presses near the sea surface and snapping presses inside the player's
 * outer collider to its edge. While the button is held, a drag line is drawn. On release a bubble
 * is spawned, launched away from the finger if the drag was long enough. The list is kept to
 * three; BubbleController.PopBubble removes bubbles through RemoveBubble.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BubbleMaker : MonoBehaviour {

	public Transform player, bubble, bubbleHard, tapLightTransform;

	Plane floorPlane;

	public bool makerEnabled = false;

	List<Transform> bubbles;

	bool touching = false;
	float touchTime = 0f;
	Vector3 bubbleCreatePosition;

	Light tapLight;

	Bounds seaSurfaceBounds;

	void Start () {
		// Plane through the origin facing forward, that is, z = 0, where presses are projected and
		// bubbles are made.
		floorPlane = new Plane(Vector3.forward, Vector3.zero);
		bubbles = new List<Transform>();

		makerEnabled = false;

		tapLight = ((Transform)Instantiate(tapLightTransform)).GetComponent<Light>();

		// Needs an object tagged Finish with a collider; its bounds mark the region where presses
		// are rejected.
		seaSurfaceBounds = GameObject.FindGameObjectWithTag("Finish").collider.bounds;
	}

	void Update () {

		if(makerEnabled && Input.GetMouseButtonDown(0) && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {

			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			float position = 0f;
			RaycastHit hitInfo;

			bool hitObstacle = false;
			Transform obstacleTransform = null;

			// Checks each bubble's own collider and, for enabled soft bodies, each reference
			// point's collider, within 20 units.
			foreach(Transform _bubble in bubbles) {
				if(_bubble.collider.Raycast(ray, out hitInfo, 20f)) {
					obstacleTransform = _bubble;
					hitObstacle = true;
					break;
				} else if(_bubble.GetComponent<JellyMesh>() && _bubble.GetComponent<JellyMesh>().enabled) {
					foreach(JellyMesh.ReferencePoint point in _bubble.GetComponent<JellyMesh>().ReferencePoints) {
						if(point.Body3D.collider.Raycast(ray, out hitInfo, 20f)) {
							obstacleTransform = _bubble;
							hitObstacle = true;
							break;
						}
					}
				}
			}

			if(hitObstacle)
				obstacleTransform.GetComponent<BubbleController>().TapBubble();

			// Expects at least two sphere colliders on the player and sorts the first two by
			// radius.
			SphereCollider[] colliders = player.GetComponents<SphereCollider>();
			SphereCollider smaller = colliders[0];
			SphereCollider larger = colliders[1];
			if(colliders[0].radius > colliders[1].radius) {
				smaller = colliders[1];
				larger = colliders[0];
			}
			bool hitPlayer = smaller.Raycast(ray, out hitInfo, 20f);
			bool hitOuterPlayer = larger.Raycast(ray, out hitInfo, 20f);

			if(!hitObstacle && floorPlane.Raycast(ray, out position)) {

				Vector3 intersection = ray.GetPoint(position);
				intersection.z = 0f;
				
				// Rejects presses inside the surface's x range that are no more than 1 unit below
				// its bottom: with min.y = 4, a press at y = 3.5 is dropped.
				if(seaSurfaceBounds.min.x <= intersection.x
				   && seaSurfaceBounds.max.x >= intersection.x
				   && (seaSurfaceBounds.min.y-1f) <= intersection.y) {
					return;
				}

				tapLight.transform.position = intersection;
				tapLight.GetComponent<LineRenderer>().SetPosition(0, intersection);
				tapLight.GetComponent<SpriteRenderer>().enabled = true;

				if(hitOuterPlayer) {
					Vector3 localPoint = player.InverseTransformPoint(intersection);
					// Moves the point onto the outer collider's edge along the same direction in
					// the player's local space: local (0.3, 0.4, 0) with radius 2 becomes (1.2,
					// 1.6, 0).
					intersection = player.TransformPoint(localPoint.normalized * larger.radius);
				}
				
				touching = true;
				bubbleCreatePosition = intersection;

				touchTime = 0f;

				// At three bubbles, the oldest is removed first and then popped, so its own
				// RemoveBubble call finds nothing to remove.
				if(bubbles.Count == 3) {
					Transform oldest = bubbles[0];
					bubbles.Remove(oldest);
					oldest.GetComponent<BubbleController>().PopBubble(false);
				}


			}
		}

		if(touching) {

			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			float position = 0f;
			floorPlane.Raycast(ray, out position);
			Vector3 fingerPosition = ray.GetPoint(position);

			// The line end mirrors the finger about the start point, at most 1.5 away: a finger 3
			// units to the left draws the end 1.5 units to the right.
			Vector3 norm = bubbleCreatePosition-fingerPosition;
			float maxMag = 1.5f;
			if(norm.magnitude > maxMag)
				norm = norm.normalized * (maxMag);

			norm = bubbleCreatePosition + norm;

			tapLight.GetComponent<LineRenderer>().SetPosition(1, norm);

			touchTime += Time.deltaTime;
		}

		if(touching && Input.GetMouseButtonUp(0)) {

			tapLight.GetComponent<LineRenderer>().SetPosition(0, Vector3.zero);
			tapLight.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
			tapLight.GetComponent<SpriteRenderer>().enabled = false;

			touching = false;

			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			float position = 0f;
			if(floorPlane.Raycast(ray, out position)) {
				Vector3 fingerPosition = ray.GetPoint(position);
				fingerPosition.z = 0f;

				// The launch points away from the finger with length 1.5; SetVelocity then caps
				// its upward part at 0.8.
				Vector3 normal = (bubbleCreatePosition-fingerPosition).normalized * 1.5f;

				Transform b;

				// If the quality key is missing or set to "high", the bubble prefab is used; any
				// other value uses bubbleHard.
				if(!PlayerPrefs.HasKey("quality") || PlayerPrefs.GetString("quality") == "high")
					b = (Transform)Instantiate(bubble, bubbleCreatePosition, Quaternion.identity);
				else
					b = (Transform)Instantiate(bubbleHard, bubbleCreatePosition, Quaternion.identity);

				b.GetComponent<AudioSource>().volume = VolumeController.VolumeForClip(b.GetComponent<AudioSource>());

				bubbles.Add(b);

				// Drags of 0.75 or less leave the bubble on its default upward start.
				if(Vector3.Distance(bubbleCreatePosition, fingerPosition) > 0.75f)
					b.GetComponent<BubbleController>().SetVelocity(normal);

			}
		}
	}

	public void RemoveBubble(Transform b) {
		bubbles.Remove(b);
	}


	/// <summary>
	/// Raises the light's intensity by 0.4 each frame until it reaches 2, holds for one frame, then
	/// lowers it to 0, taking about five frames each way from zero.
	/// </summary>
	IEnumerator Flash(Vector3 position) {
		while(tapLight.intensity < 2f) {
			yield return null;
			tapLight.intensity += 0.4f;
		}
		
		yield return null;
		
		while(tapLight.intensity > 0f) {
			yield return null;
			tapLight.intensity -= 0.4f;
		}
	}
	
}
