// Stands in for the Google Play Games plug-in: a local sign-in that always succeeds and keeps achievement progress in memory.
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi {

	public class PlayGamesClientConfiguration {

		public class Builder {
			public PlayGamesClientConfiguration Build() {
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames {

	public class PlayGamesPlatform : ISocialPlatform {

		static PlayGamesPlatform instance;

		PlayGamesLocalUser user = new PlayGamesLocalUser();
		Dictionary<string, double> progress = new Dictionary<string, double>();

		/// <summary>
		/// Keeps the platform (and its sign-in) while it is Social.Active; otherwise starts a new one.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) {
			if(instance == null || Social.Active != instance)
				instance = new PlayGamesPlatform();
		}

		/// <summary>
		/// Makes the platform Social.Active, initializing it first if need be.
		/// </summary>
		public static PlayGamesPlatform Activate() {
			if(instance == null)
				instance = new PlayGamesPlatform();
			Social.Active = instance;
			return instance;
		}

		public ILocalUser localUser {
			get { return user; }
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			this.progress[achievementID] = progress;
			Debug.Log("Play Games: achievement " + achievementID + " at " + progress + "%");
			if(callback != null)
				callback(true);
		}

		public void ShowAchievementsUI() {
			if(progress.Count == 0)
				Debug.Log("Play Games achievements: none yet");
			foreach(KeyValuePair<string, double> entry in progress)
				Debug.Log("Play Games achievement " + entry.Key + ": " + entry.Value + "%");
		}
	}

	class PlayGamesLocalUser : ILocalUser {

		bool signedIn;

		public string userName {
			get { return signedIn ? "Local player" : string.Empty; }
		}

		public bool authenticated {
			get { return signedIn; }
		}

		public void Authenticate(Action<bool> callback) {
			signedIn = true;
			Debug.Log("Play Games: signed in as " + userName);
			if(callback != null)
				callback(true);
		}
	}
}
