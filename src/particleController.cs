/*
 * Switches off the attached particle system's emission at start, then loops forever: wait two
 * seconds, emit for half a second, stop.
 */
using UnityEngine;
using System.Collections;

public class particleController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		ParticleSystem ps = GetComponent<ParticleSystem>();
		ps.enableEmission = false;
		StartCoroutine(particlePlay());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	IEnumerator particlePlay(){
		while(true){
			yield return new WaitForSeconds(2);
			ParticleSystem ps = GetComponent<ParticleSystem>();
			ps.enableEmission = true;
			// Each cycle lasts 2.5 seconds: 2 idle, then 0.5 emitting.
			yield return new WaitForSeconds(0.5f);
			ps.enableEmission = false;
		}

	}
}
