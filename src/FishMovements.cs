/*
 * Wanders the object around its start. Each frame it moves one unit per second toward a random
 * target within maxDist, turning smoothly toward it, and draws a new target once it is within 0.1
 * units. A collision swaps the target for a point off the start along the contact normal.
 */
using UnityEngine;

public class FishMovements : MonoBehaviour {

    public Vector3 startingPoint;
    public float maxDist;
    public Vector3 rndShift;

	// Use this for initialization
	void Start () {
        startingPoint = transform.position;
        rndShift = startingPoint + (maxDist * Random.insideUnitSphere);
        // Forcing y to the starting height keeps every target level, so wandering is horizontal;
        // with maxDist 0 the target is the start itself.
        rndShift.y = startingPoint.y;
	}
	
	// Update is called once per frame
	void Update () {
        
        if (Vector3.Distance(transform.position, rndShift) > 0.1f){
            transform.position = Vector3.MoveTowards(transform.position, rndShift, Time.deltaTime);
            


            Quaternion targetRotation = Quaternion.LookRotation(rndShift - transform.position);

            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime);

        }

        else {
            rndShift = startingPoint + (maxDist * Random.insideUnitSphere);
            rndShift.y = startingPoint.y;
        }
	
	}


    void OnCollisionEnter(Collision collision){
        Debug.Log("Collision");
        // Each contact overwrites rndShift, so the last contact's normal decides the new target.
        foreach (ContactPoint contact in collision.contacts) {
            // Aims from the start along the contact normal, scaled by maxDist.
            rndShift = startingPoint + maxDist * contact.normal;
            rndShift.y = startingPoint.y;
			
        }
	}

}
