// Stands in for the AdColony video ad SDK: a video is logged and reported finished at once.
using UnityEngine;
using System;
using System.Collections.Generic;

public static class AdColony {

	/// <summary>
	/// Called when a video ends, with whether it was shown.
	/// </summary>
	public static Action<bool> OnVideoFinished;

	static List<string> zones = new List<string>();

	public static void Configure(string appVersion, string appId, params string[] zoneIds) {
		zones = new List<string>(zoneIds);
		Debug.Log("AdColony configured: app " + appId + " version " + appVersion + ", zones " + string.Join(", ", zoneIds));
	}

	public static void ShowVideoAd(string zoneId) {
		bool shown = zones.Contains(zoneId);
		Debug.Log(shown ? "AdColony video ad shown: zone " + zoneId : "AdColony: zone " + zoneId + " is not configured");
		if(OnVideoFinished != null)
			OnVideoFinished(shown);
	}
}
