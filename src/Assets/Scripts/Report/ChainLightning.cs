/*
 * Chains a lightning effect across enemies. SetBattleNode gathers the opposing team by tag and
 * seeds AttObjs with the caster object and the first target. Link spawns a LinkLine between
 * consecutive entries of AttObjs. LinkAnimOver picks the next enemy within 5 units and links to
 * it, until four calls have passed. DestorySelfCount destroys the object once it has been called
 * once per segment.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChainLightning : MonoBehaviour
{
    public GameObject Light;
    private int index = 0;
    private int index2 = 0;
    public BattleNode bNode;

    private List<GameObject> objs;
    public List<GameObject> AttObjs = new List<GameObject>();
    public ChainLightning() { }

    public void SetBattleNode(GameObject baseObj, BattleNode node, BattleNode bn,bool isLeft)
    {
        bNode = node;
        GameObject[] tmpArray;
        if (isLeft)
            tmpArray = GameObject.FindGameObjectsWithTag("rightTeam");
        else
            tmpArray = GameObject.FindGameObjectsWithTag("leftTeam");
        objs = new List<GameObject>(tmpArray);
        // AttObjs is the chain path, so segment i runs from AttObjs[i] to AttObjs[i+1].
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
        GameObject line = Instantiate(Light) as GameObject;
        LinkLine linkline = line.GetComponent<LinkLine>();
        bool isLinkWeapon = true;
        // The first segment, which starts at the caster, passes isLinkWeapon false; all later
        // segments pass true.
        if (i == 0)
            isLinkWeapon = false;
        if (AttObjs[i] != null && AttObjs[i + 1] != null)
            linkline.PlayAnimEff(AttObjs[i].transform, AttObjs[i + 1].transform, gameObject, bNode, isLinkWeapon);
    }

    void LinkAnimOver()
    {
        index++;
        // index counts calls; on the fourth call it resets to 0 and no new link is made.
        if (index >= 4)
        {
            index = 0;
            return;
        }
        for (int i = 0; i != objs.Count; i++)
        {
			// Drops destroyed or dead enemies before picking; the i-- keeps the loop on the
			// element that slid into the removed slot.
			if(objs[i] == null || objs[i].GetComponent<BattleNode>().Hp <= 0)
			{
				objs.RemoveAt(i);
                i--;
			}
        }
        List<GameObject> tmp = new List<GameObject>(objs);
        RandNode(objs.Count, tmp);
    }

    /// <summary>
    /// Tries random candidates from tmp without repeating any. Each candidate farther than 5 units
    /// from the last chain member is dropped and num decreases, so at most num tries are made. For
    /// example, with 3 candidates all beyond 5 units, the recursion ends and no link is added.
    /// </summary>
    void RandNode(int num, List<GameObject> tmp)
    {
        if (objs.Count > 0 && num > 0)
        {
            int rand = Random.Range(0, tmp.Count);
            float distance = Vector3.Distance(AttObjs[AttObjs.Count - 1].transform.position, tmp[rand].transform.position);
            GameObject picked = tmp[rand];
            tmp.RemoveAt(rand);
            if (distance > 5f)
            {
                RandNode(num - 1, tmp);
                return;
            }
            AttObjs.Add(picked);
            objs.Remove(picked);
            Link(index);
        }
    }

    void DestorySelfCount()
    {
        index2++;
        // For example, 4 entries in AttObjs make 3 segments, so the object is destroyed on the
        // third call.
        if (index2 == AttObjs.Count - 1)
        {
            Destroy(gameObject);
            return;
        }
    }
}
