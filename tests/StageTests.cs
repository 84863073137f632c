/*
 * Plays stages through taps, drags and the Warp, Die and Clear helpers, then checks bubbles, the
 * player light, the game-over and clear screens, and saved progress. Checkpoint state persists in
 * PlayerPrefs keys prefixed with the stage name (checkpoint index, time, fragment positions,
 * retries, stars), and some tests seed those keys to start mid-stage. Bubbles counts only bubbles
 * that are still visible.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Playing a stage: bubbles, light, fragments, checkpoints, game over, retry, pause, clear.</summary>
public class StageTests : GameTest
{
	static BubbleController[] Bubbles()
	{
		// A popped bubble stays in the scene with its renderer off until it is destroyed, so
		// filtering on renderer.enabled counts only live bubbles.
		return Object.FindObjectsOfType<BubbleController>().Where(b => b.renderer.enabled).ToArray();
	}

	[Fact]
	public void ABubbleBlownUnderThePlayerRisesGrowsAndBurstsPushingItUp()
	{
		Load("stage2");
		// The player starts at y 0.5, so this tap is just below it.
		TapAt(new Vector3(0, -0.8f, 0));
		Transform bubble = Assert.Single(Bubbles()).transform;
		Assert.Equal(-0.8f, bubble.position.y, 2);
		Assert.True(bubble.GetComponent<JellyMesh>().enabled);
		host.Wait(0.7f);
		Assert.True(bubble.position.y > -0.6f);
		Assert.True(bubble.localScale.x > 1.3f);
		// Bursting the bubble hides it at once, pushes the player above 0.7 within a second, and
		// removes the object a second later.
		TapAt(bubble.position);
		Assert.Empty(Bubbles());
		host.Wait(1);
		Assert.True(Player.position.y > 0.7f);
		host.Wait(1);
		Assert.True(bubble == null);
	}

	[Fact]
	public void AFourthBubblePopsTheOldest()
	{
		Load("stage2");
		// Taps at x −3, −1, 1 and 3: only three bubbles remain, and the one at −3 is gone.
		for (int i = 0; i < 4; i++)
			TapAt(new Vector3(-3 + 2 * i, -2, 0));
		BubbleController[] left = Bubbles();
		Assert.Equal(3, left.Length);
		Assert.DoesNotContain(left, b => b.transform.position.x < -2);
	}

	[Fact]
	public void ADragLaunchesTheBubbleTheOtherWay()
	{
		Load("stage2");
		Vector3 from = Camera.main.WorldToScreenPoint(new Vector3(3, -1, 0));
		// The drag goes 200 pixels right, and the bubble is expected to move left.
		host.Run("drag " + from.x + " " + from.y + " " + (from.x + 200) + " " + from.y);
		Transform bubble = Assert.Single(Bubbles()).transform;
		host.Wait(1);
		Assert.True(bubble.position.x < 2.5f);
	}

	[Fact]
	public void LowQualityMakesRigidBubbles()
	{
		PlayerPrefs.SetString("quality", "low");
		Load("stage2");
		TapAt(new Vector3(3, -1, 0));
		host.Frames(1);
		BubbleController bubble = Assert.Single(Bubbles());
		Assert.False(bubble.GetComponent<JellyMesh>().enabled);
		Assert.False(bubble.rigidbody.isKinematic);
		// In low quality the bubble has no jelly mesh, uses a non-kinematic rigidbody and has a
		// scale of 0.2.
		Assert.Equal(0.2f, bubble.transform.localScale.x, 2);
	}

	[Fact]
	public void ATapInsideThePlayerMakesTheBubbleAtItsRim()
	{
		Load("stage2");
		// From the player centre (0, 0.5), the offset (0.3, 0.4) has length 0.5; the bubble lands
		// at distance 1 along it, at (0.6, 1.3).
		TapAt(new Vector3(0.3f, 0.9f, 0));
		Vector3 made = Assert.Single(Bubbles()).transform.position;
		Assert.Equal(0.6f, made.x, 2);
		Assert.Equal(1.3f, made.y, 2);
	}

	[Fact]
	public void TapsAtTheSurfaceMakeNoBubble()
	{
		Load("stage2");
		Warp(5, 36);
		// The tap is just below the clear height of 38.8.
		TapAt(new Vector3(3, 38.6f, 0));
		Assert.Empty(Bubbles());
	}

	[Fact]
	public void PlayerLightDimsTheAmbientDarkensAndTheCameraFollows()
	{
		Load("stage2");
		Light light = Player.GetComponentInChildren<Light>();
		float ambient = HSBColor.FromColor(RenderSettings.ambientLight).b;
		Assert.True(Get<CameraController>("God").playerTrackingActive);
		// The light holds 0.8 for 14 s, then has dimmed by 17 s, and the ambient brightness falls
		// with it.
		host.Wait(14);
		Assert.Equal(0.8f, light.intensity);
		host.Wait(3);
		Assert.True(light.intensity < 0.78f);
		Assert.True(HSBColor.FromColor(RenderSettings.ambientLight).b < ambient);
	}

	[Fact]
	public void PlayerLightLastsLongerInStage1()
	{
		Load("stage1");
		host.Wait(17);
		// In stage 1 the light is still at full strength at 17 s.
		Assert.Equal(0.8f, Player.GetComponentInChildren<Light>().intensity);
	}

	[Theory]
	[InlineData(-1f, 5f, 1)]
	[InlineData(1f, 8f, -1)]
	public void TheLightBallLeansTowardFragmentsAndAwayFromObstacles(float x, float y, int side)
	{
		Load("stage2");
		Warp(x, y);
		host.Wait(1);
		// Only the sign of the star's local x is compared: +1 leans right, −1 leans left.
		Assert.Equal(side, System.Math.Sign(Find("star").transform.localPosition.x));
	}

	[Fact]
	public void TouchingAFragmentBallSendsItsFragmentsIntoThePlayer()
	{
		Load("stage2");
		Light light = Player.GetComponentInChildren<Light>();
		Warp(1.5f, 4.5f);
		host.Wait(2);
		Assert.False(Get<FragmentBallController>("fragments1").IsEnabled());
		Assert.Empty(Find("fragments1").GetComponentsInChildren<FragmentController>());
		// Collecting fragments disables the ball, removes its child fragments and raises the light
		// above its 0.8 hold.
		Assert.True(light.intensity > 0.8f);
	}

	[Fact]
	public void PassingACheckpointSavesItWithFragmentsAndTime()
	{
		Load("stage2");
		Warp(1.5f, 4.5f);
		host.Wait(1);
		// Moving to y 10 passes checkpoint 1 after about 1 s of play, hence the 0.9–1.3 time
		// window.
		Warp(0, 10);
		Assert.Equal(1, PlayerPrefs.GetInt("stage2checkpoint"));
		// The saved list holds the collected ball's position.
		Assert.Equal(new[] { new Vector3(1.5f, 5, 0) }, PlayerPrefsX.GetVector3Array("stage2fragmentPositions"));
		Assert.InRange(PlayerPrefs.GetFloat("stage2time"), 0.9f, 1.3f);
		host.Wait(1);
		Assert.True(Get<Text>("checkpointText1").color.a > 0.4f);
	}

	[Fact]
	public void ACheckpointIsSavedOnlyIfFurther()
	{
		Load("stage2");
		Warp(0, 20);
		float time = PlayerPrefs.GetFloat("stage2time");
		host.Wait(1);
		// Going back below checkpoint 2 overwrites neither the index nor the time.
		Warp(0, 10);
		Assert.Equal(2, PlayerPrefs.GetInt("stage2checkpoint"));
		Assert.Equal(time, PlayerPrefs.GetFloat("stage2time"));
	}

	[Fact]
	public void AnObstacleEndsTheGame()
	{
		Load("stage2");
		Light light = Player.GetComponentInChildren<Light>();
		Die();
		Assert.True(Gc.IsGameOver());
		Assert.True(light.intensity < 0.7f);
		Assert.Equal("ss_me_gameover", Camera.main.GetComponent<AudioSource>().clip.name);
		Assert.Equal(8f, Get<Vignetting>("God").intensity, 3);
		Assert.True(Get<Canvas>("gameOverCanvas").enabled);
		// With no checkpoint passed, neither continue variant appears.
		Assert.Null(Find("gameOverAd"));
		Assert.Null(Find("gameOverNoAd"));
		Assert.Equal(1, PlayerPrefs.GetInt("stage2retries"));
	}

	[Fact]
	public void TheAdIsOfferedEveryThirdGameOverAndExitStepsTheCounterBack()
	{
		Load("stage2");
		Warp(0, 10);
		for (int i = 1; i <= 3; i++) {
			Die();
			// Only the third game over offers the ad button, and the earlier ones offer the plain
			// continue.
			Assert.Equal(i == 3, Find("gameOverAd") != null);
			Assert.Equal(i != 3, Find("gameOverNoAd") != null);
			if (i < 3) host.Script("press continueCheckpoint\nwait 1.5");
		}
		Assert.Equal(3, PlayerPrefs.GetInt("stage2retries"));
		host.Run("press exitGameOver");
		Assert.Equal(1, PlayerPrefs.GetInt("lastAdShown"));
		host.Wait(1.2f);
		Assert.Equal("[load] stageSelect", LastLoad);
		// Exiting keeps the checkpoint, so the stage can be continued from stage select later.
		Assert.True(PlayerPrefs.HasKey("stage2checkpoint"));
	}

	[Fact]
	public void ContinueRestoresTheCheckpointFragmentsAndTime()
	{
		Load("stage1");
		Warp(1.5f, 4.5f);
		host.Wait(1);
		Warp(0, 10);
		float time = PlayerPrefs.GetFloat("stage1time");
		Die();
		host.Run("press continueCheckpoint");
		host.Wait(1.2f);
		Assert.Contains("Flurry event: stage1-checkpointStart", host.lines);
		// Player and camera resume at the checkpoint height, 10.5.
		Assert.Equal(10.5f, Player.position.y, 1);
		Assert.Equal(10.5f, Cam.y, 1);
		// The ball collected before the checkpoint stays gone, while later balls are restored.
		Assert.Null(Find("fragments1"));
		Assert.NotNull(Find("fragments2"));
		// Game time resumes from the saved value rather than from zero.
		Assert.InRange(Gc.GetGameTime(), time, time + 1);
		TapAt(Player.position + new Vector3(0, -1, 0));
		Assert.Single(Bubbles());
	}

	/// <summary>
	/// The two cases expect different ad lines, so the saved network value decides which network
	/// plays next.
	/// </summary>
	[Theory]
	[InlineData(null, "AdColony video ad shown: zone vz-placeholder-1")]
	[InlineData(0, "AdMob interstitial shown: ca-app-pub-placeholder/interstitial")]
	public void AdsAlternateNetworksThenContinue(int? lastNetwork, string shown)
	{
		PlayerPrefs.SetInt("lastAdShown", 1);
		if (lastNetwork != null) PlayerPrefs.SetInt("showAdmob", lastNetwork.Value);
		Load("stage2");
		Warp(0, 10);
		Die();
		host.Run("press continueAd");
		Assert.Contains(shown, host.lines);
		host.Wait(1.5f);
		Assert.Equal(10.5f, Player.position.y, 1);
	}

	[Fact]
	public void RetryRestartsTheStageFromItsStart()
	{
		Load("stage2");
		Warp(0, 10);
		Die();
		// Clearing the lines makes the start event checked below come from the retry, not the
		// first load.
		host.lines.Clear();
		host.Run("press retry");
		host.Wait(1.2f);
		Assert.Contains("Flurry event: stage2-start", host.lines);
		Assert.Equal(0.5f, Player.position.y, 2);
		Assert.False(PlayerPrefs.HasKey("stage2checkpoint"));
	}

	[Theory]
	[InlineData("key Escape")]
	[InlineData("press pause")]
	[InlineData("background")]
	public void PauseStopsTheGameUntilResumed(string command)
	{
		Load("stage2");
		host.Run(command);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Get<Canvas>("pauseCanvas").enabled);
		float time = Gc.GetGameTime();
		host.Wait(1);
		// With timeScale at 0, game time does not advance during the wait.
		Assert.Equal(time, Gc.GetGameTime());
		host.Run("press resume");
		host.Wait(1);
		Assert.False(Get<Canvas>("pauseCanvas").enabled);
		Assert.True(Gc.GetGameTime() > time + 0.9f);
	}

	[Fact]
	public void ReachingTheSurfaceClearsTheStageAndShowsResults()
	{
		Load("stage2");
		Warp(0, 10);
		// Passing the checkpoint first lets the test show that clearing removes it.
		Warp(0, 38.8f);
		Assert.True(Gc.IsLevelClear());
		// Clearing stage 2 unlocks stage 3.
		Assert.Equal(3, PlayerPrefs.GetInt("unlockedStage"));
		Assert.Contains("Play Games: achievement ACHIEVEMENT_ID_B_STAGE2_CLEAR at 100%", host.lines);
		host.Wait(2);
		Assert.Equal("ss_me_clear", Camera.main.GetComponent<AudioSource>().clip.name);
		Assert.True(Cam.y > 39);
		host.Wait(6);
		Assert.True(Get<Canvas>("levelClearCanvas").enabled);
		Assert.Equal("★★★☆☆", Get<Text>("stageStars").text);
		Assert.Equal(3, PlayerPrefs.GetInt("stage2stars"));
		Assert.False(PlayerPrefs.HasKey("stage2checkpoint"));
		host.Run("press next");
		host.Wait(1.2f);
		Assert.Equal("[load] stage3", LastLoad);
	}

	[Fact]
	public void ClearingAnEarlierStageLocksNothing()
	{
		PlayerPrefs.SetInt("unlockedStage", 5);
		Load("stage2");
		Warp(0, 38.8f);
		// Clearing only raises unlockedStage and never lowers it.
		Assert.Equal(5, PlayerPrefs.GetInt("unlockedStage"));
	}

	[Fact]
	public void Stage9LeadsToTheCredits()
	{
		Load("stage9");
		Clear();
		host.Run("press next");
		host.Wait(1.2f);
		Assert.Equal("[load] endingCredits", LastLoad);
	}

	/// <summary>Time and fragments come from a saved checkpoint; the other balls are found.</summary>
	[Theory]
	[InlineData(100f, 3, 0, 0, "1:40", "SS", "SS", "★★★★★", 5)]
	[InlineData(200f, 1, 2, 0, "3:20", "S", "A", "★★☆☆☆", 2)]
	[InlineData(400f, 0, 4, 3, "6:40", "B", "B", "☆☆☆☆☆", 3)]
	public void ResultsRankTimeAndFragmentsAndKeepTheBestStars(float time, int found, int retries, int best,
		string timeText, string timeRank, string fragmentsRank, string stars, int kept)
	{
		// found sets how many balls count as collected, and the remaining balls are found in the
		// scene. Times read as m:ss, so 200 s is 3:20. The stars kept are the higher of the new
		// result and the saved best: 5, 2 with none saved, and 3 over 0.
		Vector3[] balls = { new Vector3(1.5f, 5, 0), new Vector3(-1.5f, 14, 0), new Vector3(1, 24, 0) };
		PlayerPrefs.SetInt("stage2checkpoint", 1);
		PlayerPrefs.SetFloat("stage2time", time);
		PlayerPrefs.SetInt("stage2retries", retries);
		PlayerPrefsX.SetVector3Array("stage2fragmentPositions", balls.Take(found).ToArray());
		if (best > 0) PlayerPrefs.SetInt("stage2stars", best);
		Begin();
		// The static call starts stage 2 at the seeded checkpoint after Begin has the game
		// running.
		GameController.StartFromLastCheckpoint("stage2");
		host.Wait(1.5f);
		Clear();
		Assert.Equal(timeText, Get<Text>("timeText").text);
		Assert.Equal(found + "/3", Get<Text>("fragmentsText").text);
		Assert.Equal(timeRank, Get<Text>("timeRank").text);
		Assert.Equal(fragmentsRank, Get<Text>("fragmentsRank").text);
		Assert.Equal(retries.ToString(), Get<Text>("retries").text);
		Assert.Equal(stars, Get<Text>("stageStars").text);
		Assert.Equal(kept, PlayerPrefs.GetInt("stage2stars"));
		// The five-star achievement is logged only for a five-star result.
		Assert.Equal(stars == "★★★★★", host.lines.Contains("Play Games: achievement ACHIEVEMENT_ID_B_STAGE2_FIVE at 100%"));
		// Clearing the stage removes the retry count.
		Assert.False(PlayerPrefs.HasKey("stage2retries"));
	}

	[Fact]
	public void TheCameraFollowsWithADeadZoneAndZoomsOutInZoomAreas()
	{
		Load("stage2");
		// SetPosition moves the player directly, without Warp, so the camera's lag can be seen.
		Player.GetComponent<JellyMesh>().SetPosition(new Vector3(0, 4, 0), false);
		host.Wait(0.5f);
		Assert.InRange(Cam.y, 0.6f, 3f);
		host.Wait(6);
		float star = Find("star").transform.position.y;
		// Once settled, the camera sits 0.5 below the star, give or take 0.05.
		Assert.InRange(Cam.y, star - 0.55f, star - 0.45f);
		Warp(0, 16);
		host.Wait(3);
		// A zoom area near y 16 pulls the camera back past z −14, and leaving it at y 19 brings it
		// back above −11.
		Assert.True(Cam.z < -14);
		Warp(0, 19);
		host.Wait(4);
		Assert.True(Cam.z > -11);
	}
}
