/*
 * Sends one weapon object bouncing between enemies. SetBattleNode spawns the weapon, collects the
 * opposing team by tag and seeds AttObjs with the caster object and the first target. Link tweens
 * the weapon along the segment that starts at AttObjs[index]. MoveOver, which iTween runs when a
 * move completes, advances index, appends a random living enemy and starts the next move. Each
 * arrival broadcasts HitEnemy to the owner node with the object just reached. The chain ends after
 * the fourth arrival, when no enemy remains, or when the owner node is gone.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChainWeapon : MonoBehaviour
{
    public GameObject Weapon;
    private int index = 0;
    private GameObject createWeapon;
    public BattleNode bNode;
    private List<GameObject> objs;
    public List<GameObject> AttObjs = new List<GameObject>();
    public ChainWeapon() { }

    public void SetBattleNode(GameObject baseObj, BattleNode node, BattleNode bn, bool isLeft)
    {
        bNode = node;
        createWeapon = Instantiate(Weapon) as GameObject;
        GameObject[] tmpArray;
        if (isLeft)
            tmpArray = GameObject.FindGameObjectsWithTag("rightTeam");
        else
            tmpArray = GameObject.FindGameObjectsWithTag("leftTeam");
        objs = new List<GameObject>(tmpArray);
        AttObjs.Add(baseObj);
        AttObjs.Add(bn.gameObject);
        if (objs.Count > 0)
        {
            objs.RemoveAt(0);
            objs.Remove(bn.gameObject);
        }
    }

    public void Link(int i)
    {
        // Both ends are raised 0.5 units above the units' positions.
        Vector3 start = AttObjs[index].transform.position + new Vector3(0, 0.5f, 0);
        Vector3 end = AttObjs[index + 1].transform.position + new Vector3(0, 0.5f, 0);
        // Travel time is the distance divided by 10, a constant speed of 10 units per second; for
        // example, targets 6 units apart take 0.6 s.
        float moveTime = Vector3.Distance(start, end);
        moveTime /= 10f;
        // Only the first segment activates the weapon and places it at the start; later moves
        // continue from where the last one ended.
        if (i == 0)
        {
            createWeapon.SetActive(true);
            createWeapon.transform.position = start;
        }
        iTween.MoveTo(createWeapon, iTween.Hash("position", new Vector3(end.x, end.y, end.z), "time", moveTime, "oncomplete", "MoveOver", "oncompletetarget", gameObject, "EaseType", "linear"));
    }

    void MoveOver()
    {
        if (bNode == null)
        {
            Destroy(createWeapon);
            Destroy(gameObject);
            return;
        }
        index++;
        // index now points at the object just reached. After four moves it is 4, and AttObjs[4]
        // receives the final hit.
        if (index >= 4)
        {
            bNode.BroadcastMessage("HitEnemy", AttObjs[index], SendMessageOptions.DontRequireReceiver);
            Destroy(createWeapon);
            Destroy(gameObject);
            return;
        }
        // Removes destroyed and dead enemies; the i-- keeps the loop on the element that moved
        // into the removed slot.
        for (int i = 0; i != objs.Count; i++)
        {
            if (objs[i] == null)
            {
                objs.RemoveAt(i);
                i--;
                continue;
            }
            BattleNode node = objs[i].GetComponent<BattleNode>();
            if (node.Hp <= 0)
            {
                objs.RemoveAt(i);
                i--;
            }
        }
        if (objs.Count > 0)
        {
            int rand1 = UnityEngine.Random.Range(0, objs.Count);
            AttObjs.Add(objs[rand1]);
            objs.RemoveAt(rand1);
            Link(index);
        }

        if (bNode == null)
        {
            Destroy(createWeapon);
            Destroy(gameObject);
            return;
        }
        // The hit on the reached target is sent after the next move has already started.
        bNode.BroadcastMessage("HitEnemy", AttObjs[index], SendMessageOptions.DontRequireReceiver);
        // No new entry was appended, so the chain ends at this target.
        if (AttObjs.Count <= index + 1)
        {
            Destroy(createWeapon);
            Destroy(gameObject);
            return;
        }
    }
}
