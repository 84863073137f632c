/*
 * Applies boids-style steering to one fish's rigidbody each time FlockController calls Run.
 * Separation, alignment, cohesion and a seek toward the controller's shared target are each capped
 * at maxForce, weighted, and have y clamped to ±0.5. A bounds push with a five-times-larger cap is
 * added unclamped, and the sum is applied as an impulse. SetFlock must run before Run does
 * anything, and Activate switches the body from kinematic to physics.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlockingFishController : MonoBehaviour
{
	bool flockActive;
	FlockController fc;
	List<Transform> flock;
	Bounds b;
	/// <summary>
	/// Refilled once per Run and shared by the three neighbour rules; it includes this fish, whose
	/// distance 0 fails the d &gt; 0 tests, as does any fish at exactly the same position.
	/// </summary>
	Dictionary<Transform, float> distances;

	void Start ()
	{
		flockActive = false;
		transform.rigidbody.isKinematic = true;
		// Read once, so where fish turn back is fixed to the parent volume's bounds at start.
		b = transform.parent.GetComponent<BoxCollider>().bounds;
		fc = GetComponentInParent<FlockController>();
	}
	
	public void SetFlock(List<Transform> flock)
	{
		distances = new Dictionary<Transform, float>();
		
		foreach(Transform x in flock) {
			distances[x] = 0;
		}
		
		this.flock = flock;
	}
	
	public void Activate()
	{
		flockActive = true;
		transform.rigidbody.isKinematic = false;
	}
	
	public void Deactivate()
	{
		flockActive = false;
		transform.rigidbody.velocity = Vector3.zero;
		transform.rigidbody.isKinematic = true;
	}
	
	public void Run()
	{
		if(flockActive && flock != null) {
			CalculateDistances();
			
			Vector3 acceleration = Vector3.zero;
				
			Vector3 separation = DampenY(Separate() * fc.separationWeight);
			Vector3 align = DampenY(Align() * fc.alignWeight);
			Vector3 cohesion = DampenY(Cohesion() * fc.cohesionWeight);
			Vector3 targetSteer = DampenY(Steer(fc.GetTarget()) * fc.targetWeight);
			Vector3 boundsSteer = AvoidBounds() * fc.avoidWeight;
			
			acceleration = new Vector3 (
				separation.x + align.x + cohesion.x + targetSteer.x + boundsSteer.x,
				separation.y + align.y + cohesion.y + targetSteer.y + boundsSteer.y,
				separation.z + align.z + cohesion.z + targetSteer.z + boundsSteer.z
			);
			
			transform.rigidbody.AddForce(acceleration, ForceMode.Impulse);

			// LookRotation needs a non-zero direction, so a fish at rest keeps its facing.
			if(rigidbody.velocity != Vector3.zero)
				transform.rotation = Quaternion.LookRotation(rigidbody.velocity);
		}
	}
	
	void CalculateDistances()
	{
		foreach(Transform x in flock) {
			distances[x] = Vector3.Distance(x.position, transform.position);
		}
	}
	
	Vector3 DampenY(Vector3 v)
	{
		v.y = Mathf.Clamp(v.y, -0.5f, 0.5f);
		return v;
	}
	
	/// <summary>
	/// Desired velocity is the unit direction times maxVelocity; the result is that minus the
	/// current velocity, capped at maxForce: from rest heading along +x with defaults, (10,0,0) is
	/// capped to (1.5,0,0).
	/// </summary>
	Vector3 Steer(Vector3 target)
	{
		Vector3 newVelocity = new Vector3(target.x - transform.position.x, target.y - transform.position.y, target.z - transform.position.z).normalized;
		
		Vector3 s = new Vector3(newVelocity.x * fc.maxVelocity - transform.rigidbody.velocity.x, newVelocity.y * fc.maxVelocity - transform.rigidbody.velocity.y, newVelocity.z * fc.maxVelocity - transform.rigidbody.velocity.z);
		if(s.sqrMagnitude > fc.sqrMaxForce) {
			s = s.normalized * fc.maxForce;
		}
		
		return s;
	}
	
	Vector3 AvoidBounds()
	{
		float boundDistance = 0.5f;
		Vector3 steer = Vector3.zero;
		
		// X AXIS
		// Left of y plane
		if(transform.position.x < b.min.x + boundDistance) {
			// Within 0.5 of a face the push is 1 over the distance, floored at 0.1 so it peaks at
			// 10, also beyond the face: 0.2 above min.x gives +5. On max faces the distance is
			// negative and capped at -0.1, so the push points back inward.
			steer.x += 1 / (transform.position.x - b.min.x < 0.1f ? 0.1f : transform.position.x - b.min.x);
		// Right of y plane
		} else if(transform.position.x > b.max.x - boundDistance) {
			steer.x += 1 / (transform.position.x - b.max.x > -0.1f ? -0.1f : transform.position.x - b.max.x);
		}
		
		// Y AXIS
		// Below x plane
		if(transform.position.y < b.min.y + boundDistance) {
			steer.y += 1 / (transform.position.y - b.min.y < 0.1f ? 0.1f : transform.position.y - b.min.y);
		// Above x plane
		} else if(transform.position.y > b.max.y - boundDistance) {
			steer.y += 1 / (transform.position.y - b.max.y > -0.1f ? -0.1f : transform.position.y - b.max.y);
		}
		
		// Z AXIS
		// In front of z plane
		if(transform.position.z < b.min.z + boundDistance) {
			steer.z += 1 / (transform.position.z - b.min.z < 0.1f ? 0.1f : transform.position.z - b.min.z);
		// Behind z plane
		} else if(transform.position.z > b.max.z - boundDistance) {
			steer.z += 1 / (transform.position.z - b.max.z > -0.1f ? -0.1f : transform.position.z - b.max.z);
		}
		
		if(steer.sqrMagnitude > 0) {
			// The push becomes a desired velocity at maxVelocity, and the change is capped at five
			// times maxForce, 7.5 with defaults.
			steer = steer.normalized * fc.maxVelocity - transform.rigidbody.velocity;
			
			if(steer.sqrMagnitude > fc.sqrMaxForce * 5) {
				steer = steer.normalized * (fc.maxForce * 5);
			}
		}
		
		return steer;
	}
	
	// Calculates a steering vector for avoiding other agents
	Vector3 Separate()
	{
		float desiredseparation = fc.separationDistance;
		
		Vector3 steer = Vector3.zero;
		int count = 0;
		
		foreach(Transform x in flock) {
			float d = distances[x];
			
			if((d > 0) && (d < desiredseparation)) {
				// diff has length d, so diff/d is a unit vector away from that neighbour; their
				// average over close neighbours is then steered toward at full speed.
				Vector3 diff = new Vector3(transform.position.x - x.position.x, transform.position.y - x.position.y, transform.position.z - x.position.z);
				
				steer = new Vector3(steer.x + (diff.x / d), steer.y + (diff.y / d), steer.z + (diff.z / d));
				count++;
			}
		}
		
		if(count > 0) {
			steer = new Vector3(steer.x / count, steer.y / count, steer.z / count);
		}
		
		if(steer.sqrMagnitude > 0) {
			steer = steer.normalized * fc.maxVelocity - transform.rigidbody.velocity;
		
			if(steer.sqrMagnitude > fc.sqrMaxForce) {
				steer = steer.normalized * fc.maxForce;
			}
		}
		
		return steer;
	}
	
	Vector3 Align()
	{
		float neighbourdist = fc.neighbourDistance;
		
		Vector3 sum = Vector3.zero;
		int count = 0;
		
		foreach(Transform x in flock) {
			float d = distances[x];
			
			if((d > 0) && (d < neighbourdist)) {	
				// Averages neighbours' velocities within neighbourDistance; with no neighbours,
				// sum stays zero and adds no force.
				sum = new Vector3(sum.x + x.rigidbody.velocity.x, sum.y + x.rigidbody.velocity.y, sum.z + x.rigidbody.velocity.z);
				count++;
			}
		}
		
		if(count > 0) {
			sum = new Vector3(sum.x / count, sum.y / count, sum.z / count);
		}
		
		if(sum.sqrMagnitude > 0) {
			sum = sum.normalized * fc.maxVelocity - transform.rigidbody.velocity;
		
			if(sum.sqrMagnitude > fc.sqrMaxForce) {
				sum = sum.normalized * fc.maxForce;
			}
		}
		
		return sum;
	}
	
	Vector3 Cohesion()
	{
		float neighbourdist = fc.neighbourDistance;
		
		Vector3 sum = Vector3.zero;	
		int count = 0;
		
		foreach(Transform x in flock) {
			float d = distances[x];
			
			if((d > 0) && (d < neighbourdist)) {
				sum = new Vector3(sum.x + x.position.x, sum.y + x.position.y, sum.z + x.position.z);
				count++;
			}
		}
		
		if(count > 0) {
			sum = new Vector3(sum.x / count, sum.y / count, sum.z / count);
			// Seeks the neighbours' centroid through Steer; the result stays zero when none are
			// near.
			sum = Steer(sum);
		}
		
		return sum;
	}
}
