/*
 * Runs a pickup ball ringed by orbiting fragments that exist only while the main camera is near.
 * When the player's "star" object touches it, each fragment with a FragmentController flies to the
 * player and is destroyed. DisableAndDeleteChildren queues removal of the ball and its fragments
 * for the next Update.
 */
using UnityEngine;

public class FragmentBallController : MonoBehaviour {

	public Transform fragment;
	public Material fragmentMaterial;

	private Transform[] fs;
	/// <summary>
	/// Sets the size of fs, axes and speeds; each index describes one fragment.
	/// </summary>
	private int count = 5;
	private Vector3[] axes;
	private float[] speeds;

	private bool spinningEnabled = true;
	private bool deleteOnLoad;
	private bool ballActive;

	void Start () {
		fs = new Transform[count];
		axes = new Vector3[count];
		speeds = new float[count];
	}

	void CreateFragments(){
		for(int i=0; i<count; i++){
			// A random direction, normalized and divided by 6.25 to 6.75, puts each fragment about
			// 0.15 to 0.16 units from the centre.
			fs[i] = (Transform)Instantiate(fragment, transform.position+new Vector3(Random.Range(-10f,10f),Random.Range(-10f,10f),Random.Range(-10f,10f)).normalized/(6.5f+Random.Range(-0.25f,0.25f)), fragment.rotation);
			fs[i].parent = transform;
			fs[i].renderer.material = fragmentMaterial;
			fs[i].GetComponent<Light>().color = fragmentMaterial.color;
			axes[i] = new Vector3(Random.Range(-10f,10f),Random.Range(-10f,10f),Random.Range(-10f,10f)).normalized;
			// RotateAround reads this as degrees per second, so each fragment orbits about once a
			// second.
			speeds[i] = Random.Range(350f,450f);
		}
	}

	void DestroyFragments(){
		for(int i=0; i<count; i++){
			if(fs[i]!=null){
				Destroy(fs[i].gameObject);
			}
		}
	}
	
	void Update () {
		if(spinningEnabled){
			// The camera counts as near within 10 units vertically and 6 horizontally. Fragments
			// are made when it comes near and destroyed when it leaves, so distant balls carry no
			// children.
			if(transform.position.y-10<Camera.main.transform.position.y && transform.position.y+10>Camera.main.transform.position.y &&
			   transform.position.x-6<Camera.main.transform.position.x && transform.position.x+6>Camera.main.transform.position.x){
				if(!ballActive){
					CreateFragments();
					ballActive = true;
				}
			}else{
				if(ballActive){
					DestroyFragments();
					ballActive = false;
				}
			}

			if(ballActive){
				for(int i=0; i<count; i++){
					fs[i].RotateAround(transform.position , axes[i], Time.deltaTime*speeds[i]);
				}
			}
		}

		// Removal happens here in Update, so a call to DisableAndDeleteChildren takes effect on
		// the next frame.
		if(deleteOnLoad){
			deleteOnLoad = false;
			DestroyFragments();
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(spinningEnabled && other.transform.tag=="Player" && other.transform.name == "star"){
			// Clearing the flag stops the proximity check and the orbiting, so the fragments are
			// left for their own coroutines to move.
			spinningEnabled = false;
			for(int i=0; i<count; i++){
				fs[i].rigidbody.AddForce(fs[i].forward.normalized/8,ForceMode.Force);
				if(fs[i].transform.GetComponent<FragmentController>()){
					StartCoroutine(fs[i].transform.GetComponent<FragmentController>().MoveToPlayerAndDestroy(other.transform));
				}
			}
			GetComponent<AudioSource>().Play();
		}
	}

	public void DisableAndDeleteChildren(){
		spinningEnabled = false;
		deleteOnLoad = true;
	}

	public bool IsEnabled(){
		return spinningEnabled;
	}

}
