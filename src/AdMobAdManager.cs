using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Shows AdMob interstitials. One instance lives across scenes; an ad is requested when a stage
/// starts, and when it closes the stage restarts from its last checkpoint.
/// </summary>
public class AdMobAdManager : MonoBehaviour {

	private static AdMobAdManager instance;

	public string adUnitId = "ca-app-pub-placeholder/interstitial";

	private InterstitialAd interstitial;

	public static AdMobAdManager Instance {
		get {
			if(instance == null) {
				GameObject go = new GameObject("AdMobAdManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<AdMobAdManager>();
			}
			return instance;
		}
	}

	/// <summary>
	/// For a stage ("stage" and its number) an interstitial is requested, ready for its game over.
	/// </summary>
	public void SetLevelToLoad(string level) {
		if(level.StartsWith("stage") && level.Length > 5 && char.IsDigit(level[5])) {
			if(interstitial == null || !interstitial.IsLoaded()) {
				RequestInterstitial();
			}
		}
	}

	public void ShowInterstitialAd() {
		if(interstitial == null || !interstitial.IsLoaded()) {
			RequestInterstitial();
		}
		interstitial.Show();
	}

	private void RequestInterstitial() {
		interstitial = new InterstitialAd(adUnitId);
		interstitial.AdClosed += OnAdClosed;
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	private void OnAdClosed(object sender, System.EventArgs args) {
		GameController.AdFinishedStartFromLastCheckpoint();
	}
}
