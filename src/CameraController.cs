/*
 * Follows the player underwater with a dead-zone pan and a slow look-at, while ZoomOut and ZoomIn
 * move the camera along z and shift and rescale the blur plane to match. Tracking runs only while
 * enabled, before game over, and with the camera below the centre of the object tagged Finish.
 * Once the camera comes within 0.5 of that height, it swaps the sea visuals for the clear
 * background and starts the GameController's results coroutine, guarded by finished so this
 * happens once.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public bool playerTrackingActive;
	public Transform player, blurPlane;
	public GameObject clearBackground, seaGradient, seaLight;
	BoxCollider seaSurface;
	GameController gc;

	bool finished;
	bool zooming;
	bool zoomedOut;
	float targetZ;
	float blurPlaneTargetZ;
	float moveDampening = 1f;
	float yBounds = 0.5f;
	float xBounds = 0.5f;
	Vector3 velocity = Vector3.zero;
	float defaultZ = -10f, blurPlaneDefaultZ = 14f;
	
	// Use this for initialization
	void Start ()
	{
		gc = Camera.main.GetComponent<GameController>();
		seaSurface = GameObject.FindGameObjectWithTag("Finish").GetComponent<BoxCollider>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 currentPos = Camera.main.transform.position;
	
		if(playerTrackingActive && !gc.IsGameOver() && currentPos.y < seaSurface.bounds.center.y) {
			// Rotate our transform to look at our target
			Vector3 relativePos = player.position - transform.position;
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(relativePos), Time.deltaTime * 0.5f);
			blurPlane.eulerAngles = new Vector3(90, 180, 0);
		
			float newY = currentPos.y, newX = currentPos.x;
					
			// Pans only when the player leaves a 0.5 box around the camera, by a frame-scaled
			// fraction of the overshoot: with the player 0.8 above, the overshoot is 0.3, and at
			// deltaTime 0.02 the camera rises 0.006.
			if(player.position.y > currentPos.y + yBounds)
				newY = Mathf.Lerp(newY, newY + (player.position.y - (currentPos.y + yBounds)), moveDampening * Time.deltaTime);
			if(player.position.y < currentPos.y - yBounds)
				newY = Mathf.Lerp(newY, newY + (player.position.y - (currentPos.y - yBounds)), moveDampening * Time.deltaTime);
			if(player.position.x > currentPos.x + xBounds)
				newX = Mathf.Lerp(newX, newX + (player.position.x - (currentPos.x + xBounds)), moveDampening * Time.deltaTime);
			if(player.position.x < currentPos.x - xBounds)
				newX = Mathf.Lerp(newX, newX + (player.position.x - (currentPos.x - xBounds)), moveDampening * Time.deltaTime);
				
			Vector3 newPos = new Vector3(newX, newY, currentPos.z);
			
			if(zooming && Mathf.Abs(newPos.z - targetZ) > 0.01f) {	
				newPos.z = Mathf.Lerp(newPos.z, targetZ, Time.deltaTime);

				// These clamps keep z from passing targetZ from either side, and zooming switches
				// off once z is within 0.01 of it.
				if(targetZ != defaultZ && newPos.z < targetZ) {
					newPos.z = targetZ;
				} else if(targetZ == defaultZ && newPos.z > targetZ) {
					newPos.z = defaultZ;
				}
				
				Vector3 newBlurPlanePos = blurPlane.localPosition;
				newBlurPlanePos.z = Mathf.Lerp(newBlurPlanePos.z, blurPlaneTargetZ, Time.deltaTime);
				blurPlane.localPosition = newBlurPlanePos;
				
				
			} else if(zooming) {
				zooming = false;
			}
		
			Camera.main.transform.position = newPos;
			
			if(!finished && newPos.y >= seaSurface.bounds.center.y - 0.5f) {
				finished = true;
				blurPlane.renderer.enabled = false;
				seaGradient.SetActive(false);
				seaLight.SetActive(false);
				
				Vector3 newClearBackgroundPos = clearBackground.transform.position;
				newClearBackgroundPos.x = player.position.x;
				clearBackground.transform.position = newClearBackgroundPos;
				
				clearBackground.SetActive(true);
				StartCoroutine(gc.WaitAndShowResults());
			}
		}
	}
	
	public void ZoomOut(float newZ)
	{
		// The zoomedOut flag pairs each ZoomOut with one ZoomIn, so the blur plane's x and z scale
		// is doubled and halved in turn while y stays 1.
		if(!gc.IsGameOver() && !gc.IsLevelClear() && !zoomedOut) {
			zooming = true;
			zoomedOut = true;
			targetZ = newZ;
			// With the defaults and newZ -15 the gap is 5, so the blur plane's local z target
			// becomes 19.
			blurPlaneTargetZ = blurPlaneDefaultZ + (Mathf.Abs(targetZ) - Mathf.Abs(defaultZ));
			
			Vector3 newBlurPlaneScale = blurPlane.localScale * 2;
			newBlurPlaneScale.y = 1f;
			blurPlane.localScale = newBlurPlaneScale;
		}
	}
	public void ZoomIn()
	{
		if(!gc.IsGameOver() && !gc.IsLevelClear() && zoomedOut) {
			zooming = true;
			zoomedOut = false;
			targetZ = defaultZ;
			blurPlaneTargetZ = blurPlaneDefaultZ;
			
			Vector3 newBlurPlaneScale = blurPlane.localScale / 2;
			newBlurPlaneScale.y = 1f;
			blurPlane.localScale = newBlurPlaneScale;
		}
	}
}
