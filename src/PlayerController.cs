/*
 * Drives the player's light and reacts to the player's trigger contacts. The light is a point
 * light plus a child ball that drifts, shrinks and dims over time. Start sets the light's
 * lifetime, computes a per-frame dimming step and picks the first kinematic child as the ball.
 * Each Update steers the ball away from near obstacles and toward enabled fragments. Once half the
 * lifetime has passed, it also shrinks the ball, lowers the light and darkens the ambient light.
 * LightsUp restores them, and touching an obstacle runs Die unless invincibility is toggled on.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {
	
	public bool playerActive;
	
	private float playerLightStartIntensity = 0.8f;
	private float secondsUntilOff = 30f;
	private float lightBallScale = 0.2f;
	private float lightBallColliderRadius = 4f;
	
	private Light playerLight;
	private float lightTime;
	private float decrement;
	private Transform lightBall;
	private bool invincible;
	
	private bool cameraTracking;
	
	// Use this for initialization
	void Start () {
		playerActive = true;
		playerLight = transform.GetComponentInChildren<Light>();
		
		if(Application.loadedLevelName == "stage1")
		{
			secondsUntilOff = 300f;
		}
		
		lightTime = secondsUntilOff;
		// Computed once from the first frame's deltaTime. With 30 seconds and a steady frame rate,
		// it removes 0.4 intensity over the 15 seconds of dimming.
		decrement = playerLightStartIntensity / (secondsUntilOff/2f) * (Time.deltaTime / 2f);
		
		ParticleSystem sparkle = playerLight.GetComponentInChildren<ParticleSystem>();
		sparkle.startColor = playerLight.transform.renderer.material.color;
		sparkle.renderer.material.SetColor("_EmisColor", playerLight.transform.renderer.material.color);
		
		foreach(Transform child in transform)
		{
			if(child.rigidbody && child.rigidbody.isKinematic)
			{
				lightBall = child;
				break;
			}
		}
		
		if(Application.loadedLevelName != "stage1")
		{
			cameraTracking = true;
			Camera.main.GetComponent<CameraController>().playerTrackingActive = true;
			Camera.main.GetComponent<BubbleMaker>().makerEnabled = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(playerActive){
			// In stage1 the camera tracking and bubbles start only once the player leaves the band
			// between y 1 and 10.
			if(!cameraTracking && Application.loadedLevelName == "stage1")
			{
				if(transform.position.y < 1 || transform.position.y > 10)
				{
					cameraTracking = true;
					Camera.main.GetComponent<CameraController>().playerTrackingActive = true;
					Camera.main.GetComponent<BubbleMaker>().makerEnabled = true;
				}
			}
			
			Vector3 accum = new Vector3(0, 0, 0);
			int obstaclesNear = 0;
			Vector3 lightBallDest = new Vector3(0, -0.1f, 0);
			foreach(Collider obj in Physics.OverlapSphere(transform.position, 6f)) {
				if(obj.transform.tag == "obstacle" && Vector3.Distance(transform.position, obj.transform.position) < 4f)
				{
					accum += transform.position - obj.transform.position;
					obstaclesNear++;
				}
				else if(obj.transform.tag == "fragments" && obj.gameObject.GetComponent<FragmentBallController>().IsEnabled())
				{
					lightBallDest += (obj.transform.position - transform.position);
				}
			}
			
			if(obstaclesNear > 0)
			{
				// Dividing by half the count scales the push: one obstacle doubles it, two leave
				// it as is, and four halve it.
				accum /= obstaclesNear/2f;
			}
			
			lightBallDest += accum;
			
			// Caps the ball's offset at 0.26 from the player; the ball moves toward it at 0.5
			// units per second.
			if(lightBallDest.magnitude > 0.26)
			{
				lightBallDest = lightBallDest.normalized * 0.26f;
			}
			
			lightBall.localPosition = Vector3.MoveTowards(lightBall.localPosition, lightBallDest, Time.deltaTime * 0.5f);
			
			// Light boosted above the start level loses 0.005 per frame and keeps the lifetime
			// timer full.
			if(playerLight.intensity > playerLightStartIntensity)
			{	
				DimLights(0.005f);
				lightTime = secondsUntilOff;
			}
			else
			{
				if(lightTime <= secondsUntilOff/2f && playerLight.intensity > 0.2f)
				{
					if(lightBall.localScale.x > 0.1f)
					{
						lightBall.localScale -= new Vector3(0.00016f, 0.00016f, 0.00016f);
						// The collider grows as the ball shrinks, so radius times scale stays 0.8;
						// at scale 0.1 the radius is 8.
						lightBall.GetComponent<SphereCollider>().radius = lightBallColliderRadius * (lightBallScale / lightBall.localScale.x);
					}
					
					if(playerLight.intensity > 0.3f)
					{
						playerLight.intensity -= decrement;
					}
					
					float ambientMinimum = 0.09803922f;
					
					if(Application.loadedLevelName == "stage1")
					{
						ambientMinimum = 0.39215687f;
					}
				
					HSBColor ambient = HSBColor.FromColor(RenderSettings.ambientLight);
					if(ambient.b > ambientMinimum)
					{
						// Closes a share of the remaining gap to the minimum each frame, so the
						// ambient light darkens more slowly as it nears the floor.
						ambient.b -= (ambient.b - ambientMinimum) / (secondsUntilOff/2f) * (Time.deltaTime / 2f);
						RenderSettings.ambientLight = ambient.ToColor();
					}
				}
			}
			
			lightTime -= Time.deltaTime;
		}
	}
	
	IEnumerator Die()
	{
		playerActive = false;
		transform.renderer.enabled = false;
		transform.GetComponent<JellyMesh>().enabled = false;
		
		if(lightBall != null)
		{
			lightBall.rigidbody.isKinematic = false;
			lightBall.rigidbody.useGravity = true;
		
			// Ends when either the light or the ball reaches zero; boosted light drops ten times
			// faster per step.
			while(playerLight.intensity > 0 && lightBall.localScale.x > 0)
			{
				yield return new WaitForSeconds(0.05f);
				
				if(playerLight.intensity > playerLightStartIntensity)
				{
					playerLight.intensity -= 0.1f;
				}
				else
				{
					playerLight.intensity -= 0.01f;
				}
				
				lightBall.localScale -= new Vector3(0.002f, 0.002f, 0.002f);
			}
		}
		
		// Objects tagged light switch off one by one, 0.1 seconds apart.
		foreach(GameObject lightbulb in GameObject.FindGameObjectsWithTag("light"))
		{
			yield return new WaitForSeconds(0.1f);
			lightbulb.SetActive(false);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.transform.tag == "obstacle" && !invincible)
		{
			StartCoroutine(Die());
			Camera.main.GetComponent<GameController>().GameOver();
		}
		
		if(other.transform.tag == "Finish")
		{
			Camera.main.GetComponent<GameController>().LevelClear();
		}
		
		if(other.transform.tag == "zoomOut")
		{
			Camera.main.GetComponent<CameraController>().ZoomOut(-16f);
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(other.transform.tag == "zoomOut")
		{
			Camera.main.GetComponent<CameraController>().ZoomIn();
		}
	}
	
	public void LightsOff()
	{
		playerLight.intensity = 0f;
	}
	
	public void LightsUp(float lightLevel)
	{
		HSBColor ambient = HSBColor.FromColor(RenderSettings.ambientLight);
		ambient.b = 0.5294118f;
		RenderSettings.ambientLight = ambient.ToColor();
		playerLight.intensity = playerLightStartIntensity * lightLevel;
		StartCoroutine(ScaleUp());
	}
	
	IEnumerator ScaleUp()
	{
		if(lightBall != null)
		{
			lightBall.GetComponent<SphereCollider>().radius = lightBallColliderRadius;
		
			// Grows the ball 0.01 per frame and clamps it to exactly 0.2.
			while(lightBall.localScale.x < lightBallScale)
			{
				yield return null;
				lightBall.localScale += new Vector3(0.01f, 0.01f, 0.01f);
				
				if(lightBall.localScale.x > lightBallScale)
				{
					lightBall.localScale = new Vector3(lightBallScale, lightBallScale, lightBallScale);
				}
			}
		}
	}
	
	public void DimLights(float amount)
	{
		playerLight.intensity = Mathf.Clamp(playerLight.intensity - amount, 0f, 10f);
	}
	
	public void ToggleInvincibility()
	{
		invincible = !invincible;
	}
}
