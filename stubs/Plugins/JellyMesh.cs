// Stands in for the soft-body jelly mesh script: a body carried by a ring of physics reference points.
using UnityEngine;
using System.Collections.Generic;

public class JellyMesh : MonoBehaviour {

	public class ReferencePoint {
		public Rigidbody Body3D { get; private set; }
		public SphereCollider Collider { get; private set; }

		public ReferencePoint(Rigidbody body, SphereCollider collider) {
			Body3D = body;
			Collider = collider;
		}
	}

	public class JellyCollision {
		public Collision Collision { get; private set; }

		public JellyCollision(Collision collision) {
			Collision = collision;
		}
	}

	const int pointCount = 8;
	const float pointRadius = 0.1f;
	const float pointDrag = 2f;
	// Pulls each point back toward its place on the ring; equal and opposite overall, so the centre
	// moves only by outside forces.
	const float stiffness = 20f;

	/// <summary>
	/// Ring radius before the body's scale.
	/// </summary>
	public float radius = 0.5f;

	List<ReferencePoint> referencePoints;
	// Each point's place relative to the centre, at the body's current size.
	Vector3[] restOffsets;

	public List<ReferencePoint> ReferencePoints {
		get { return referencePoints; }
	}

	void Awake() {
		referencePoints = new List<ReferencePoint>();
		restOffsets = new Vector3[pointCount];
		float ring = radius * transform.localScale.x;
		for(int i = 0; i < pointCount; i++) {
			float angle = i * 2f * Mathf.PI / pointCount;
			restOffsets[i] = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * ring;

			GameObject point = new GameObject(name + " point " + i);
			point.transform.position = transform.position + restOffsets[i];
			Rigidbody body = point.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.drag = pointDrag;
			// The body's unit mass is shared among its points.
			body.mass = 1f / pointCount;
			SphereCollider collider = point.AddComponent<SphereCollider>();
			collider.radius = pointRadius;
			// A body disabled from the start (a rigid bubble) keeps its points out of the way.
			collider.enabled = enabled;
			point.AddComponent<JellyMeshPoint>().body = this;
			referencePoints.Add(new ReferencePoint(body, collider));
		}
	}

	void FixedUpdate() {
		Vector3 centre = Centre();
		transform.position = centre;
		for(int i = 0; i < referencePoints.Count; i++) {
			Rigidbody body = referencePoints[i].Body3D;
			body.AddForce((centre + restOffsets[i] - body.transform.position) * stiffness);
		}
	}

	Vector3 Centre() {
		Vector3 sum = Vector3.zero;
		foreach(ReferencePoint point in referencePoints)
			sum += point.Body3D.transform.position;
		return sum / referencePoints.Count;
	}

	public void SetPosition(Vector3 position, bool resetVelocity) {
		Vector3 offset = position - Centre();
		foreach(ReferencePoint point in referencePoints) {
			point.Body3D.transform.position += offset;
			if(resetVelocity)
				point.Body3D.velocity = Vector3.zero;
		}
		transform.position = position;
	}

	/// <summary>
	/// Sets every point's velocity, or adds to it when add is true.
	/// </summary>
	public void SetVelocity(Vector3 velocity, bool add) {
		foreach(ReferencePoint point in referencePoints)
			point.Body3D.velocity = add ? point.Body3D.velocity + velocity : velocity;
	}

	/// <summary>
	/// Pushes every point with the force, or with an equal share of it when split is true.
	/// </summary>
	public void AddForce(Vector3 force, bool split) {
		if(split)
			force /= referencePoints.Count;
		foreach(ReferencePoint point in referencePoints)
			point.Body3D.AddForce(force);
	}

	public void AddExplosionForce(float force, Vector3 position, float radius) {
		foreach(ReferencePoint point in referencePoints)
			point.Body3D.AddExplosionForce(force, position, radius);
	}

	public void Scale(float factor) {
		transform.localScale *= factor;
		Vector3 centre = Centre();
		for(int i = 0; i < referencePoints.Count; i++) {
			Transform t = referencePoints[i].Body3D.transform;
			t.position = centre + (t.position - centre) * factor;
			restOffsets[i] *= factor;
		}
	}
}

/// <summary>
/// Sits on each reference point: passes its collisions on to the body and goes when the body goes.
/// </summary>
public class JellyMeshPoint : MonoBehaviour {

	public JellyMesh body;

	void Update() {
		if(body == null)
			Destroy(gameObject);
	}

	void OnCollisionEnter(Collision collision) {
		if(body == null || !body.enabled || collision.gameObject == body.gameObject)
			return;
		JellyMeshPoint other = collision.gameObject.GetComponent<JellyMeshPoint>();
		if(other != null && other.body == body)
			return;
		body.gameObject.SendMessage("OnJellyCollisionEnter", new JellyMesh.JellyCollision(collision), SendMessageOptions.DontRequireReceiver);
	}
}
