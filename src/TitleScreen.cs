/*
 * Title scene: after Play Games setup and a sign-in prompt on early launches, the tap hint pulses
 * until the first tap. The tap fades both texts, drops the star objects partway through the fade,
 * lowers the camera and, 1.5 s later, loads stage1 on a first play or the stage select otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms.GameCenter;

public class TitleScreen : MonoBehaviour
{

    public GameObject blurPlane;
    public Text title;
    public Text tapMessage;

    private bool firstPlay = false;
    private bool mousePressed = false;


    /// <summary>
    /// Upper alpha of the pulse; Update swaps the target between this and 0.
    /// </summary>
    private float tapTargetAlpha = 0.7058824f;
    /// <summary>
    /// Working copy of tapMessage's color; Update changes its alpha and writes it back.
    /// </summary>
    private Color c;

    void Awake()
    {
        // try setting 45 FPS
        Application.targetFrameRate = 45;
    }
    // Use this for initialization
    void Start()
    {
        c = tapMessage.color;

        // Use Google Play service
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        // change timing
        if (!PlayerPrefs.HasKey("popupLoginShown") || PlayerPrefs.GetInt("popupLoginShown") == 0)
        {
            // The flag is set in the callback whatever the outcome, so the automatic prompt stops
            // once an attempt completes.
            if (!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate((bool success) =>
                    {
                        PlayerPrefs.SetInt("popupLoginShown", 1);
                    });
            }
        }

        // A missing key or any nonzero value counts as a first play: all prefs are wiped, the flag
        // is set to 0, and WaitAndLoad sends the player to stage1.
        if (!PlayerPrefs.HasKey("firstPlay") || PlayerPrefs.GetInt("firstPlay") != 0)
        {
            firstPlay = true;
            PlayerPrefs.DeleteAll();
            // don't show this message on first play next time
            PlayerPrefs.SetInt("firstPlay", 0);
        }

        // Ad management script
        ADCAdManager.Instance.ConfigureADCPlugin();

        // from Google AdMob: for android
        AdMobAdManager.Instance.SetLevelToLoad("");
    }

    private static void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated, checking achievements");
            GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    // Update is called once per frame
    void Update()
    {

        // quit on back button
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        // play tap to begin tapping animation
        if (!mousePressed)
        {
            // Because the Lerp factor is divided by the remaining gap, alpha moves a steady
            // Time.deltaTime * 0.3 per frame; from 0.7 to within 0.05 of 0 takes about 2.2 s, and
            // then the target flips.
            if (Mathf.Abs(c.a - tapTargetAlpha) < 0.05f)
            {
                tapTargetAlpha = tapTargetAlpha == 0 ? 0.7058824f : 0;
            }
            else
            {
                c.a = Mathf.Lerp(c.a, tapTargetAlpha, Time.deltaTime * (0.3f / Mathf.Abs(c.a - tapTargetAlpha)));
                tapMessage.color = c;
            }
        }

        // detect whether mouse is clicked
        if (Input.GetMouseButtonDown(0) && !mousePressed)
        {
            // mousePressed stops the pulse and lets the tap start FadeText only once.
            mousePressed = true;
            StartCoroutine(FadeText());
        }

    }

    IEnumerator FadeText()
    {

        bool dropped = false;
        Color t;
        // Both texts lose 0.05 alpha per frame until both are at or below zero.
        while (title.color.a > 0 || tapMessage.color.a > 0)
        {
            yield return null;

            t = title.color;
            t.a -= 0.05f;
            title.color = t;
            // drop the star according to title fade out
            if (t.a < 0.3f && !dropped)
            {
                dropped = true;
                DropStar();
            }

            t = tapMessage.color;
            t.a -= 0.05f;
            tapMessage.color = t;
        }

        yield return new WaitForSeconds(0.2f);

        FlurryManager.logEvent("start");

        StartCoroutine(DropCamera());
        StartCoroutine(WaitAndLoad());
    }
    void DropStar()
    {
        // start falling
        Rigidbody[] stars = FindObjectsOfType<Rigidbody>();
        // Every kinematic Rigidbody in the scene is released with gravity and a starting velocity
        // of (0.2, -4, 0); bodies that are already dynamic are left alone.
        foreach (Rigidbody r in stars)
        {
            if (r.isKinematic)
            {
                r.isKinematic = false;
                r.useGravity = true;
                r.velocity = new Vector3(0.2f, -4, 0);
            }
        }
    }

    IEnumerator DropCamera()
    {

        yield return new WaitForSeconds(0.4f);
        Vector3 cp = Camera.main.transform.position;
        // After 0.4 s the camera descends 1 unit per second until it is at or below y -15.
        while (Camera.main.transform.position.y > -15)
        {
            yield return null;
            cp.y -= Time.deltaTime;
            Camera.main.transform.position = cp;
        }
    }

    IEnumerator WaitAndLoad()
    {

        yield return new WaitForSeconds(1.5f);
        // load tutorial level for first play
        if (firstPlay)
        {
            // stop ambience audio before loading scene
            Camera.main.GetComponent<VolumeController>().FadeOutAndStopAllAudio();
            // Ambience is faded only on the stage1 path.
            AutoFade.LoadLevel("stage1", 2.0f, 0.8f, Color.black);
        }
        else
        {
            AutoFade.LoadLevel("stageSelect", 2.0f, 0.8f, Color.black);
        }
    }

}
