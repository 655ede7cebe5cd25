/*
 * Wanders a character between WaypointData nodes and marks the node it holds through IsStay, so
 * other walkers filtering CanMovePoints skip it. MoveStart places the character on a start node,
 * claims it and starts the SelectNextPoint coroutine. Each pass idles for a random time, picks a
 * random unclaimed neighbour, releases the old node, claims the new one and tweens there with
 * iTween. The tween's completion callback PlayAgain starts the next pass. With no free neighbour,
 * the pass waits and starts a new one. RemoveThis releases the node and removes the tweens and
 * this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroSimpleAI : MonoBehaviour
{
    public WaypointData StayPoint;
    // Use this for initialization
    public void  MoveStart(WaypointData stayP)
    {
        
        StayPoint = stayP;
        transform.position = StayPoint.transform.position;
        StayPoint.IsStay = true;
        StartCoroutine(SelectNextPoint());

    }
    IEnumerator SelectNextPoint()
    {

        var an = animation;
        bool isMainRole = false;
        // With no Animation on this object, the clip player is taken from the first child that has
        // one.
        if (an == null)
        {
            an = gameObject.GetComponentInChildren<Animation>();
            isMainRole = true;
        }

        an.CrossFade("idle12");

        // Random.Range with int arguments excludes the upper bound, so the idle wait is a whole 1
        // to 5 seconds.
        float waitTime = Random.Range(1, 6);
        yield return new WaitForSeconds(waitTime);

        var canMoveWps = new List<WaypointData>();
        foreach (var obj in StayPoint.CanMovePoints)
        {
            if (!obj.IsStay)
                canMoveWps.Add(obj);
        }

        if (canMoveWps.Count > 0)
        {
            an.CrossFade("walk11");
            // The old node is freed before the new one is claimed, so it is open to other walkers
            // as soon as this one leaves.
            StayPoint.IsStay = false;
            int index = UnityEngine.Random.Range(0, canMoveWps.Count);
            StayPoint = canMoveWps[index];
            StayPoint.IsStay = true;


            var a = transform.position;
            var b = StayPoint.transform.position;

            Vector2 a2 = new Vector2(a.x, a.y);
            Vector2 b2 = new Vector2(b.x, b.y);
            Vector3 targetDir = b2 - a2;
            Vector3 forward = transform.up;  //角色正前方
            // Vector2.Angle gives an unsigned 0 to 180 angle; when the target has a smaller x it
            // is mirrored, e.g. 90 becomes 270, so left and right targets get different y
            // headings.
            float angle = Vector2.Angle(targetDir, forward);
            if (a.x > b.x)
                angle = 360- angle;

            // The move lasts 2.5 seconds at constant speed, and iTween then calls PlayAgain on
            // this object, which restarts the cycle.
            iTween.MoveTo(gameObject, iTween.Hash("position", b, "time", 2.5f, "easetype", "linear", "oncomplete", "PlayAgain"));
            iTween.RotateTo(gameObject, iTween.Hash("y", angle, "islocal", true, "time", 0.5f));
        }
        
        else
        {

            waitTime = Random.Range(3, 6);
            yield return new WaitForSeconds(waitTime);
            // The retry starts a fresh coroutine, and this one ends after its final yield.
            StartCoroutine(SelectNextPoint());
        }

        yield return 1;

    }

    void PlayAgain()
    {
        StartCoroutine(SelectNextPoint());
    }

    public void RemoveThis()
    {
        // Removing the iTween components stops a pending move from calling PlayAgain once the node
        // has been released.
        StayPoint.IsStay = false;
        var itoms = transform.GetComponents<iTween>();

        foreach (var obj in itoms)
            DestroyImmediate(obj);

        Destroy(this);
    }
}   
