/*
 * Runs one bubble that grows every physics step, rises, and pops when it touches an obstacle or
 * the Finish surface, when tapped, or when it reaches its size limit. With no enabled JellyMesh it
 * acts as a rigidbody sphere; otherwise growth and motion go through the JellyMesh. SetVelocity
 * only queues a velocity, which the next FixedUpdate applies. PopBubble runs once: it removes the
 * bubble from the BubbleMaker list, hides it, and destroys it 1.5 s later.
 */
using UnityEngine;
using System.Collections;

public class BubbleController : MonoBehaviour {

	public Mesh sphere;
	public Transform effect;
	public AudioClip makeClip, popClip;

	/// <summary>
	/// Seconds summed in FixedUpdate while not popped; TapBubble compares it with 0.5.
	/// </summary>
	float lifetime = 0f;
	Vector3 velocity;
	JellyMesh jelly;
	/// <summary>
	/// Together with v, this carries a velocity from SetVelocity over to the next FixedUpdate,
	/// which replaces the whole current velocity with it.
	/// </summary>
	bool setVelocity = false;
	Vector3 v;

	bool popped = false;

	void Start () {

		velocity = new Vector3(0.0f, 0.8f, 0.0f);

		jelly = GetComponent<JellyMesh>();
		
		// Rigidbody fallback: swap in the sphere mesh, start at scale 0.2, turn on non-kinematic
		// gravity, enable disabled solid colliders and set trigger colliders to radius 0.6.
		if(jelly == null || !jelly.enabled) {
			transform.GetComponent<MeshFilter>().mesh = sphere;
			transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);

			transform.rigidbody.isKinematic = false;
			transform.rigidbody.useGravity = true;

			foreach(SphereCollider col in transform.GetComponents<SphereCollider>()) {
				if(!col.enabled && !col.isTrigger) {
					col.enabled = true;
				} else if(col.isTrigger) {
					col.radius = 0.6f;
				}
			}
		}

		this.GetComponent<AudioSource>().clip = makeClip;
		this.GetComponent<AudioSource>().Play();
	}

	void FixedUpdate() {
		if(!popped) {

			// Growing by 1.012 per step takes a rigidbody bubble from 0.2 to 1.0 in about 135
			// steps; after that the final branch pops it with no force.
			if((jelly == null || !jelly.enabled) && transform.localScale.x < 1.0f) {
				transform.localScale *= 1.012f;
			} else if(jelly != null && jelly.enabled  && transform.localScale.x < 5f) {
				jelly.Scale(1.012f);
			} else {
				PopBubble(false);
			}

			if(setVelocity) {
				velocity = v;
				setVelocity = false;
			}
			
			// Lift builds by 0.0075 per step, plus deltaTime × 1.5 while the rise is still below
			// 0.1.
			velocity.y += 0.0075f;
			
			if(velocity.x != 0.0f) {
				// Sideways speed eases toward zero and snaps to zero once it falls under 0.1.
				velocity.x = Mathf.Lerp(velocity.x, 0.0f, Time.deltaTime * 0.5f);
				if(Mathf.Abs(velocity.x) < 0.1f) {
					velocity.x = 0.0f;
				}
			}
			
			if(velocity.y < 0.1f) {
				velocity.y += Time.deltaTime * 1.5f;
			}
			
			if((jelly == null || !jelly.enabled) && !transform.rigidbody.isKinematic) {
				transform.rigidbody.velocity = velocity;
			} else {
				jelly.SetVelocity(velocity, false);
			}
			
			lifetime += Time.deltaTime;
		}

	}

	public void SetVelocity(Vector3 v) {
		// Caps the upward part at 0.8: for example, (1, 1.2, 0) is stored as (1, 0.8, 0).
		v.y = Mathf.Min(0.8f, v.y);
		this.v = v;
		setVelocity = true;
	}

	void OnCollisionEnter(Collision other) {
		// Obstacles pop the bubble with an explosion; the Finish surface pops it quietly with
		// particles.
		if(!popped && other.transform.tag == "obstacle")
			PopBubble(true);
		if(!popped && other.transform.tag == "Finish")
			PopBubble(false);
	}

	void OnJellyCollisionEnter(JellyMesh.JellyCollision other) {
		if(!popped && other.Collision.transform.tag == "obstacle")
			PopBubble(true);
		if(!popped && other.Collision.transform.tag == "Finish")
			PopBubble(false);
	}

	public void TapBubble() {
		// Taps in the first 0.5 s of life are ignored.
		if(lifetime > 0.5f)
			PopBubble(true);
	}

	public void PopBubble(bool addForce) {
		// The popped flag makes every later call do nothing, so the sound, effects and list
		// removal happen only once.
		if(!popped) {
			popped = true;
			
			this.GetComponent<AudioSource>().clip = popClip;
			this.GetComponent<AudioSource>().Play();
			
			if(addForce) {
				
				StartCoroutine(CreateCircleEffect());
				
				// The radius is half the current scale: at scale 0.8, a force of 20 reaches each
				// enabled JellyMesh within 0.4.
				float explosionRadius = transform.localScale.x * 0.5f;
				float explosionForce = 20f;
				Vector3 position = transform.position;
				
				Collider[] overlaps = Physics.OverlapSphere(position, explosionRadius);
				
				foreach(Collider overlap in overlaps) {
					if(overlap.transform.GetComponent<JellyMesh>() && overlap.transform.GetComponent<JellyMesh>().enabled) {
						overlap.transform.GetComponent<JellyMesh>().AddExplosionForce(explosionForce, position, explosionRadius);
					}
				}
				
			} else {	
				this.GetComponent<ParticleSystem>().Play();
			}
			
			// Takes the bubble out of the BubbleMaker list so it no longer counts toward the limit
			// of three or catches taps.
			Camera.main.GetComponent<BubbleMaker>().RemoveBubble(transform);
			
			this.renderer.enabled = false;
			this.collider.enabled = false;
			
			if(jelly != null && jelly.enabled) {
				// The reference-point colliders and the jelly are switched off so the hidden
				// bubble stops colliding while its sound plays.
				foreach(JellyMesh.ReferencePoint point in jelly.ReferencePoints) {
					point.Collider.enabled = false;
				}
				jelly.enabled = false;
			}
			
			StartCoroutine(DestroyAfterTime(1.5f));
		}
	}


	IEnumerator DestroyAfterTime(float time) {
		yield return new WaitForSeconds(time);
		Destroy(this.gameObject);
	}

	IEnumerator CreateCircleEffect() {

		Transform t = (Transform)Instantiate(effect, transform.position, Quaternion.identity);

		float scaleFactor = 1f;
		// Soft-body bubbles get a ring one sixth of their scale.
		if(jelly != null && jelly.enabled)
			scaleFactor = 1f/6f;

		t.localScale = transform.localScale * scaleFactor;
		
		float time = 0f;
		// Runs for 1 s, one tick a frame, ending before the bubble is destroyed at 1.5 s. The ring
		// grows 0.025 per tick, about 1.5 in all at 60 frames a second, and loses 0.05 alpha per
		// tick, so it turns fully transparent after 20 ticks.
		while(time < 1f) {
			yield return null;
			time += Time.deltaTime;
			
			t.localScale += new Vector3(0.025f, 0.025f, 0.025f);
			Color c = t.GetComponent<SpriteRenderer>().color;
			c.a -= 0.05f;
			t.GetComponent<SpriteRenderer>().color = c;
		}

		Destroy(t.gameObject);

	}
	

}
