/*
 * After delayTime, moves the octopus with iTween in an upward zigzag through seven points,
 * ping-ponging back and forth. The first time a Player-tagged collider enters its trigger, it
 * starts the blackLiquid particle emitter. Start copies the size fields to the emitter and
 * renderer and keeps emission off until the trigger.
 */
using UnityEngine;
using System.Collections;

public class OctopusController : MonoBehaviour {
    public Transform blackLiquid;
    private Vector3 target;
    private bool inkReleased = false;
    // Use this for initialization
    public float delayTime;
    public int particleMinSize = 2;
    public int particleMaxSize = 9;
    public float particleRangeSize = 1;
    ParticleEmitter emitter;
    ParticleRenderer renderer;
    private Vector3[] pathDots = new Vector3[7];
    public float XOffset = 0.5f;
    public float YOffset = 0.5f;
    public float moveSpeed = 1f;
    void Start()
    {
        // blackLiquid must carry a legacy ParticleEmitter and ParticleRenderer; the integer size
        // fields become the emitter's float minimum and maximum particle sizes.
        emitter = blackLiquid.GetComponent<ParticleEmitter>();
        emitter.minSize = particleMinSize;
        emitter.maxSize = particleMaxSize;
        renderer = blackLiquid.GetComponent<ParticleRenderer>();
        // particleRangeSize becomes the renderer's cap on particle size on screen.
        renderer.maxParticleSize = particleRangeSize;
        blackLiquid.GetComponent<ParticleEmitter>().emit = false;
        target = this.transform.position;
        // Example: XOffset 0.5 and YOffset 0.5 from the origin make x alternate between -0.5 and 0
        // while y climbs by 0.5 per point to 3.5.
        pathDots[0] = new Vector3(target.x - XOffset, target.y + YOffset, target.z);
        pathDots[1] = new Vector3(target.x , target.y + 2 * YOffset, target.z);
        pathDots[2] = new Vector3(target.x - XOffset, target.y + 3 * YOffset, target.z);
        pathDots[3] = new Vector3(target.x , target.y + 4 * YOffset, target.z);
        pathDots[4] = new Vector3(target.x - XOffset, target.y + 5 * YOffset, target.z);
        pathDots[5] = new Vector3(target.x , target.y + 6 * YOffset, target.z);
        pathDots[6] = new Vector3(target.x - XOffset, target.y + 7 * YOffset, target.z);

        StartCoroutine(moveMotion());
    }

    IEnumerator moveMotion()
    {
        yield return new WaitForSeconds(delayTime);

        Hashtable args = new Hashtable();
        args.Add("path", pathDots);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("speed", moveSpeed);
        args.Add("loopType", "pingPong");


        iTween.MoveTo(this.gameObject, args);
    }

    // Update is called once per frame
    void Update()
    {

    }


    IEnumerator blackLiquidProducing() {
        Vector3 pos = transform.position;
        pos.y--;
        yield return new WaitForSeconds(1);
    }

    void OnTriggerEnter(Collider other) {

        if (other.transform.tag == "Player"&&inkReleased == false) {
            // inkReleased makes the ink release happen once. The emitter is never turned off again.
            inkReleased = true;
            blackLiquid.GetComponent<ParticleEmitter>().emit = true;
            StartCoroutine(blackLiquidProducing());
        }

    }


}
