// Stands in for the SocialConnector plug-in (the system share sheet): the share is logged.
using UnityEngine;
using System.IO;

public static class SocialConnector {

	public static void Share(string text, string subject, string imagePath) {
		Debug.Log("Share: " + text + (string.IsNullOrEmpty(subject) ? string.Empty : " (" + subject + ")"));
		Debug.Log("Share image: " + imagePath + (File.Exists(imagePath) ? " (exists)" : " (missing)"));
	}
}
