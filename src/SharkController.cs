/*
 * Patrols a rectangle in the xz plane with iTween and chases the player when the player is more
 * than 1.5 and less than 3 units higher. While chasing, Update pauses the tween, records where the
 * chase began and steers toward the player at pursueSpeed. When the player gets more than 3 units
 * above it or drops below it, the shark swims back to that spot and resumes the tween. isChasing
 * and isBack form three states: patrol, chase and return.
 */
using UnityEngine;
using System.Collections;

public class SharkController : MonoBehaviour {
    Vector3 target;
    bool isChasing = false;
    public Transform player;
    private float angle;
    private float orientation;
    private Vector3 chasingPos;
    private bool isMarked;
    private bool isBack = false; 

    private Vector3[] pathDots = new Vector3[2];
    private Vector3[] pathDots1 = new Vector3[2];
    private Vector3[] pathDotsCircle = new Vector3[5];
    public float XOffet = 4f ;
    public float ZOffet = 5f ;
    public float moveSpeed = 3f;
    public float pursueSpeed = 0.5f;
    public float delayTime;

    void Start(){
        target = this.transform.position;

        // Example: XOffet 4 and ZOffet 5 at the origin give (4,0,0), (4,0,5), (-4,0,5), (-4,0,0),
        // then back to the origin.
        pathDotsCircle[0] = new Vector3(target.x + XOffet, target.y, target.z);
        pathDotsCircle[1] = new Vector3(target.x + XOffet, target.y, target.z + ZOffet);
        pathDotsCircle[2] = new Vector3(target.x - XOffet, target.y, target.z + ZOffet);
        pathDotsCircle[3] = new Vector3(target.x - XOffet, target.y, target.z);
        pathDotsCircle[4] = new Vector3(target.x , target.y, target.z);
        StartCoroutine(startMotion());
    }

    IEnumerator startMotion() {
        yield return new WaitForSeconds(delayTime);

        Hashtable args = new Hashtable();
        args.Add("path", pathDotsCircle);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("speed", moveSpeed);
        args.Add("loopType", "loop");
        args.Add("orienttopath", true);
        
        
        iTween.MoveTo(this.gameObject, args);
    }

	// Update is called once per frame
	void Update () {

        if (!isChasing&&!isBack)
        { 
            // Only the height difference is tested; horizontal distance plays no part in starting
            // a chase.
            if (player.position.y - transform.position.y > 1.5)
            {
                if (player.position.y - transform.position.y < 3)
                {
                    // The patrol heading is saved so it can be restored when the chase ends.
                    orientation = transform.eulerAngles.y;

                    isChasing = true;
                    
                    
                }
            
            }
        }
        else if (isChasing && !isBack)
        {
            iTween.Pause(this.gameObject);
            // isMarked stores the chase start once per chase; it is cleared only when the return
            // finishes.
            if (!isMarked)
            {
                isMarked = true;
                chasingPos = transform.position;
            }

            // Distance for steering uses x and y only, although MoveTowards below moves in all
            // three axes.
            float sqrDistance = Mathf.Pow(player.position.x - transform.position.x, 2) + Mathf.Pow(player.position.y - transform.position.y, 2);
            if (sqrDistance != 0) {
                // angle is the x part of the unit direction times 100, from -100 to 100. A player
                // straight above gives 0 and pitch -90, nose up; a player level to the side gives
                // ±100 and pitch 10.
                angle = (player.position.x - transform.position.x) / Mathf.Pow(sqrDistance, 0.5f) * 100;
            }
            else
                angle = 0;
            if (transform.position.x < player.position.x)
            {
                transform.eulerAngles = new Vector3(Mathf.Abs(angle) - 90, 90, 0);
            }
            else {
                transform.eulerAngles = new Vector3(Mathf.Abs(angle) - 90, -90, 0);

            }
            transform.position = Vector3.MoveTowards(this.transform.position, player.position, Time.deltaTime * pursueSpeed);
            // Chase ends when the player is more than 3 above or below the shark; the saved
            // heading is restored and the return state begins.
            if (player.position.y - transform.position.y > 3 || player.position.y < transform.position.y)
            {
                isChasing = false;
                transform.eulerAngles = new Vector3(0, orientation, 0);
                isBack = true;
            }
           
        }
        else if (isBack) {
            float sqrDistance = Mathf.Pow(chasingPos.x - transform.position.x, 2) + Mathf.Pow(chasingPos.y - transform.position.y, 2);
            if (sqrDistance != 0)
            {
                angle = (chasingPos.x - transform.position.x) / Mathf.Pow(sqrDistance, 0.5f) * 100;
            }
            else
                angle = 0;
            if (transform.position.x < chasingPos.x)
            {
                // Pitch is mirrored from the chase, 90 - |angle|, so a target straight below gives
                // 90 and points the nose down.
                transform.eulerAngles = new Vector3(90 - Mathf.Abs(angle), 90, 0);
            }
            else {
                transform.eulerAngles = new Vector3(90 - Mathf.Abs(angle), -90, 0);
                

            }
            transform.position = Vector3.MoveTowards(this.transform.position, chasingPos, Time.deltaTime * pursueSpeed);

            // The return ends on height alone, within 0.001 units; x and z are not checked.
            if (Mathf.Abs(transform.position.y - chasingPos.y) <= 0.001) {
                isBack = false;
                isMarked = false;
                iTween.Resume(this.gameObject);
            }
        }
    }

    IEnumerator backToChasingPosition() {

        transform.position = Vector3.MoveTowards(this.transform.position, chasingPos, 0.001f);
        isMarked = false;
        yield return new WaitForSeconds(0);
    }
}
