/*
 * Keeps one title music player alive through the titleScreen, stageSelect and options scenes. It
 * destroys duplicate copies on creation and destroys itself when any other scene loads.
 */
using UnityEngine;

public class TitleAudioManager : MonoBehaviour {


    static GameObject instance = null;

    void Awake()
    {
        if (instance)
            Destroy(gameObject);
        else
        {
            instance = gameObject;

            DontDestroyOnLoad(gameObject);
        }

    }
	void Start () {
        GetComponent<AudioSource>().Play();
    }

    void OnLevelWasLoaded()
    {

        if (Application.loadedLevelName != "titleScreen" && Application.loadedLevelName != "stageSelect" && Application.loadedLevelName != "options" )
        {
            // Cleared so that a later title screen's copy can become the new instance.
            instance = null;
            Destroy(gameObject);
        }
        else if (!gameObject.GetComponent<AudioSource>().enabled)
        {

        }


    }
}
