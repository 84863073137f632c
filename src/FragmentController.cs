/*
 * Pulls a fragment to the player after a random delay of up to 0.6 seconds, starting at 3 units
 * per second and speeding up by 0.05 each frame. On arrival it calls LightsUp(2) on the
 * PlayerController of the player's parent and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class FragmentController : MonoBehaviour {
	
	public IEnumerator MoveToPlayerAndDestroy(Transform player){
		yield return new WaitForSeconds(Random.Range(0f,0.6f));
		float speedMultiplier = 3;
		while(Vector3.Distance(transform.position,player.position)>0.01f){
			yield return null;
			transform.position = Vector3.MoveTowards(transform.position, player.position, Time.deltaTime*speedMultiplier);
			speedMultiplier+=0.05f;
		}
		player.parent.GetComponent<PlayerController>().LightsUp(2);
		Destroy(gameObject);
	}
}
