/*
 * Moves the object around a six-point loop with iTween, starting after delayTime, and switches
 * loops depending on how far the player is above it. Start records the spawn point as target and
 * builds the first loop around it. When the object is within 3 units of target on x, Update
 * switches to a low jump loop for a height gap of 2 to 5, and back to a wide loop once the gap
 * exceeds 6. The onJumpPath flag stops each switch from firing again until the other one has
 * happened.
 */
using UnityEngine;
using System.Collections;

public class SharkController2 : MonoBehaviour {

    Vector3 target;
    public float moveSpeed = 3f, XOffset = 4f, ZOffset = 5f, pursueSpeed = 0.5f;
    bool isChasing;
    public Transform player;
    float angle, orientation;
    public float delayTime;
    Vector3 chasingPos;

    bool isMarked, isBack;
    Hashtable args;
    bool onJumpPath;

    float percentsPerSecond = 0.1f;
    float currentPathPercent;
    Vector3[] pathDots = new Vector3[6];
    Vector3[] pathDotsCircle = new Vector3[6];
    Vector3[] pathDotsJump = new Vector3[6];
    Vector3[] pathDotsWide = new Vector3[6];
    // Use this for initialization
    void Start () {

        // Spawn position, captured once; every path is laid out around it and the x checks in
        // Update measure against it.
        target = transform.position;
        // A 2*XOffset by ZOffset rectangle: with the defaults 4 and 5 it spans x-4 to x+4 and z to
        // z+5, ending back at the spawn point.
        pathDotsCircle[0] = new Vector3(target.x + XOffset, target.y, target.z);
        pathDotsCircle[1] = new Vector3(target.x + XOffset, target.y, target.z + ZOffset);
        pathDotsCircle[2] = new Vector3(target.x , target.y, target.z + ZOffset);
        pathDotsCircle[3] = new Vector3(target.x - XOffset, target.y, target.z + ZOffset);
        pathDotsCircle[4] = new Vector3(target.x - XOffset, target.y, target.z );
        pathDotsCircle[5] = new Vector3(target.x , target.y, target.z );
        StartCoroutine(startMotion());

    }

    IEnumerator startMotion() {
        // The object stays at its spawn point until delayTime seconds have passed.
        yield return new WaitForSeconds(delayTime);
        args = new Hashtable();
        args.Add("path", pathDotsCircle);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("speed", moveSpeed);
        args.Add("loopType", "loop");
        // Turns the object to face its direction of travel along the path.
        args.Add("orienttopath", true);
        iTween.MoveTo(this.gameObject, args);
    }

    // Update is called once per frame
    void Update () {
        // Player height above the shark between 2 and 5 selects the jumping path; onJumpPath stops
        // it from being rebuilt on every frame.
        if (player.position.y - transform.position.y > 2)
        {
            // Example: a player 3.5 above the shark passes both tests; at 5 or more this branch is
            // skipped.
            if (player.position.y - transform.position.y < 5)
            {
                // Switches only near the spawn x, and only once until the wide loop has been
                // restored.
                if (Mathf.Abs(transform.position.x - target.x) <= 3 && !onJumpPath)
                {
                    onJumpPath = true;
                    iTween.Stop(gameObject);
                    // Keeps x but snaps y and z back to target, which removes any height or depth
                    // left by the interrupted tween.
                    transform.position = new Vector3(transform.position.x, target.y, target.z);
                    Hashtable args1 = new Hashtable();

                    pathDotsJump[0] = new Vector3(target.x + XOffset, target.y, target.z);
                    pathDotsJump[1] = new Vector3(target.x + XOffset, target.y, target.z + 0.5f);
                    // Only this middle point rises, by 1.5, and the depth is 0.5 instead of
                    // ZOffset, which gives a low arc over the spawn x.
                    pathDotsJump[2] = new Vector3(target.x, target.y + 1.5f, target.z + 0.5f);
                    pathDotsJump[3] = new Vector3(target.x - XOffset, target.y, target.z + 0.5f);
                    pathDotsJump[4] = new Vector3(target.x - XOffset, target.y, target.z);
                    // Closes the path at the snapped current position rather than at the spawn
                    // point.
                    pathDotsJump[5] = transform.position;

                    args1.Add("path", pathDotsJump);
                    args1.Add("easeType", iTween.EaseType.linear);
                    args1.Add("speed", moveSpeed);
                    args1.Add("loopType", "loop");
                    args1.Add("orienttopath", true);
                    iTween.MoveTo(this.gameObject, args1);
                    
                }

            }
        }
        // A gap above 6 can only reach this branch, because the jump branch needs a gap of less
        // than 5.
        if (player.position.y - transform.position.y > 6)
        {
            // Needs onJumpPath set, so the wide loop is restored only after a jump path.
            if (Mathf.Abs(transform.position.x - target.x) <= 3 && onJumpPath)
            {
                onJumpPath = false;
                iTween.Stop(gameObject);
                transform.position = new Vector3(transform.position.x, target.y, target.z);
                Hashtable args2 = new Hashtable();
                // Same rectangle as pathDotsCircle, except that its last point is the snapped
                // current position.
                pathDotsWide[0] = new Vector3(target.x + XOffset, target.y, target.z);
                pathDotsWide[1] = new Vector3(target.x + XOffset, target.y, target.z + ZOffset);
                pathDotsWide[2] = new Vector3(target.x, target.y, target.z + ZOffset);
                pathDotsWide[3] = new Vector3(target.x - XOffset, target.y, target.z + ZOffset);
                pathDotsWide[4] = new Vector3(target.x - XOffset, target.y, target.z);
                pathDotsWide[5] = transform.position;
                args2.Add("path", pathDotsWide);
                args2.Add("easeType", iTween.EaseType.linear);
                args2.Add("speed", moveSpeed);
                args2.Add("loopType", "loop");
                args2.Add("orienttopath", true);
                iTween.MoveTo(this.gameObject, args2);
            }
        }

    }

    void OnDrawGizmos () {



        // Draws only the two paths built in Update, not the starting loop.
        iTween.DrawPath(pathDotsJump);
        iTween.DrawPath(pathDotsWide);
    }

}
