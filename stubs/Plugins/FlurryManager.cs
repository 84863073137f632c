// Stands in for the Flurry analytics plug-in: events are logged.
using UnityEngine;

public static class FlurryManager {

	public static void logEvent(string eventName) {
		Debug.Log("Flurry event: " + eventName);
	}
}
