/*
 * Runs one stage scene: it saves the stage as last played, counts play time, and handles pause,
 * game over, level clear and every scene change out of the stage. Saved progress lives in
 * PlayerPrefs under keys made of the scene name plus a suffix: checkpoint, fragmentPositions, time
 * and retries. The static checkpointToLoad carries a checkpoint number across a scene load.
 * StartFromLastCheckpoint sets it before loading, OnLevelWasLoaded reads it to restore player,
 * fragments and timer, and Exit, Reload and LevelClear reset it to 0. Stage numbers come from
 * scene names of the form "stage" plus a number, parsed with int.Parse.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	public Transform player;

	public Text stage;
	public Text stageName;

	public Canvas uiCanvas;
	public Canvas pauseCanvas;
	public Canvas gameOverCanvas;
	public GameObject gameOverAd;
	public GameObject gameOverNoAd;
	public Canvas levelClearCanvas;

	public AudioClip clearJingle;
	public AudioClip clearTrack;
	public AudioClip gameOverTrack;
	public AudioClip buttonPressSound;

	/// <summary>
	/// Objects tagged "fragments", filled by OnLevelWasLoaded or Start and shared with
	/// StartFromCheckpoint, GetFragments and AutoGetAllFragments.
	/// </summary>
	private GameObject[] fragments;

	/// <summary>
	/// Seconds of play, advanced in Update until game over or clear, and restored from the saved
	/// time key when starting from a checkpoint.
	/// </summary>
	private float gameTime;

	/// <summary>
	/// Scaled seconds since the stage title appeared; the title starts fading once this reaches
	/// 1.2.
	/// </summary>
	private float stageShowTime;

	private bool paused;
	private bool gameOver;
	private bool levelClear;

	/// <summary>
	/// Static so it survives the scene load; 0 means the stage starts from the beginning.
	/// </summary>
	private static int checkpointToLoad = 0;

	/// <summary>
	/// Stage number kept static so the static ad-finished callback can rebuild the scene name from
	/// it.
	/// </summary>
	private static int levelToLoad;

	// Use this for initialization
	void Start () {
		// Strips "stage" from the scene name, so "stage4" saves 4.
		PlayerPrefs.SetInt("lastStagePlayed",int.Parse(Application.loadedLevelName.Replace("stage",string.Empty)));
		// Restores normal speed in case the previous scene was left while paused.
		Time.timeScale = 1;

		// Searches only if OnLevelWasLoaded has not already filled the array.
		if(fragments == null) {
			fragments = GameObject.FindGameObjectsWithTag("fragments");
		}

		AdMobAdManager.Instance.SetLevelToLoad(Application.loadedLevelName);
	}

	void OnLevelWasLoaded(int levelNum) {
		fragments = GameObject.FindGameObjectsWithTag("fragments");

		// With no checkpoint requested, the stage starts fresh and all saved progress for it is
		// discarded.
		if(checkpointToLoad > 0) {
			FlurryManager.logEvent(Application.loadedLevelName+"-checkpointStart");
			StartFromCheckpoint();
		} else {
			FlurryManager.logEvent(Application.loadedLevelName+"-start");
			// clear PlayerPrefs since we are starting the level over from the beginning
			PlayerPrefs.DeleteKey(Application.loadedLevelName+"checkpoint");
			PlayerPrefs.DeleteKey(Application.loadedLevelName+"fragmentPositions");
			PlayerPrefs.DeleteKey(Application.loadedLevelName+"time");
			PlayerPrefs.DeleteKey(Application.loadedLevelName+"retries");
		}
	}

	/// <summary>
	/// Reads the saved checkpoint for the named scene, if there is one, then loads that scene;
	/// OnLevelWasLoaded there does the restoring. Without a saved key, checkpointToLoad keeps its
	/// current value.
	/// </summary>
	public static void StartFromLastCheckpoint(string level) {
		if(PlayerPrefs.HasKey(level+"checkpoint")) {
			checkpointToLoad = PlayerPrefs.GetInt(level+"checkpoint");
		}

		AutoFade.LoadLevel(level,1,0.8f,Color.black);
	}

	public void StartFromLastCheckpoint() {
		if(PlayerPrefs.HasKey(Application.loadedLevelName+"checkpoint")) {
			checkpointToLoad = PlayerPrefs.GetInt(Application.loadedLevelName+"checkpoint");
		}
		AutoFade.LoadLevel(Application.loadedLevelName,.25f,.5f,Color.black);
	}

	public void ShowAdThenStartFromLastCheckpoint() {
		levelToLoad = int.Parse(Application.loadedLevelName.Replace("stage",string.Empty));
		// GetInt returns 0 when no checkpoint is saved, which makes the later reload start from
		// the beginning.
		checkpointToLoad = PlayerPrefs.GetInt(Application.loadedLevelName+"checkpoint");

		if(!PlayerPrefs.HasKey("showAdmob")) {
			PlayerPrefs.SetInt("showAdmob",-1);
		}

		// Alternates the two ad kinds: the first call turns -1 into 0 and plays the zone video,
		// the next gives 1 and shows the interstitial, and so on.
		PlayerPrefs.SetInt("showAdmob",(PlayerPrefs.GetInt("showAdmob")+1)%2);

		if(PlayerPrefs.GetInt("showAdmob") == 1) {
			AdMobAdManager.Instance.ShowInterstitialAd();
		} else {
			ADCAdManager.ShowVideoAdByZoneKey("VideoZone1",false,false);
		}
	}

	/// <summary>
	/// Rebuilds the scene name from the static stage number, so 3 gives "stage3", and loads it at
	/// the stored checkpoint.
	/// </summary>
	public static void AdFinishedStartFromLastCheckpoint() {
		StartFromLastCheckpoint("stage"+levelToLoad);
	}

	private void StartFromCheckpoint() {
		CheckpointController[] controllers = (CheckpointController[])FindObjectsOfType(typeof(CheckpointController));
		foreach (CheckpointController c in controllers) {
			// Checkpoints below the target are only marked shown. The matching one also receives
			// the player at z 0 and this object, which keeps its own z. Higher checkpoints are
			// left alone.
			if(c.checkpointNumber < checkpointToLoad) {
				c.SetShown();
			} else if(c.checkpointNumber == checkpointToLoad) {
				c.SetShown();
				// move the player to the checkpoint object directly
				Vector3 newPos = c.transform.position;
				newPos.z = 0;
				player.position = newPos;
				player.GetComponent<JellyMesh>().SetPosition(newPos,false);
				newPos.z = transform.position.z;
				transform.position = newPos;
			} 
		}

		if(PlayerPrefs.HasKey(Application.loadedLevelName+"fragmentPositions")) {
			Vector3[] fragmentPositions = PlayerPrefsX.GetVector3Array(Application.loadedLevelName+"fragmentPositions");
			foreach(GameObject fragment in fragments) {
				foreach(Vector3 fp in fragmentPositions) {
					// A fragment within 0.5 units of any saved position counts as already
					// collected and is disabled.
					if(Vector3.Distance(fragment.transform.position,fp) < 0.5) {
						fragment.GetComponent<FragmentBallController>().DisableAndDeleteChildren();
					}
				}
			}
		}

		if(PlayerPrefs.HasKey(Application.loadedLevelName+"time")) {
			gameTime = PlayerPrefs.GetFloat(Application.loadedLevelName+"time");
		}
	}

	public GameObject[] GetFragments() {
		return fragments;
	}

	public float GetGameTime() {
		return gameTime;
	}
	
	// Update is called once per frame
	void Update() {
		//if esc is pressed
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// if game over or level clear
			if(gameOver || levelClear) {
				Exit();
			} else {
				// if not paused, pause
				if(!paused) {
					Pause();
				} else {
					Resume();
				}
			}
		}
		// fade out the stage
		if(stageShowTime >= 1.2f && stage.color.a > 0) {
			Color c = stage.color;
			c.a -= 0.01f;
			stage.color = c;
			stageName.color = c;
		} else if(stageShowTime <= 1.2f) {
			stageShowTime += Time.deltaTime;
		}
		// make the game timer tick
		if(!gameOver && !levelClear) {
			// Time.deltaTime is scaled, so the timer stops while Time.timeScale is 0 during pause.
			gameTime += Time.deltaTime;
		}
	}
	
	// Fades out text overtime
	IEnumerator FadeOut(Text t, float time) {
		Color c = t.color;
		while (time > 0.0f) {
			yield return null;
			c.a -= Time.deltaTime / time;
			t.color = c;
			time -= Time.deltaTime;
		}
	}
	
	// Activates pause menu, disables ui
	public void Pause() {
		// Ignored after game over or clear, so OnApplicationPause cannot open the pause menu over
		// those screens.
		if(!levelClear && !gameOver) {
			// Plays the first child AudioSource found as the button sound; Resume, Exit, NextStage
			// and Reload open with the same loop.
			foreach(Transform child in transform) {
				if(child.GetComponent<AudioSource>() != null) {
					child.GetComponent<AudioSource>().Play();
					break;
				}
			}

			GetComponent<BubbleMaker>().makerEnabled = false;
			paused = true;
			// Freezes scaled time, which halts the timer and the title fade in Update.
			Time.timeScale = 0;
			uiCanvas.enabled = false;
			pauseCanvas.enabled = true;
		}
	}
	
	// Resumes from pause, enables UI
	public void Resume() {
		foreach(Transform child in transform) {
			if(child.GetComponent<AudioSource>() != null) {
				child.GetComponent<AudioSource>().Play();
				break;
			}
		}
		Time.timeScale = 1;
		uiCanvas.enabled = true;
		pauseCanvas.enabled = false;
		paused = false;
		GetComponent<BubbleMaker>().makerEnabled = true;
	}
	
	// Exits game to stage select screen
	public void Exit() {
		foreach(Transform child in transform) {
			if(child.GetComponent<AudioSource>() != null) {
				child.GetComponent<AudioSource>().Play();
				break;
			}
		}

		// leaving from game over steps the ad counter back
		if(gameOver && PlayerPrefs.HasKey("lastAdShown")) {
			// Undoes the step GameOver made, so leaving from the game over screen does not count
			// toward the next ad offer.
			PlayerPrefs.SetInt("lastAdShown",(PlayerPrefs.GetInt("lastAdShown")-1)%3);
		}

		checkpointToLoad = 0;
		// Exit can be reached while paused, so normal speed is restored before loading.
		Time.timeScale = 1;
		Camera.main.GetComponent<VolumeController>().FadeOutAndStopAllAudio();
		StageSelect.skipLoad = true;
		AutoFade.LoadLevel("stageSelect",.5f,.5f,Color.black);
	}
	
	// Exit to next stage
	public void NextStage() {
		Camera.main.GetComponent<VolumeController>().FadeOutAndStopAllAudio();
		
		foreach(Transform child in transform) {
			if(child.GetComponent<AudioSource>() != null) {
				child.GetComponent<AudioSource>().Play();
				break;
			}
		}

		int nextStage = int.Parse(Application.loadedLevelName.Replace("stage",string.Empty)) + 1;
		// Stage 9 leads to the credits, because its successor number is 10.
		if(nextStage == 10) {
			AutoFade.LoadLevel("endingCredits",.5f,.5f,Color.black);
		} else {
			AutoFade.LoadLevel("stage"+nextStage,.5f,.5f,Color.black);
		}
	}
	
	// Shows game over screen and disables UI
	public void GameOver() {
		// Runs once; later calls, or a call after clear, do nothing.
		if(!levelClear && !gameOver) {
			gameOver = true;
			Camera.main.GetComponent<VolumeController>().FadeOutAndStopAllAudioExceptCamera();
			Camera.main.GetComponent<VolumeController>().FadeInAndPlayOnCamera(gameOverTrack,false);

			// the ad counter cycles through 0, 1, 2; an ad is offered at 2
			if(!PlayerPrefs.HasKey("lastAdShown")) {
				PlayerPrefs.SetInt("lastAdShown",-1);
			}
			// The counter goes -1, then 0, 1, 2, 0 and so on; DarkenScreen offers the ad only at
			// 2, so on every third game over.
			PlayerPrefs.SetInt("lastAdShown",(PlayerPrefs.GetInt("lastAdShown")+1)%3);

			// update retries
			if(!PlayerPrefs.HasKey(Application.loadedLevelName+"retries")) {
				PlayerPrefs.SetInt(Application.loadedLevelName+"retries",0);
			}
			// Per-stage retry count, cleared by Reload and by a fresh start in OnLevelWasLoaded.
			PlayerPrefs.SetInt(Application.loadedLevelName+"retries",PlayerPrefs.GetInt(Application.loadedLevelName+"retries") + 1);

			uiCanvas.enabled = false;
			
			StartCoroutine(DarkenScreen());
			
			GetComponent<BubbleMaker>().makerEnabled = false;
		}
	}
	
	// every 0.05 seconds, increase the vignetting intensity by 0.1
	private IEnumerator DarkenScreen() {
		// Intensity rises from 3 to 8 by 0.1 every 0.05 seconds, which is 50 steps or about 2.5
		// seconds. Each value is sent to this object's components through SendMessage.
		float vignetting = 3.0f;
		float vignettingMax = 8f;
		while(vignetting < vignettingMax) {
			yield return new WaitForSeconds(0.05f);
			vignetting = Mathf.Clamp(vignetting+0.1f,0,vignettingMax);
			gameObject.SendMessage("SetIntensity",vignetting);
		}
		gameOverCanvas.enabled = true;
		// The ad and no-ad options are both hidden when no checkpoint is saved.
		if(PlayerPrefs.HasKey(Application.loadedLevelName+"checkpoint")) {
			if(PlayerPrefs.GetInt("lastAdShown") == 2) {
				gameOverAd.SetActive(true);
				gameOverNoAd.SetActive(false);
			} else {
				gameOverAd.SetActive(false);
				gameOverNoAd.SetActive(true);
			}
		} else {
			gameOverAd.SetActive(false);
			gameOverNoAd.SetActive(false);
		}
	}
	
	// Shows level clear screen and disables UI
	public void LevelClear() {
		if(!levelClear) {
			levelClear = true;

			// award achievement
			Results.AwardLevelClearAchievement();

			// stop music
			Camera.main.GetComponent<VolumeController>().FadeOutAndStopAllAudioExceptCamera();

			StartCoroutine(PlayClearMusic());

			// The next load of this stage starts from the beginning.
			checkpointToLoad = 0;
			
			int nextStage = int.Parse(Application.loadedLevelName.Replace("stage",string.Empty)) + 1;
			// Only ever raises the unlocked stage: clearing stage 2 while 5 is unlocked leaves 5.
			if(!PlayerPrefs.HasKey("unlockedStage") || PlayerPrefs.GetInt("unlockedStage") < nextStage) {
				PlayerPrefs.SetInt("unlockedStage",nextStage);
			}
			
			uiCanvas.enabled = false;
			
			GetComponent<BubbleMaker>().makerEnabled = false;
			
			// hide the player's jelly body
			player.renderer.enabled = false;
			player.GetComponent<JellyMesh>().enabled = false;
			player.collider.enabled = false;
			// enable the rigidbody for the fragment
			Rigidbody rb = player.GetComponentInChildren<Rigidbody>();
			rb.isKinematic = false;
			rb.velocity = new Vector3(0,1.5f,0);
		}
	}

	private IEnumerator PlayClearMusic() {
		Camera.main.GetComponent<VolumeController>().FadeInAndPlayOnCamera(clearJingle,false);
		// The looping clear track starts only after the jingle's length has passed.
		yield return new WaitForSeconds(clearJingle.length);
		Camera.main.GetComponent<VolumeController>().FadeInAndPlayOnCamera(clearTrack,true);
	}
	
	/// <summary>
	/// Waits 4 seconds, fills in the results, then raises the canvas alpha by 0.05 per frame, so it
	/// is fully shown after about 20 frames.
	/// </summary>
	public IEnumerator WaitAndShowResults() {
		yield return new WaitForSeconds(4);
		levelClearCanvas.GetComponent<Results>().ShowResults();
		levelClearCanvas.enabled = true;
		CanvasGroup cg = levelClearCanvas.GetComponent<CanvasGroup>();
		while(cg.alpha < 1) {
			yield return null;
			cg.alpha += 0.05f;
		}
	}
	
	// reload the current scene
	public void Reload() {
		foreach(Transform child in transform) {
			if(child.GetComponent<AudioSource>() != null) {
				child.GetComponent<AudioSource>().Play();
				break;
			}
		}

		Time.timeScale = 1;
		Camera.main.GetComponent<VolumeController>().FadeOutAndStopAllAudio();
		// Clears the request and every saved progress key, as a fresh start does, so the reload
		// begins at the stage start.
		checkpointToLoad = 0;

		// delete PlayerPref checkpoint
		PlayerPrefs.DeleteKey(Application.loadedLevelName+"checkpoint");
		// also delete the saved fragment positions
		PlayerPrefs.DeleteKey(Application.loadedLevelName+"fragmentPositions");
		// delete the time too
		PlayerPrefs.DeleteKey(Application.loadedLevelName+"time");
		// clear # of retries
		PlayerPrefs.DeleteKey(Application.loadedLevelName+"retries");

		AutoFade.LoadLevel(Application.loadedLevelName,.5f,.5f,Color.black);
	}

	public bool IsPaused() {
		return paused;
	}

	public bool IsGameOver() {
		return gameOver;
	}

	public bool IsLevelClear() {
		return levelClear;
	}

	// warps the player to given co-ordinates
	public void Warp(string posString) {
		// Expects "x,y,z", for example "1.5,2,0". The player goes there exactly and this object
		// follows, keeping its own z.
		string[] pos = posString.Split(new char[] {','});
		Vector3 newPos = new Vector3(float.Parse(pos[0]),float.Parse(pos[1]),float.Parse(pos[2]));
		player.position = newPos;
		player.GetComponent<JellyMesh>().SetPosition(newPos,false);
		newPos.z = transform.position.z;
		transform.position = newPos;
	}

	// removes child fragments from fragment controllers
	public void AutoGetAllFragments() {
		foreach(GameObject f in fragments) {
			// Disables every fragment as if it had been collected.
			f.GetComponent<FragmentBallController>().DisableAndDeleteChildren();
		}
	}

	public void OnApplicationPause(bool paused) {
		// Unity calls this both when the app goes to the background and when it returns. Only
		// going to the background pauses, and returning leaves the pause menu open.
		if(paused) {
			Pause();
		}
	}
}
