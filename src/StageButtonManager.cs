/*
 * Sets up the stage-select buttons from saved progress: buttons named "1" to "9" above the
 * unlocked stage are hidden, unlocked ones with a saved score get a five-character star row, and
 * direct children named "stage1" to "stage9" beyond the unlocked stage have their renderer turned
 * off.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageButtonManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Without a saved value only stage 1 is open.
        int unlockedStage = 1;
        if (PlayerPrefs.HasKey("unlockedStage"))
        {
            unlockedStage = PlayerPrefs.GetInt("unlockedStage");
        }

        Button[] buttons = transform.GetComponentsInChildren<Button>();
        foreach (Button b in buttons)
        {
            for (int i = 1; i < 10; i++)
            {
                // Only buttons named exactly with a digit from 1 to 9 are touched; other buttons
                // are left as they are.
                if (b.name.Equals(i.ToString()))
                {
                    // activate the stage button only if its level has been reached
                    if (i <= unlockedStage)
                    {
                        // display stars based on score
                        if (PlayerPrefs.HasKey("stage" + b.name + "stars"))
                        {
                            string stars = string.Empty;
                            // Filled stars for the saved count, then empty ones up to five; a
                            // count of 3 gives "★★★☆☆".
                            for (int s = 0; s < PlayerPrefs.GetInt("stage" + b.name + "stars"); s++)
                            {
                                stars += "★";
                            }
                            for (int s = 0; s < 5 - PlayerPrefs.GetInt("stage" + b.name + "stars"); s++)
                            {
                                stars += "☆";
                            }
                            Text[] texts = b.GetComponentsInChildren<Text>();
                            foreach (Text t in texts)
                            {
                                // The row goes into every child Text that is still empty, so the
                                // label meant for stars must start with no text.
                                if (t.text == string.Empty)
                                {
                                    t.text = stars;
                                }
                            }
                        }
                    }
                    else
                    {
                        b.gameObject.SetActive(false);
                    }

                }
            }
        }

        // Iterating a Transform visits direct children only, unlike the GetComponentsInChildren
        // search above.
        foreach (Transform t in transform)
        {
            // show stage images only for unlocked stages
            for (int i = 1; i < 10; i++)
            {
                if (t.name.Equals("stage" + i.ToString()))
                {
                    if(i > unlockedStage)
                    {
                        t.GetComponent<Renderer>().enabled = false;
                    }
                }
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
