using UnityEngine;

public class SurroundClouds : MonoBehaviour {

    GameObject theGod;
    // Use this for initialization
    void Start () {

        theGod = GameObject.Find("God");
	
	}
	
	// Update is called once per frame
	void Update () {

        // Copies x and z from "God" and keeps this object's own height.
        transform.position = new Vector3(theGod.transform.position.x,transform.position.y,theGod.transform.position.z);
	
	}
}
