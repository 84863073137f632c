/*
 * When a Player-tagged collider first enters the trigger, this drops its smallRock-tagged children
 * with gravity and a downward push. After waitingTime seconds it lets the object itself fall, then
 * destroys the children and finally the object. The triggered flag limits this to one run. Two
 * coroutines start together on independent timers: with waitingTime 5, the main fall starts at 5
 * s, its sound stops at 11 s, the children go at 12 s and the object at 17 s.
 */
using UnityEngine;
using System.Collections;

public class FallingRockController : MonoBehaviour {

    private Vector3 pos;
    private Vector3 pos2;
    private bool triggered = false;
    public float waitingTime = 5;

    AudioSource[] rockSound;

    // Use this for initialization
    void Start()
    {
        // Sounds are picked by index: index 0 plays on trigger and index 1 during the main fall,
        // so the object needs at least two AudioSources.
        rockSound = GetComponents<AudioSource>();

    }

    void OnTriggerEnter(Collider other) {

        if (other.transform.tag == "Player"&&triggered==false) {
            triggered = true;
            rockSound[0].Play();
            // Enumerating a transform visits only direct children, so deeper rocks are not
            // released.
            foreach (Transform obj in transform){
                if(obj.transform.tag=="smallRock"){
                    obj.gameObject.rigidbody.useGravity = true;
                    obj.gameObject.rigidbody.AddForce(Vector3.down*100);
                    
                }
                
            }
            StartCoroutine(rockFalling());
            StartCoroutine(rockDisappering());
        }
    }
    IEnumerator rockFalling() {
        yield return new WaitForSeconds(waitingTime);
        rockSound[1].Play();
        triggered = true;
        transform.rigidbody.useGravity = true;
        pos.x = this.transform.position.x;
        pos.y = this.transform.position.y - 4;
        pos.z = this.transform.position.z;

        pos2.x = this.transform.position.x;
        pos2.y = this.transform.position.y;
        pos2.z = this.transform.position.z;

       
        yield return new WaitForSeconds(6);
        rockSound[1].Stop();
    }

    IEnumerator rockDisappering() {
       

        yield return new WaitForSeconds(12);
        foreach (Transform child in transform)
        {
            Destroy (child.gameObject);
        }
        yield return new WaitForSeconds(waitingTime);

        Destroy(this.gameObject);

    }

}
