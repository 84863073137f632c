/*
 * Shows a tutorial hint when a Player-tagged collider enters this trigger: the message text fades
 * in, then the sprites, and then their animation is enabled. Leaving the trigger upward starts a
 * delayed fade-out that destroys the message, the sprites and this object, so each hint appears
 * once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{
    // text to be controlled
    public Text message;
    public Transform sprites;
    // how long to time sprites/text out after user retreats from the trigger volume
    public float delay;


    private bool shown = false;
    private bool hiding = false;

    // Use this for initialization
    void Start()
    {
        shown = false;
    }

    void OnTriggerEnter(Collider other)
    {
        // shown is never reset, so entering again does not replay the fade-in.
        if (other.tag == "Player" && !shown)
        {
            shown = true;
            StartCoroutine(FadeIn());
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && shown)
        {
            // Fades out only when the player exits past the top, once; leaving downward keeps the
            // hint up.
            if (other.transform.position.y > transform.position.y && !hiding)
            {
                hiding = true;
                StartCoroutine(FadeOut());
            }
        }
    }

    IEnumerator FadeIn()
    {
        float alpha = 1;
        if (message != null)
        {
            Color c = message.color;
            // From alpha 0 the text needs 200 frames at 0.005 per frame; the sprites start fading
            // only after it finishes.
            while (c.a < alpha)
            {
                yield return null;
                c.a += 0.005f;
                message.color = c;
            }
        }

        if (sprites != null)
        {
            Color c = Color.white;
            c.a = 0;
            while (c.a < alpha)
            {
                yield return null;
                foreach (Transform child in sprites)
                {
                    // c is shared by all children and raised once per child, so with n children
                    // alpha climbs n * 0.005 per frame and later children get slightly higher
                    // values.
                    c.a += 0.005f;
                    child.GetComponent<SpriteRenderer>().color = c;
                }
            }
            // enable animation
            foreach (Transform child in sprites)
            {
                // Children are checked in order: DragAnimation is enabled on each child before the
                // first one with TapEffect, whose TapEffect is enabled before the loop stops.
                if (child.GetComponent<TapEffect>())
                {
                    child.GetComponent<TapEffect>().enabled = true;
                    break;
                }
                if (child.GetComponent<DragAnimation>())
                {
                    child.GetComponent<DragAnimation>().enabled = true;
                }
            }
        }
    }

    IEnumerator FadeOut()
    {
        // The delay runs before any fading; message and sprites then fade one after the other.
        yield return new WaitForSeconds(delay);
        if (message != null)
        {
            Color c = message.color;
            while (c.a > 0)
            {
                yield return null;
                c.a -= 0.005f;
                message.color = c;
            }
            Destroy(message.gameObject);
        }

        if (sprites != null)
        {
            Color c = Color.white;
            c.a = 1;
            while (c.a > 0)
            {
                yield return null;
                foreach (Transform child in sprites)
                {
                    c.a -= 0.005f;
                    child.GetComponent<SpriteRenderer>().color = c;
                }
            }
            // should be 0 by now; destroyed
            Destroy(sprites.gameObject);
        }

        Destroy(gameObject);
    }
}
