/*
 * Once the main camera rises to or above this object's height, switches its material to
 * aboveSurfaceMaterial, only once.
 */
using UnityEngine;

public class SeaSurfaceMaterialChanger : MonoBehaviour {
	public Material aboveSurfaceMaterial;

	private bool changed;

	void Update () {
		if(!changed){
			if(Camera.main.transform.position.y>=transform.position.y){
				changed = true;
				transform.renderer.material = aboveSurfaceMaterial;
			}
		}
	}
}
