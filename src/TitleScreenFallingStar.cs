/*
 * When something leaves its trigger, shows the star, flares its child light and sets it falling;
 * Update then eases the light back to its start intensity and range 12.
 */
using UnityEngine;

public class TitleScreenFallingStar : MonoBehaviour {

    Light l;
    float lightIntensity;
    // Use this for initialization
    void Start () {
        l = GetComponentInChildren<Light>();
        lightIntensity = l.intensity;
    }
	
	// Update is called once per frame
	void Update () {
        if (l.intensity > lightIntensity)
        {
            l.intensity -= 0.005f;
        }

        if (l.range > 12)
        {

            l.range -= 0.1f;
            if (l.range < 0.1f)

                l.range = 0.1f;
        }

    }

    void OnTriggerExit(Collider other) {
        transform.renderer.enabled = true;
        // Example: intensity 1 jumps to 8, then loses 0.005 per frame and is back at 1 after 1400
        // frames.
        l.intensity *= 8;
        l.range = 25;
        transform.rigidbody.velocity = new Vector3(0.1f, -1.5f, 0);
    }
}
