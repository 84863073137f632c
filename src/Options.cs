/*
 * Backs the options screen: Start copies stored volume, language and quality settings from
 * PlayerPrefs into the sliders and toggle groups and writes two share images to the persistent
 * data folder, while the public methods, called from the UI, write changes back to PlayerPrefs.
 * Volume changes are pushed at once to every AudioSource in the scene, ShareToFacebook sends the
 * images Start wrote, and LoadStageSelect sets StageSelect.skipLoad so the stage screen opens
 * without its intro.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class Options : MonoBehaviour {

    public Slider bgmSlider;
    public Slider seSlider;
    public GameObject languageOptions;
    public GameObject qualityOptions;

    public GameObject googlePlayButton;

    public GameObject gameCenterButton;

    public Texture2D shareImage;

    public Texture2D shareImageJa;
	// Use this for initialization
	void Start () {
        googlePlayButton.SetActive(true);

        if (PlayerPrefs.HasKey("bgmVolume"))
        {
            bgmSlider.value = PlayerPrefs.GetFloat("bgmVolume");
        }
        if (PlayerPrefs.HasKey("seVolume"))
        {
            seSlider.value = PlayerPrefs.GetFloat("seVolume");
        }
        if (PlayerPrefs.HasKey("language"))
        {
            // Toggles are matched to the stored language by GameObject name, so each one under
            // languageOptions must be named with the code SetLanguage stores; a value matching
            // none leaves every toggle off.
            Toggle[] toggles = languageOptions.GetComponentsInChildren<Toggle>();
            foreach (Toggle t in toggles)
            {
                if (t.gameObject.name == PlayerPrefs.GetString("language"))
                {
                    t.isOn = true;
                }
                else
                {
                    t.isOn = false;
                }
            }
        }
        // Defaulting to "high" means the toggle with that name starts checked on a first visit.
        if (!PlayerPrefs.HasKey("quality"))
        {
            PlayerPrefs.SetString("quality", "high");
        }
        Toggle[] qualityToggles = qualityOptions.GetComponentsInChildren<Toggle>();
        foreach (Toggle t in qualityToggles)
        {
            if (t.gameObject.name == PlayerPrefs.GetString("quality"))
            {
                t.isOn = true;
            }
            else
            {
                t.isOn = false;
            }
        }

        // write share images into persistent path
        if (!File.Exists(Application.persistentDataPath + "/sunken-star.png"))
        {
            File.WriteAllBytes(Application.persistentDataPath + "/sunken-star.png", shareImage.EncodeToPNG());
        }
        // The English image above is written only when the file is missing, whereas the Japanese
        // one is rewritten on every visit; ShareToFacebook picks between these two paths.
        File.WriteAllBytes(Application.persistentDataPath + "/sunken-star-ja.png", shareImageJa.EncodeToPNG());
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown (KeyCode.Escape))
        {
            // Escape does not set StageSelect.skipLoad, so the stage screen plays its intro,
            // unlike LoadStageSelect.
            AutoFade.LoadLevel("stageSelect", 0.5f, 0.5f, Color.black);
        }
	}

    /// <summary>
    /// Sets the BGM volume.
    /// </summary>
    public void SetBGM(float vol)
    {
        // The value is stored first, then every AudioSource found gets its volume recomputed by
        // VolumeController.VolumeForClip; vol itself is never assigned to a source.
        PlayerPrefs.SetFloat("bgmVolume", vol);
        AudioSource[] audiosources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource a in audiosources)
        {
            a.volume = VolumeController.VolumeForClip(a);
        }
    }

    /// <summary>
    /// Sets the SE volume.
    /// </summary>
    public void SetSE(float vol)
    {
        // Same flow as SetBGM, under the seVolume key.
        PlayerPrefs.SetFloat("seVolume", vol);
        AudioSource[] audiosources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource a in audiosources)
        {
            a.volume = VolumeController.VolumeForClip(a);
        }
    }
    /// <summary>
    /// Sets the language.
    /// </summary>
    public void SetLanguage(string lang)
    {
        Localizer.SetLanguage(lang);
        PlayerPrefs.SetString("language", lang);
    }
    /// <summary>
    /// Sets the quality.
    /// </summary>
    public void SetQuality(string quality)
    {
        PlayerPrefs.SetString("quality", quality);
    }

    /// <summary>
    /// Loads the stage select screen
    /// </summary>
    public void LoadStageSelect()
    {
        // StageSelect.Start shows its canvases at once when this is set and clears it again.
        StageSelect.skipLoad = true;
        AutoFade.LoadLevel("stageSelect", 0.5f, 0.5f, Color.black);
    }

    /// <summary>
    /// Deletes all player preferences.
    /// </summary>
    public void DeletePrefs()
    {
        // Removing every key includes firstPlay, so TitleScreen treats the next launch as a first
        // play and sends the player into stage1.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Unlocks all stages
    /// </summary>
    public void UnlockStages()
    {
        // Nine is the highest stage number StageButtonManager and StageSelect handle, so every
        // stage button opens.
        PlayerPrefs.SetInt("unlockedStage", 9);
    }

    /// <summary>
    /// Shares the game to social networks
    /// </summary>
    public void ShareToFacebook()
    {
        FlurryManager.logEvent("share");
        string text;
        string subject = string.Empty;
        string img = Application.persistentDataPath + "/sunken-star.png";
        // GetString returns an empty string for a missing key, so a player who never chose a
        // language gets the English text and image.
        if (PlayerPrefs.GetString("language").Equals("ja"))
        {
            text = "バブルの浮力を使う深海のアクションゲーム「沈んだ星」をやってみてください！";
            img = Application.persistentDataPath + "/sunken-star-ja.png";
        }
        else
        {
            text = "Try playing 'sunken star', an underwater action game";
        }
        SocialConnector.Share(text, subject, img);
    }

    public void LoginToGooglePlay()
    {
        // When not signed in, the achievements UI opens only if authentication succeeds; a failed
        // attempt shows nothing.
        if (!Social.localUser.authenticated)
        {
            Debug.Log("no authenticated");
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
            });
        }
        else
        {
            Debug.Log("authenticated");
            Social.ShowAchievementsUI();
        }

    }
}
