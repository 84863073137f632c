/*
 * On each left click, casts a ray from the main camera through the mouse and moves group to the
 * hit point; clicks that hit no collider do nothing.
 */
using UnityEngine;

public class MoveGroup : MonoBehaviour {

	public Transform group;

	void Start () {
	
	}
	
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			Ray ray;
			RaycastHit hit;
			
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray,out hit)) {
				group.position=hit.point;
			}
		}
	}
}
