// Stands in for the camera image effects Vignetting and Bloom: they keep their settings and draw nothing.
using UnityEngine;

public class Vignetting : MonoBehaviour {

	public float intensity;

	public void SetIntensity(float intensity) {
		this.intensity = intensity;
	}
}

public class Bloom : MonoBehaviour {

	public void DisableBloom() {
		enabled = false;
	}
}
