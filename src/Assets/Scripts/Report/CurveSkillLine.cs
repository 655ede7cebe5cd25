/*
 * Flies a projectile along a curved iTween path to a target. SetBattleNode builds a three-point
 * path: two random points around the owner, then the target's position. It turns the model around
 * when isLeft is set, waits waitTime, and then starts a one-second move. When the move completes,
 * HitEnemy is broadcast to the owner node and the projectile is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CurveSkillLine : MonoBehaviour
{
    public Transform RotateTran;
    private GameObject HitTarget;
    private int index = 0;
    public BattleNode bNode;

    public List<Vector3> AttObjs = new List<Vector3>();
    public CurveSkillLine() { }

    public IEnumerator SetBattleNode(BattleNode node, GameObject hitObj, float waitTime, bool isLeft)
    {
        bNode = node;
        HitTarget = hitObj;
        // Random.Range with int arguments returns -3 to 2, so each x and z offset is a whole
        // number in that range.
        AttObjs.Add(node.transform.position + new Vector3(UnityEngine.Random.Range(-3, 3), 0, UnityEngine.Random.Range(-3, 3)));
        AttObjs.Add(node.transform.position + new Vector3(UnityEngine.Random.Range(-3, 3), 0, UnityEngine.Random.Range(-3, 3)));
        AttObjs.Add(hitObj.transform.position);
        if (isLeft)
        {
            RotateThisObj();
        }
        yield return new WaitForSeconds(waitTime);
        AttackMove();
    }

    public void RotateThisObj()
    {
        RotateTran.eulerAngles = new Vector3(0, 180, 0);
    }

    public void AttackMove()
    {
        iTween.MoveTo(gameObject, iTween.Hash("path",AttObjs.ToArray(), "time",1, "oncomplete", "MoveOver","EaseType", "easeInCubic"));
    }

    void MoveOver()
    {
        // When the owner node is gone, no hit is sent and the projectile is not destroyed here.
        if (null == bNode)
            return;
        bNode.BroadcastMessage("HitEnemy", HitTarget, SendMessageOptions.DontRequireReceiver);
        Destroy(gameObject);
    }
}
