/*
 * Reports the hits of a lasting skill collider to the shooter's BattleNode. A trigger collider
 * raises hitCount by one in Start and reports through LastingCheckHit on every OnTriggerStay. A
 * solid collider counts contacts per collider name in HitObjs while isActive is set. DoSomething
 * compares team tags and broadcasts HitEnemy or HitTeamFriend.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillCollider : LastingEffect 
{
	BattleNode bNode;

	bool isTrigger;
	Dictionary<string, int> HitObjs = new Dictionary<string, int>();
	void Start()
	{
        Collider c = GetComponent<Collider>();
		isTrigger = c.isTrigger;
		if (isTrigger)
		{
			hitCount++;
		}
	}
	public void SetShooterBattleNode(BattleNode node)
	{
		bNode = node;
	}

	override protected void DoSomething(GameObject go)
	{

		if (bNode == null)
		{
			return;
		}
		// An object whose tag is neither team, or a shooter with another tag, gets no message.
		if ((bNode.tag == "leftTeam"&& go.tag == "rightTeam")
			|| (bNode.tag == "rightTeam" && go.tag == "leftTeam"))
		{
			bNode.BroadcastMessage("HitEnemy", go, SendMessageOptions.DontRequireReceiver);
		}
        else if ((bNode.tag == "leftTeam" && go.tag == "leftTeam")
            || (bNode.tag == "rightTeam" && go.tag == "rightTeam"))
        {
            bNode.BroadcastMessage("HitTeamFriend", go, SendMessageOptions.DontRequireReceiver);
        }
	}
	void OnTriggerStay(Collider c)
	{
		if (isTrigger)
		{
			LastingCheckHit(c.gameObject);
		}
		
	}

	void OnCollisionEnter(Collision c)
	{
		if (isTrigger)
		{
			return;
		}
		if (isActive)
		{
			// The key is the collider name, so different objects with the same name share one
			// counter.
			string key = c.collider.name;
			if (HitObjs.ContainsKey(key))
			{
				// The first contact always reports. Later contacts report only while the stored
				// count is below hitCount.
				if (HitObjs[key] < hitCount)
				{
					HitObjs[key]++;
					DoSomething(c.collider.gameObject);
				}
			}
			else
			{
				HitObjs.Add(key,1);
				DoSomething(c.collider.gameObject);
			}
		}
	}
}
