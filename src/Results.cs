/*
 * Builds the level-clear screen. ShowResults counts fragments, ranks the time and the share of
 * fragments found from 1 to 5, turns the ranks into stars and fills the text fields. It keeps the
 * best star count per level, deletes the level's checkpoint, fragment, time and retry keys, and
 * logs clear events. The ranks and stars then appear through a chain of coroutines, the last of
 * which reports the five-star achievement when the user is signed in.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class Results : MonoBehaviour {
	
	public Text stageStars;
	public Text timeText;
	public Text timeRank;
	public Text fragmentsText;
	public Text fragmentsRank;
	public Text retries;
	
	int stars;
	
	static Dictionary<string, string> stageToIDWFS = new Dictionary<string, string>()
	{
		{ "stage1clear", "ACHIEVEMENT_ID_A_STAGE1_CLEAR" },
		{ "stage2clear", "ACHIEVEMENT_ID_A_STAGE2_CLEAR" },
		{ "stage3clear", "ACHIEVEMENT_ID_A_STAGE3_CLEAR" },
		{ "stage4clear", "ACHIEVEMENT_ID_A_STAGE4_CLEAR" },
		{ "stage5clear", "ACHIEVEMENT_ID_A_STAGE5_CLEAR" },
		{ "stage6clear", "ACHIEVEMENT_ID_A_STAGE6_CLEAR" },
		{ "stage7clear", "ACHIEVEMENT_ID_A_STAGE7_CLEAR" },
		{ "stage8clear", "ACHIEVEMENT_ID_A_STAGE8_CLEAR" },
		{ "stage9clear", "ACHIEVEMENT_ID_A_STAGE9_CLEAR" },
		{ "stage1five", "ACHIEVEMENT_ID_A_STAGE1_FIVE" },
		{ "stage2five", "ACHIEVEMENT_ID_A_STAGE2_FIVE" },
		{ "stage3five", "ACHIEVEMENT_ID_A_STAGE3_FIVE" },
		{ "stage4five", "ACHIEVEMENT_ID_A_STAGE4_FIVE" },
		{ "stage5five", "ACHIEVEMENT_ID_A_STAGE5_FIVE" },
		{ "stage6five", "ACHIEVEMENT_ID_A_STAGE6_FIVE" },
		{ "stage7five", "ACHIEVEMENT_ID_A_STAGE7_FIVE" },
		{ "stage8five", "ACHIEVEMENT_ID_A_STAGE8_FIVE" },
		{ "stage9five", "ACHIEVEMENT_ID_A_STAGE9_FIVE" } };
		
	/// <summary>
	/// Keys are the level name plus clear or five; a level name without an entry makes the lookup
	/// throw KeyNotFoundException.
	/// </summary>
	static Dictionary<string, string> stageToIDGREE = new Dictionary<string, string>()
	{
		{ "stage1clear", "ACHIEVEMENT_ID_B_STAGE1_CLEAR" },
		{ "stage2clear", "ACHIEVEMENT_ID_B_STAGE2_CLEAR" },
		{ "stage3clear", "ACHIEVEMENT_ID_B_STAGE3_CLEAR" },
		{ "stage4clear", "ACHIEVEMENT_ID_B_STAGE4_CLEAR" },
		{ "stage5clear", "ACHIEVEMENT_ID_B_STAGE5_CLEAR" },
		{ "stage6clear", "ACHIEVEMENT_ID_B_STAGE6_CLEAR" },
		{ "stage7clear", "ACHIEVEMENT_ID_B_STAGE7_CLEAR" },
		{ "stage8clear", "ACHIEVEMENT_ID_B_STAGE8_CLEAR" },
		{ "stage9clear", "ACHIEVEMENT_ID_B_STAGE9_CLEAR" },
		{ "stage1five", "ACHIEVEMENT_ID_B_STAGE1_FIVE" },
		{ "stage2five", "ACHIEVEMENT_ID_B_STAGE2_FIVE" },
		{ "stage3five", "ACHIEVEMENT_ID_B_STAGE3_FIVE" },
		{ "stage4five", "ACHIEVEMENT_ID_B_STAGE4_FIVE" },
		{ "stage5five", "ACHIEVEMENT_ID_B_STAGE5_FIVE" },
		{ "stage6five", "ACHIEVEMENT_ID_B_STAGE6_FIVE" },
		{ "stage7five", "ACHIEVEMENT_ID_B_STAGE7_FIVE" },
		{ "stage8five", "ACHIEVEMENT_ID_B_STAGE8_FIVE" },
		{ "stage9five", "ACHIEVEMENT_ID_B_STAGE9_FIVE" } };
	
	/// <summary>
	/// Time limits in seconds for each rank, checked from slowest to fastest in TimeRank.
	/// </summary>
	public int ssRankTime = 150;
	public int sRankTime = 250;
	public int aRankTime = 350;
	public int bRankTime = 450;

	public void ShowResults(){
		
		int maxFragments = 0; 
		int foundFragments = 0;
		
		GameController gameController = Camera.main.GetComponent<GameController>();
		
		foreach(GameObject fragment in gameController.GetFragments())
		{
			maxFragments++; 
			
			// Destroyed fragments count as found, as well as disabled ones.
			if(fragment == null || !fragment.GetComponent<FragmentBallController>().IsEnabled())
			{
				foundFragments++;
			}
		}
		
		float time = gameController.GetGameTime();
		
		int timeRank = TimeRank(time); 
		int fragmentsRank = FragmentRank(foundFragments, maxFragments);
		
		// Stars average the two ranks, rounding down, then lose one for any retry and another for
		// more than three, never below zero; for example ranks 5 and 4 give 4, and with two
		// retries 3.
		stars = (timeRank + fragmentsRank) / 2;
		
		// A missing retries key counts as zero.
		int retriesTotal = PlayerPrefs.HasKey(Application.loadedLevelName + "retries") ? 
			PlayerPrefs.GetInt(Application.loadedLevelName + "retries") : 0;
			
		if(retriesTotal > 0)
		{
			stars--;
		}
		
		if(retriesTotal > 3 && stars > 0)
		{
			stars--;
		}
		
		string starsText = string.Empty;
		
		for(int i = 0; i < stars; i++)
		{
			starsText += "★";
		}
		
		// Pads with empty stars up to five.
		for(int i = 0; i < 5-stars; i++)
		{
			starsText += "☆";
		}
		
		stageStars.text = starsText;
		
		// Overwrites the saved count only when the new one is higher.
		if(!PlayerPrefs.HasKey(Application.loadedLevelName + "stars") || 
			PlayerPrefs.GetInt(Application.loadedLevelName + "stars") < stars)
		{
			PlayerPrefs.SetInt(Application.loadedLevelName + "stars", stars);
		}
		
		// Shows minutes and zero-padded seconds, so 125.7 gives 2:05.
		timeText.text = ((int)(time/60f)).ToString() + ":" + ((int)(time%60f)).ToString("00");
		fragmentsText.text = foundFragments.ToString() + "/" + maxFragments.ToString();
		this.timeRank.text = RankForScore(timeRank);
		this.fragmentsRank.text = RankForScore(fragmentsRank);
		retries.text = retriesTotal.ToString();
		
		StartCoroutine(FadeInTimeRank());
		
		PlayerPrefs.DeleteKey (Application.loadedLevelName + "checkpoint");
		PlayerPrefs.DeleteKey (Application.loadedLevelName + "fragmentPositions");
		PlayerPrefs.DeleteKey (Application.loadedLevelName + "time");
		PlayerPrefs.DeleteKey(Application.loadedLevelName + "retries");
		
		FlurryManager.logEvent(Application.loadedLevelName + "-clear");
		if(stars  == 5)
		{
			FlurryManager.logEvent(Application.loadedLevelName + "-fiveStars");
		}
		
	}
	
	/// <summary>
	/// Each step reveals one field after a delay and starts the next. The time rank shows at 0.8
	/// seconds, the fragment rank 0.5 seconds later and the stars 0.6 seconds after that.
	/// </summary>
	IEnumerator FadeInTimeRank() {
		yield return new WaitForSeconds(0.8f);
		Color c = timeRank.color;
		c.a = 1f;
		timeRank.color = c;
		StartCoroutine(FadeInFragmentRank());
	}
	
	IEnumerator FadeInFragmentRank() {
		yield return new WaitForSeconds(0.5f);
		Color c = fragmentsRank.color;
		c.a = 1f;
		fragmentsRank.color = c;
		StartCoroutine(FadeInStars());
	}
	
	IEnumerator FadeInStars() {
		yield return new WaitForSeconds(0.6f);
		Color c = stageStars.color;
		c.a = 1f;
		stageStars.color = c;
		
		AwardFiveStarsAchievement();
	}
	
	int TimeRank(float time)
	{
		// Starts at 1 and adds one for each limit met, so 200 seconds meets 450, 350 and 250 for
		// 4, shown as S.
		int stars = 1;
		
		if(time <= bRankTime)
		{
			stars++;
		}
		
		if(time <= aRankTime)
		{
			stars++;
		}
		
		if(time <= sRankTime)
		{
			stars++;
		}
		
		if(time <= ssRankTime)
		{
			stars++;
		}
		
		return stars;
	}
	
	int FragmentRank(int foundFragments, int totalFragments)
	{
		// Levels with fewer than 10 fragments are padded with found ones. So 5 found of 6 counts
		// as 9 of 10, a ratio of 0.9 and rank 4, and a level with no fragments gets rank 5.
		if(totalFragments < 10)
		{
			foundFragments += (10 - totalFragments);
			totalFragments = 10;
		}
		
		float ratio = (float)foundFragments / (float)totalFragments;
		int stars = 1;
		
		if(ratio >= 0.7f)
		{
			stars++;
		}
		
		if(ratio >= 0.8f)
		{
			stars++;
		}
		
		if(ratio >= 0.9f)
		{
			stars++;
		}
		
		// The top rank needs every fragment, an exact ratio of 1.
		if(ratio == 1f)
		{
			stars++;
		}
		
		return stars;
	}
	
	/// <summary>
	/// Scores outside 1 to 5 give an empty string.
	/// </summary>
	string RankForScore(int rankScore)
	{
		if(rankScore == 1)
		{
			return "C";
		}
		else if(rankScore == 2)
		{
			return "B";
		}
		else if(rankScore == 3)
		{
			return "A";
		}
		else if(rankScore == 4)
		{
			return "S";
		}
		else if(rankScore == 5)
		{
			return "SS";
		}
		else
		{
			return string.Empty;
		}
	}
	
	void AwardFiveStarsAchievement()
	{
		// Runs only after the stars have faded in, and reports only for a five-star result.
		if (Social.localUser.authenticated && stars == 5) 
		{
			Social.ReportProgress (stageToIDGREE[Application.loadedLevelName + "five"], 100, (bool success) => 
				                          {
			});
		}
	}
	
	/// <summary>
	/// Static, so it reads only the loaded level name and needs no instance state.
	/// </summary>
	public static void AwardLevelClearAchievement()
	{
		if (Social.localUser.authenticated) 
		{
			Social.ReportProgress (stageToIDGREE[Application.loadedLevelName + "clear"], 100, (bool success) => 
				                          {
			});
		}
	}
}
