using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays AdColony videos by zone key. One instance lives across scenes; when a video finishes the
/// stage restarts from its last checkpoint.
/// </summary>
public class ADCAdManager : MonoBehaviour {

	private static ADCAdManager instance;

	public string appVersion = "1.0";
	public string appId = "app-placeholder";

	private Dictionary<string, ADCVideoZone> zones = new Dictionary<string, ADCVideoZone>();

	public static ADCAdManager Instance {
		get {
			if(instance == null) {
				GameObject go = new GameObject("ADCAdManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<ADCAdManager>();
			}
			return instance;
		}
	}

	public void ConfigureADCPlugin() {
		zones.Clear();
		zones.Add("VideoZone1", new ADCVideoZone("vz-placeholder-1", ADCVideoZoneType.Interstitial));

		List<string> zoneIds = new List<string>();
		foreach(ADCVideoZone zone in zones.Values) {
			zoneIds.Add(zone.zoneId);
		}
		AdColony.OnVideoFinished = OnVideoFinished;
		AdColony.Configure(appVersion, appId, zoneIds.ToArray());
	}

	/// <summary>
	/// Shows the zone's video, configuring first if that has not happened yet. No rewards are
	/// offered, so offerV4VC and showPopup change nothing here.
	/// </summary>
	public static void ShowVideoAdByZoneKey(string zoneKey, bool offerV4VC, bool showPopup) {
		if(Instance.zones.Count == 0) {
			Instance.ConfigureADCPlugin();
		}
		ADCVideoZone zone;
		if(Instance.zones.TryGetValue(zoneKey, out zone)) {
			AdColony.ShowVideoAd(zone.zoneId);
		} else {
			Debug.LogWarning("No AdColony zone " + zoneKey);
		}
	}

	// The stage restarts whether or not the video played, so the player is never left waiting.
	private static void OnVideoFinished(bool shown) {
		GameController.AdFinishedStartFromLastCheckpoint();
	}
}
