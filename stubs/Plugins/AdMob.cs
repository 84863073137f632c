// Stands in for the Google Mobile Ads (AdMob) SDK: an interstitial loads at once, is logged when shown and closes at once.
using UnityEngine;
using System;

namespace GoogleMobileAds.Api {

	public class AdRequest {

		public class Builder {
			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}

	public class InterstitialAd {

		public event EventHandler<EventArgs> AdClosed;

		string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request) {
			loaded = true;
			Debug.Log("AdMob interstitial loaded: " + adUnitId);
		}

		public bool IsLoaded() {
			return loaded;
		}

		/// <summary>
		/// Shows a loaded ad, which closes at once; an ad not loaded is not shown.
		/// </summary>
		public void Show() {
			if(!loaded) {
				Debug.Log("AdMob interstitial not loaded: " + adUnitId);
				return;
			}
			loaded = false;
			Debug.Log("AdMob interstitial shown: " + adUnitId);
			if(AdClosed != null)
				AdClosed(this, EventArgs.Empty);
		}
	}
}
