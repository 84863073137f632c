/*
 * Spawns and drives a fish flock inside this object's BoxCollider. Awake instantiates flockSize
 * fish near one x side of the bounds, then parents, scales and aims them at a first target and
 * hands each the same shared list. Each physics step it wakes the fish when the camera is within 8
 * units vertically and 5 horizontally of the bounds and puts them to sleep when it leaves. While
 * awake, it calls Run on every fish and periodically moves the shared target.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FlockController : MonoBehaviour
{
	public int flockSize = 16;
	public float fishScale = 0.2f;
	public Transform fish;
	public float maxVelocity = 10f;
	public float maxForce = 1.5f;
	public float separationDistance = 1;
	public float neighbourDistance = 10;
	public float separationWeight = 1.5f;
	public float alignWeight = 1;
	public float cohesionWeight = 1;
	public float targetWeight = 1.25f;
	public float avoidWeight = 1.5f;
	public float sqrMaxForce;
	float timeBetweenTargets = 10f;
	bool flockActive;
	
	List<Transform> flock;
	Vector3 target;
	float timeToNextTarget = 0f;
	
	void Awake()
	{
		// Computed once here; fish compare squared steering magnitudes against it instead of
		// taking square roots.
		sqrMaxForce = maxForce * maxForce;
		flock = new List<Transform>();
		Bounds b = transform.GetComponent<BoxCollider>().bounds;
		
		target = b.center;
		target.x += UnityEngine.Random.Range(b.min.x / 4, b.max.x / 4);
		target.y += UnityEngine.Random.Range(b.min.y / 3, b.max.y / 3);
		
		// Random.Range with ints 0 and 2 yields 0 or 1, a coin flip between one unit inside the
		// left face or the right face.
		float startX = (UnityEngine.Random.Range(0, 2) == 0) ? b.min.x + 1 : b.max.x - 1;
		float startY = UnityEngine.Random.Range(b.min.y + 1, b.max.y - 1);
		
		for(int i = 0; i < flockSize; ++i) {
			Transform fishTransform = (Transform)Instantiate(fish, new Vector3(startX, startY + UnityEngine.Random.Range(-0.25f, 0.25f), UnityEngine.Random.Range(b.min.z, b.max.z)), Quaternion.identity);
			fishTransform.parent = transform;
			fishTransform.localScale = new Vector3(fishScale, fishScale, fishScale);
			fishTransform.LookAt(target);
			flock.Add(fishTransform);
		}
		
		foreach(Transform x in flock) {
			x.GetComponent<FlockingFishController>().SetFlock(flock);
		}
	}
	
	void FixedUpdate()
	{
		Bounds b = transform.GetComponent<BoxCollider>().bounds;
		bool cameraNear = (b.min.y - 8 < Camera.main.transform.position.y && b.max.y + 8 > Camera.main.transform.position.y && 
		    b.min.x - 5 < Camera.main.transform.position.x && b.max.x + 5 > Camera.main.transform.position.x);
			
		if(!flockActive && cameraNear) {
			flockActive = true;
			
			foreach(Transform x in flock) {
				x.GetComponent<FlockingFishController>().Activate();
			}
			
		} else if(flockActive && !cameraNear) {
			flockActive = false;
			
			foreach(Transform x in flock) {
				x.GetComponent<FlockingFishController>().Deactivate();
			}
		}
		
		if(flockActive) {
			// The timer only advances while active, so a new target, inset 1 unit from each face,
			// comes after 10 seconds of active time.
			if(timeToNextTarget > timeBetweenTargets) {
				timeToNextTarget = 0;
				
				target = new Vector3(
					UnityEngine.Random.Range(b.min.x + 1, b.max.x - 1),
					UnityEngine.Random.Range(b.min.y + 1, b.max.y - 1),
					UnityEngine.Random.Range(b.min.z + 1, b.max.z - 1)
				);
			}
			
			foreach (Transform x in flock) {
				x.GetComponent<FlockingFishController>().Run();
			}
			
			timeToNextTarget += Time.deltaTime;
		}
	}
	
	public Vector3 GetTarget()
	{
		return target;
	}
}
