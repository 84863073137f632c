/*
 * Runs the stage-select scene: stages sit side by side on one canvas, and horizontal swipes step a
 * fractional scroll position that Scroll turns into a stage number, sliding the canvas to center
 * that stage and fading the background to its color. Start either plays a drop-in for the last
 * played stage through MoveDown or, when skipLoad was set by the options screen, shows everything
 * at once; both paths end with loaded set to true, which gates swipes and level loading. Tapping
 * the centered stage's button calls LoadLevel, which asks about a saved checkpoint or fades the
 * screen out and loads the stage scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class StageSelect : MonoBehaviour
{

    // all canvases
    public Canvas stageSelectCanvas;
    public Canvas continueCanvas;
    public Canvas stageSelectButtonCanvas;

    public Transform blurPanel;
    public Sprite activeButton;

    public Transform audioTransform;

    public GameObject stageBackground;
    public Material stageSelect;
    public Material[] stageMaterials;


    /// <summary>
    /// Swipe start point on backPlane; Vector3.zero means no swipe is being tracked, so drags are
    /// compared only after a fresh press.
    /// </summary>
    private Vector3 startPos = Vector3.zero;
    private Plane backPlane;
    /// <summary>
    /// Handle of the running SwitchColor so Scroll can stop it before starting the next fade.
    /// </summary>
    private IEnumerator currentCoroutine;

    // variable to keep track of which stage is the current stage (starts at zero)
    private float scrollPos;
    // Stage scroll variables
    private float xMin = 11.2f;
    /// <summary>
    /// Canvas x for stage n is xMin - diff * (n - 1); stage 3 gives 11.2 - 5.6 = 5.6.
    /// </summary>
    private float diff = 2.8f;
    /// <summary>
    /// Number of stages that can be scrolled to; Start replaces the 9 with the unlocked count.
    /// Being a float, it makes 1 / stageCount and scrollPos * stageCount float arithmetic.
    /// </summary>
    private float stageCount = 9;

    // did the user load this from the stage select?
    public static bool skipLoad;

    // has the scene loaded?
    private bool loaded;

    // check if should load from beginning or checkpoint
    private static int levelToLoad = 0;

    // Use this for initialization
    void Start()
    {
        int unlockedStage = 1;
        if (PlayerPrefs.HasKey("unlockedStage"))
        {
            unlockedStage = PlayerPrefs.GetInt("unlockedStage");
        }
        // An unlockedStage of 12 gives 9, and 0 gives 1.
        stageCount = (Mathf.Clamp(unlockedStage, 1, 9));

        // The plane z = 0 (normal along z through the origin); touch rays are intersected with it
        // to measure swipes.
        backPlane = new Plane(new Vector3(0, 0, 1), Vector3.zero);

        // for first load, set background color
        stageBackground.GetComponent<Renderer>().material.color = stageMaterials[0].color;

        // if have played this game before, show last played stage selected
        int currentStage = 1;
        if (PlayerPrefs.HasKey("lastStagePlayed"))
        {
            currentStage = PlayerPrefs.GetInt("lastStagePlayed");
            // Inverse of Scroll's floor(position * stageCount): last stage 3 with 5 unlocked gives
            // 0.4, and 0.4 * 5 = 2 selects stage 3.
            scrollPos = (currentStage - 1) / stageCount;

            // swipe to current stage
            Scroll(scrollPos);

            Button[] buttons = stageSelectButtonCanvas.GetComponentsInChildren<Button>();
            foreach (Button b in buttons)
            {
                // int.Parse requires every button under this canvas to be named with an integer.
                if (int.Parse(b.name) == PlayerPrefs.GetInt("lastStagePlayed"))
                {
                    // load button sprite
                    b.image.sprite = activeButton;

                    // resize button to 280x280
                    b.GetComponent<RectTransform>().sizeDelta = new Vector2(280, 280);
                    // move underneath children up
                    RectTransform[] btnImagesPosition = b.transform.GetComponentsInChildren<RectTransform>();
                    foreach (RectTransform p in btnImagesPosition)
                    {
                        Vector3 vec = p.anchoredPosition3D;
                        // Children laid out at y -40 are raised by 40 to fit the enlarged 280x280
                        // button; the button's own RectTransform is part of this list too.
                        if (vec.y == -40)
                        {
                            p.anchoredPosition3D += new Vector3(0, 40, 0);
                        }
                    }
                }
            }
        }

        // Intro path: the scroll and stage image start 5 units higher with their texts
        // transparent, and MoveDown brings them down to y 0.5, then fades in the rest and sets
        // loaded.
        if (!skipLoad)
        {
            // fade the items on
            Transform scroll = GameObject.Find(currentStage.ToString()).transform;
            scroll.GetComponent<CanvasGroup>().alpha = 1;

            Text[] texts = scroll.GetComponentsInChildren<Text>();
            foreach (Text t in texts)
            {
                Color c = t.color;
                c.a = 0;
                t.color = c;
            }

            // move in image
            Transform stage = GameObject.Find("stage" + currentStage.ToString()).transform;
            stage.GetComponent<Renderer>().enabled = true;

            // move them slightly higher first
            scroll.position += new Vector3(0, 5, 0);
            stage.position += new Vector3(0, 5, 0);
            StartCoroutine(MoveDown(currentStage, 0.5f, false));
        }
        else
        {
            // Cleared so a later entry that does not set it again plays the intro.
            skipLoad = false;
            CanvasGroup sscg = stageSelectCanvas.GetComponent<CanvasGroup>();
            CanvasGroup ccg = continueCanvas.GetComponent<CanvasGroup>();
            CanvasGroup bcg = stageSelectButtonCanvas.GetComponent<CanvasGroup>();
            sscg.alpha = 1.0f;
            ccg.alpha = 1.0f;
            bcg.alpha = 1.0f;

            CanvasGroup[] bcgs = bcg.GetComponentsInChildren<CanvasGroup>();
            foreach (CanvasGroup c in bcgs)
            {
                c.alpha = 1.0f;
            }

            foreach (Transform stage in stageSelectButtonCanvas.transform)
            {
                // Only images up to the unlocked count are shown; the part of the name after
                // "stage" must parse as an integer.
                if (stage.name.StartsWith("stage") && int.Parse(stage.name.Replace("stage", string.Empty)) <= stageCount)
                {
                    stage.GetComponent<Renderer>().enabled = true;
                }
            }

            // enable all buttons
            Button[] buttons = stageSelectButtonCanvas.GetComponentsInChildren<Button>();
            foreach (Button button in buttons)
            {
                button.interactable = true;
            }

            loaded = true;
        }
    }

    /// <summary>
    /// Lowers the main camera by 3 units per second, one step per frame, until it is at or below y
    /// 0.5.
    /// </summary>
    IEnumerator DropCamera()
    {

        Vector3 cp = Camera.main.transform.position;
        while (Camera.main.transform.position.y > 0.5f)
        {
            yield return null;
            cp.y -= Time.deltaTime * 3;
            Camera.main.transform.position = cp;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AutoFade.LoadLevel("titleScreen", 0.5f, 0.5f, Color.black);
        }

        // Input is ignored until the intro or the skip path finishes, and again once a level load
        // begins.
        if (loaded)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                float d = 0;
                // If the ray misses the plane, startPos stays zero and the drag is not tracked.
                if (backPlane.Raycast(ray, out d))
                {
                    startPos = ray.GetPoint(d);
                }
            }
            else if ((startPos != Vector3.zero) && Input.GetMouseButton(0))
            {
                float startScroll = Mathf.Clamp((scrollPos) * stageCount, 0, stageCount - 1);
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                float d = 0;
                if (backPlane.Raycast(ray, out d))
                {
                    Vector3 mobilePos = ray.GetPoint(d);
                    Vector3 dist = mobilePos - startPos;
                    // A drag counts as a swipe only after moving more than 1 unit on the plane and
                    // mostly sideways, with the horizontal part over twice the vertical part.
                    if (dist.magnitude > 1 && Mathf.Abs(dist.x) > Mathf.Abs(dist.y * 2))
                    {
                        // This local diff hides the spacing field; one step is 1 / stageCount, 0.2
                        // with 5 stages.
                        float diff = 1 / stageCount;
                        // Dragging left advances to the next stage, dragging right goes back.
                        if (dist.x < 0)
                        {
                            scrollPos += diff;
                        }
                        else
                        {
                            scrollPos -= diff;
                        }
                        // With 9 stages the bound 0.9 gives floor(8.1) = 8, stage 9; with fewer
                        // stages Scroll's own clamp to stageCount - 1 keeps the stage in range.
                        scrollPos = Mathf.Clamp(scrollPos, 0, 0.9f);
                        Scroll(scrollPos);
                        // Clearing the start point means one swipe moves at most one stage; a new
                        // press is needed for the next step.
                        startPos = Vector3.zero;
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                startPos = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Shifts selected stage to center based on given position
    /// </summary>
    /// <param name="position">Position.</param>
    public void Scroll(float position)
    {
        // Position 0.4 with 5 stages gives floor(2) = 2, so stage 3.
        int stage = ((int)Mathf.Clamp(Mathf.Floor(position * stageCount), 0, stageCount - 1)) + 1;
        GameObject newStage = GameObject.Find(stage.ToString());
        Material background = stageSelect;
        // The stageSelect material is the fallback when no object is named with the stage number.
        if (stage >= 1 && stage <= 9 && newStage != null)
        {
            background = stageMaterials[stage - 1];
        }
        // Stopping the previous fade keeps two coroutines from writing the background color at
        // once.
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
        }
        currentCoroutine = SwitchColor(background.color);
        StartCoroutine(currentCoroutine);
        Vector3 newPos = new Vector3(xMin - diff * (stage - 1), stageSelectButtonCanvas.transform.position.y, stageSelectButtonCanvas.transform.position.z);
        stageSelectButtonCanvas.transform.position = newPos;
    }

    IEnumerator SwitchColor(Color c)
    {
        Color currentColor = stageBackground.GetComponent<Renderer>().material.color;
        float diff = 0.005f;
        // Each frame the color moves a fraction Time.deltaTime * 5 of the remaining gap, and the
        // loop ends when every RGB channel is within 0.005; alpha is not part of the test.
        while (Mathf.Abs(currentColor.r - c.r) > diff ||
            Mathf.Abs(currentColor.g - c.g) > diff ||
            Mathf.Abs(currentColor.b - c.b) > diff)
        {
            yield return null;
            currentColor = Color.Lerp(currentColor, c, Time.deltaTime * 5);
            stageBackground.GetComponent<Renderer>().material.color = currentColor;
        }
    }

    /// <summary>
    /// Loads the level.
    /// </summary>
    /// <param name="level">Level.</param> 
    public void LoadLevel(int level)
    {
        // Same zero-based stage index as Scroll computes, so only the centered stage's button gets
        // past the check below.
        float stage = ((int)Mathf.Clamp(Mathf.Floor(scrollPos * stageCount), 0, stageCount - 1));
        // don't start the level if currently transitioning between stages
        if (level - 1 != stage)
        {
            return;
        }
        // Stored before the checkpoint question, so the next visit to this screen centers on this
        // stage.
        PlayerPrefs.SetInt("lastStagePlayed", level);

        // check if last checkpoint exists
        if (PlayerPrefs.HasKey("stage" + level.ToString() + "checkpoint"))
        {
            // check with player if continuing from checkpoint or restarting the level
            stageSelectCanvas.enabled = false;
            // levelToLoad is static; ContinueLevelFromCheckPoint or StartLevelFromBeginning read
            // it once the player answers.
            continueCanvas.enabled = true;
            blurPanel.gameObject.SetActive(true);
            // set level to load in query
            levelToLoad = level;
        }
        else
        {
            // correct stage selected, start level
            StartCoroutine(LoadLevel(level, false));
        }
    }

    /// <summary>
    /// Exit sequence: sinks the chosen stage, fades everything else, waits a second, fades audio,
    /// then loads the stage either from its checkpoint through GameController or from the start
    /// through AutoFade.
    /// </summary>
    IEnumerator LoadLevel(int level, bool continueFromCheckpoint)
    {
        // Only one load runs, and swipes and taps are ignored from here on.
        if (!loaded)
        {
            yield break;
        }
        loaded = false;

        audioTransform.GetComponent<AudioSource>().Play();
        // Exit motion: MoveDown destroys the scroll's children and shrinks scroll and image while
        // they sink to y -40.
        StartCoroutine(MoveDown(level, -40, true));
        CanvasGroup sscg = stageSelectCanvas.GetComponent<CanvasGroup>();
        CanvasGroup ccg = continueCanvas.GetComponent<CanvasGroup>();

        List<CanvasGroup> bcgs = new List<CanvasGroup>();
        foreach (Transform stage in stageSelectButtonCanvas.transform)
        {
            // remove all stage motifs except this one
            if (stage.name.StartsWith("stage") && stage.name != "stage" + level.ToString())
            {
                stage.GetComponent<Renderer>().enabled = false;
            }
            // Every other stage's CanvasGroup fades along with the two canvases; the chosen stage
            // is left to the exit motion.
            if ((stage.name != level.ToString()) && stage.GetComponent<CanvasGroup>())
            {
                bcgs.Add(stage.GetComponent<CanvasGroup>());
            }
        }

        // At 0.05 per frame the fade takes about 20 frames.
        while (stageSelectCanvas.GetComponent<CanvasGroup>().alpha > 0)
        {
            yield return null;
            sscg.alpha -= 0.05f;
            ccg.alpha -= 0.05f;

            foreach (CanvasGroup c in bcgs)
            {
                c.alpha -= 0.05f;
            }
        }

        yield return new WaitForSeconds(1);
        // start fading out ambience
        Camera.main.GetComponent<VolumeController>().FadeOutAndStopAllAudio();

        // load this level from checkpoint if specified
        if (continueFromCheckpoint)
        {
            GameController.StartFromLastCheckpoint("stage" + level.ToString());
        }
        else
        {
            AutoFade.LoadLevel("stage" + level, 1.0f, 0.8f, Color.black);
        }

        // While the scene load proceeds, the camera eases toward y -5, covering a fraction
        // Time.deltaTime * 0.5 of the remaining distance each frame.
        Vector3 target = Camera.main.transform.position;
        target.y = -5;
        while (Camera.main.transform.position.y > target.y)
        {
            yield return null;
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, target, Time.deltaTime * 0.5f);
        }
    }

    IEnumerator MoveDown(int level, float yPosition, bool exitMovement)
    {
        // Both objects are looked up by name, so stage n needs one GameObject named n and one
        // named "stage" + n.
        Transform scroll = GameObject.Find(level.ToString()).transform;
        Transform stage = GameObject.Find("stage" + level.ToString()).transform;
        // delete all child texts
        if (exitMovement)
        {
            foreach (Transform child in scroll)
            {
                Destroy(child.gameObject);
            }
        }

        Vector3 scrollPos = scroll.position;
        Vector3 stagePos = stage.position;
        Vector3 scrollScaleDiff = new Vector3(0.0035f, 0.0035f, 0.0035f);
        // The image's shrink step is the scroll's step times the image's x scale, so an image at
        // scale 2 loses 0.007 per frame.
        Vector3 stageScaleDiff = scrollScaleDiff * stage.localScale.x;
        // Both sink 2 units per second until the scroll reaches yPosition; positions are kept in
        // locals, so any other change to them during the move is overwritten.
        while (scroll.position.y > yPosition)
        {
            yield return null;
            scrollPos.y -= (Time.deltaTime * 2);
            stagePos.y -= (Time.deltaTime * 2);
            scroll.position = scrollPos;
            stage.position = stagePos;
            // take curve in
            if (exitMovement)
            {
                scroll.localScale -= scrollScaleDiff;
                stage.localScale -= stageScaleDiff;
            }
        }

        // after movement
        if (!exitMovement)
        {
            CanvasGroup sscg = stageSelectCanvas.GetComponent<CanvasGroup>();
            CanvasGroup ccg = continueCanvas.GetComponent<CanvasGroup>();
            List<CanvasGroup> bcgs = new List<CanvasGroup>();
            foreach (Transform stagepict in stageSelectButtonCanvas.transform)
            {
                if ((stagepict.name != level.ToString()) && stagepict.GetComponent<CanvasGroup>())
                {
                    bcgs.Add(stagepict.GetComponent<CanvasGroup>());
                }
            }

            // Canvases, the other stage groups and the scroll's texts (set transparent in Start)
            // gain 0.05 alpha per frame until the stage-select group reaches 1.
            while (sscg.alpha < 1)
            {
                yield return null;
                sscg.alpha += 0.05f;
                ccg.alpha += 0.05f;

                foreach (CanvasGroup c in bcgs)
                {
                    c.alpha += 0.05f;
                }

                Text[] bsts = scroll.GetComponentsInChildren<Text>();
                foreach (Text bt in bsts)
                {
                    Color btc = bt.color;
                    btc.a += 0.05f;
                    bt.color = btc;
                }
            }

            foreach (Transform stagepict in stageSelectButtonCanvas.transform)
            {
                // The other unlocked stage images appear only after the intro; the current one was
                // shown in Start.
                if (stagepict.name.StartsWith("stage") && stagepict.name != "stage" + level.ToString() && int.Parse(stagepict.name.Replace("stage", string.Empty)) <= stageCount)
                {
                    stagepict.GetComponent<Renderer>().enabled = true;
                }
            }

            // enable all buttons
            Button[] buttons = stageSelectButtonCanvas.GetComponentsInChildren<Button>();
            foreach (Button button in buttons)
            {
                button.interactable = true;
            }

            loaded = true;
        }
    }

    public void ContinueLevelFromCheckPoint()
    {
        // Both answers reuse the level LoadLevel stored when the question was shown.
        StartCoroutine(LoadLevel(levelToLoad, true));
    }

    public void StartLevelFromBeginning()
    {
        StartCoroutine(LoadLevel(levelToLoad, false));
    }

    public void LoadOptions()
    {
        AutoFade.LoadLevel("options", 0.5f, 0.5f, Color.black);
    }
}
