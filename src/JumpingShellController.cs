/*
 * After delayTime, alternates shaking and jumping. Update jitters the local position for
 * shakingTime seconds, restores it, clears shakeSwitch and starts jumping. That coroutine opens
 * the upper shell, rises, tilts, sinks back and sets shakeSwitch again. shakeSwitch is the shared
 * flag that keeps Update's shaking and the jump from running together.
 */
using UnityEngine;
using System.Collections;

public class JumpingShellController : MonoBehaviour {

    private Vector3 originalPos;
    private Vector3 targetPos;
    private bool delayOver = false;

    public Transform upShell;
    public Transform downShell;
    public Transform pearl;

    private float shakeAmount = 0.04f;
    private float decreaseFactor = 1f;
    public float shakingTime = 2;
    public float delayTime;
    public float moveSpeed = 10;
    public float YOffset= 1.5f;
    private bool shakeSwitch = true;
    public float waitingTime = 0f;
	// Use this for initialization
	void Start () {
        // Local position is kept so shaking jitters relative to the parent and can be restored
        // exactly.
        originalPos = this.transform.localPosition;
        targetPos = this.transform.position;
        targetPos.y += YOffset;

        StartCoroutine(startDelay());
	}

    IEnumerator startDelay() {
        yield return new WaitForSeconds(delayTime);
        delayOver = true;
    }
	// Update is called once per frame
	void Update () {
        if (shakeSwitch&&delayOver) {


            if (shakingTime > 0)
            {
                this.transform.localPosition = originalPos + UnityEngine.Random.insideUnitSphere * shakeAmount;
                // The timer counts down in seconds, and after the first round it is reset to 2, so
                // later shakes last 2 seconds whatever the inspector value.
                shakingTime -= Time.deltaTime * decreaseFactor;
            }
            else
            {
                shakingTime = 0;
                transform.localPosition = originalPos;
                shakeSwitch = false;
                shakingTime = 2;
                StartCoroutine(jumping());
            }
        }
	}

    IEnumerator jumping() {
        // Update clears shakeSwitch just before starting this coroutine, so the guard passes on
        // each normal start.
        if (!shakeSwitch)
        {
            upShell.transform.eulerAngles = new Vector3(90f, 0, 0);
            Hashtable args = new Hashtable();
            args.Add("easeType", iTween.EaseType.easeOutCirc);
            args.Add("speed", 4f);
            args.Add("y", transform.position.y + 1.5f);
            iTween.MoveTo(this.gameObject, args);
            transform.eulerAngles = new Vector3(-30f, 0, 0);

            yield return new WaitForSeconds(0.5f);
            transform.eulerAngles = new Vector3(0, 0, 0);
            upShell.transform.eulerAngles = new Vector3(-10f, 0, 0);

            Hashtable args2 = new Hashtable();
            args2.Add("easeType", iTween.EaseType.linear);
            args2.Add("speed", 0.4f);
            // The 1.5 unit rise at speed 4 takes about 0.375 s, so after the 0.5 s wait the
            // current y is the top and this target returns to the starting height.
            args2.Add("y", transform.position.y - 1.5f);
            iTween.MoveTo(this.gameObject, args2);
            // Shaking resumes 3.75 + waitingTime seconds after the descent starts, once the
            // 1.5 unit descent at speed 0.4 has ended.
            yield return new WaitForSeconds(3.75f + waitingTime);
            shakeSwitch = true;


        }
    }
}
