/*
 * Animates a water mesh by moving its inner vertices up and down. Start gives each vertex a random
 * offset of up to diffSize and a target height. Update steps each vertex toward its target only
 * while the main camera is near.
 */
using UnityEngine;

public class SeaSurface : MonoBehaviour {

	public float diffSize = 0.05f;
	public float speed = 1;

	private Mesh m;
	private float[] diffs;
	private float[] targetHeights;
	
	void Start () {
		this.m = GetComponent<MeshFilter>().mesh;
		Vector3[] vtxs = m.vertices;
		this.diffs = new float[vtxs.Length];
		targetHeights = new float[vtxs.Length];

		for(int i=0; i<vtxs.Length; i++){
			// Vertices on the bounding edges in x or z are never moved, so the border of the mesh
			// stays at its original height.
			if(vtxs[i].x==m.bounds.min.x || vtxs[i].x==m.bounds.max.x || vtxs[i].z==m.bounds.min.z || vtxs[i].z==m.bounds.max.z){
				//nothing
			}else{
				diffs[i] = Random.Range(-diffSize, diffSize);
				targetHeights[i]=vtxs[i].y+diffs[i];
				// Each vertex starts somewhere between minus and plus its offset, so vertices move
				// out of step with each other.
				vtxs[i].y+=diffs[i]*Random.Range(-1f,1f);
			}
		}
		
		m.vertices = vtxs;
		m.RecalculateNormals();
	}
	
	void Update () {
		// The camera counts as near within 8 units vertically and 5 horizontally.
		if(transform.position.y-8<Camera.main.transform.position.y && transform.position.y+8>Camera.main.transform.position.y &&
		   transform.position.x-5<Camera.main.transform.position.x && transform.position.x+5>Camera.main.transform.position.x){
			this.m = GetComponent<MeshFilter>().mesh;
			Vector3[] vtxs = m.vertices;

			for(int i=0; i<vtxs.Length; i++){
				if(vtxs[i].x==m.bounds.min.x || vtxs[i].x==m.bounds.max.x || vtxs[i].z==m.bounds.min.z || vtxs[i].z==m.bounds.max.z){
					//nothing
				}else{
					Vector3 target = vtxs[i];
					// MoveTowards lands exactly on the target once it is within one step, so this
					// exact comparison becomes true.
					if(target.y==targetHeights[i]){
						diffs[i] = -diffs[i];
						// The target's sign is flipped, so a vertex that reached 0.03 then heads
						// toward -0.03.
						targetHeights[i]=-targetHeights[i];
					}else{
						Vector3 _target = target;
						_target.y = targetHeights[i];
						target = Vector3.MoveTowards(target, _target, Time.deltaTime*0.1f*speed);
					}
					vtxs[i]=target;
				}
			}
			
			m.vertices = vtxs;
			m.RecalculateNormals();
		}
	}
}
