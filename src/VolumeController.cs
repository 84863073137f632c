/*
 * Sets every AudioSource's volume from two stored preferences, chosen by clip name prefix, and
 * fades sources out or swaps the camera's clip with a fade. Start seeds defaults and applies
 * volumes; the fade methods start per-source coroutines that step volume once per frame.
 */
using UnityEngine;
using System.Collections;

public class VolumeController : MonoBehaviour
{
    void Start()
    {
        // Defaults of 0.6 are written only when a key is absent, so saved settings are kept.
        if (!PlayerPrefs.HasKey("bgmVolume"))
        {
            PlayerPrefs.SetFloat("bgmVolume", 0.6f);
        }
        if (!PlayerPrefs.HasKey("seVolume"))
        {
            PlayerPrefs.SetFloat("seVolume", 0.6f);
        }
        foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>())
        {
            a.volume = VolumeForClip(a);
        }
    }

    public void FadeOutAndStopAllAudio()
    {
        foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>())
        {
            StartCoroutine(FadeOutAndStop(a));
        }
    }

    public void FadeOutAndStopAllAudioExceptCamera()
    {
        foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>())
        {
            // Only a source on the camera's own transform is skipped; one on a child object still
            // fades.
            if (a.transform != Camera.main.transform)
            {
                StartCoroutine(FadeOutAndStop(a));
            }
        }
    }

    public void FadeInAndPlayOnCamera(AudioClip c, bool repeat)
    {
        StartCoroutine(FadeOutChangeFadeIn(Camera.main.GetComponent<AudioSource>(), c, repeat));
    }

    IEnumerator FadeOutChangeFadeIn(AudioSource a, AudioClip c, bool loop)
    {
        while (a.volume > 0f)
        {
            // The null check ends the coroutine if the source was destroyed during the wait; at
            // 0.01 per frame, a fade from 0.6 takes about 60 frames.
            yield return null;
            if (a == null)
            {
                yield break;
            }
            a.volume -= 0.01f;
        }
        a.Stop();
        a.loop = loop;
        a.clip = c;
        a.Play();
        float targetVolume = VolumeForClip(a);
        while (a.volume < targetVolume)
        {
            yield return null;
            if (a == null)
            {
                yield break;
            }
            // Rising 0.05 per frame can overshoot, so the volume is set exactly to the target
            // afterwards.
            a.volume += 0.05f;
        }
        a.volume = targetVolume;
    }

    IEnumerator FadeOutAndStop(AudioSource a)
    {
        while (a.volume > 0f)
        {
            yield return null;
            if (a == null)
            {
                yield break;
            }
            a.volume -= 0.01f;
        }
        a.Stop();
        // Restoring the stored level after stopping leaves the source ready for its next Play.
        a.volume = VolumeForClip(a);
    }

    public static float VolumeForClip(AudioSource a)
    {
        if (a.clip == null)
        {
            return 0f;
        }
        if (a.clip.name.StartsWith("ss_bgm"))
        {
            return PlayerPrefs.GetFloat("bgmVolume");
        }
        if (a.clip.name.StartsWith("ss_se"))
        {
            return PlayerPrefs.GetFloat("seVolume");
        }
        // "ss_me" clips share the sound-effect volume.
        if (a.clip.name.StartsWith("ss_me"))
        {
            return PlayerPrefs.GetFloat("seVolume");
        }
        // Sources with no clip, or a clip whose name matches no prefix, are muted.
        return 0f;
    }
}
