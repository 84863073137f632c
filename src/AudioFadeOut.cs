/*
 * Fades a music source in or out as the player crosses this object's collider bounds, which Update
 * polls each frame. Depending on startAudioOnEnterStopOnExit, either entering starts the music
 * from silence and leaving fades it out and stops it, or entering fades it to silence and leaving
 * brings it back. Only one fade coroutine is held at a time, and each crossing stops the previous
 * one so two fades never pull the volume in opposite directions.
 */
using System;
using UnityEngine;
using System.Collections;

public class AudioFadeOut : MonoBehaviour
{
	public Transform musicSource;
	public bool startAudioOnEnterStopOnExit;
	AudioSource audioSource;
	IEnumerator coroutine;
	GameController gc;
	Transform player;
	/// <summary>
	/// Starts true, so if the player begins outside the bounds, the first Update runs Exit.
	/// </summary>
	bool previousState = true;
	
	// Use this for initialization
	void Start ()
	{
		audioSource = musicSource.GetComponent<AudioSource>();
		gc = Camera.main.GetComponent<GameController>();
		player = GameObject.Find("playerSoft").transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		bool currentState = collider.bounds.Contains(player.position);
		
		if(currentState != previousState) {
			if(currentState) {
				Enter();
			} else {
				Exit();
			}
			
			previousState = currentState;
		}
	}
	
	// Entering music area
	void Enter()
	{
		if(!gc.IsGameOver() && !gc.IsLevelClear()) {
			if(coroutine != null)
				StopCoroutine(coroutine);
			
			if(startAudioOnEnterStopOnExit) {
				audioSource.volume = 0f;
				audioSource.Play();
				
				coroutine = FadeIn(audioSource);
				StartCoroutine(coroutine);
			} else {
				coroutine = FadeOut(audioSource, false);
				StartCoroutine(coroutine);
			}
		}
	}
	
	// Exiting music area
	void Exit()
	{
		if(!gc.IsGameOver() && !gc.IsLevelClear()) {
			if(coroutine != null)
				StopCoroutine(coroutine);
			
			if(startAudioOnEnterStopOnExit) {
				coroutine = FadeOut(audioSource, true);
				StartCoroutine(coroutine);
			} else {
				coroutine = FadeIn(audioSource);
				StartCoroutine(coroutine);
			}
		}
	}
	
	IEnumerator FadeOut(AudioSource a, bool stop)
	{
		while(a.volume > 0) {
			yield return null;
			
			if(a == null) {
				yield break;
			}
				
			// Steps 0.005 per frame, so fading from volume 1 takes 200 frames; with stop false the
			// source keeps playing at zero volume.
			a.volume -= 0.005f;
		}
		
		if(stop) {
			a.Stop();
		}
	}
	
	IEnumerator FadeIn(AudioSource a)
	{
		float targetVolume = VolumeController.VolumeForClip(a);
		
		while(a.volume < targetVolume) {
			yield return null;
			
			if(a == null) {
				yield break;
			}
			
			a.volume += 0.005f;
		}
	}
}
