// Stand-in for Unity's Social API: unless the host sets Social.Active, no platform is active and sign-in fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}

	/// <summary>The platform in use while none is active: its user never signs in and nothing is reported.</summary>
	sealed class NoPlatform : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return false; } }

		public void Authenticate(Action<bool> callback)
		{
			if (callback != null) callback(false);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}

		public void ShowAchievementsUI() { Debug.Log("ShowAchievementsUI: no social platform is active"); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		internal static bool showCompletionBanner;

		public static void ShowDefaultAchievementCompletionBanner(bool value) { showCompletionBanner = value; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		public static ISocialPlatform Active
		{
			// Unlike Unity, which starts with a platform for the runtime, such as its local one,
			// this stub falls back to NoPlatform, so nothing signs in until the host sets Active.
			get { return active ?? (active = new NoPlatform()); }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}
