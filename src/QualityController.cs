/*
 * Stores high quality when unset; on low, sends DisableBloom to this object's components.
 */
using UnityEngine;

public class QualityController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		if(!PlayerPrefs.HasKey("quality"))
		{
			PlayerPrefs.SetString("quality", "high");
		}
		
		if(PlayerPrefs.GetString("quality") == "low")
		{
			gameObject.SendMessage("DisableBloom");
		}
	}
}
