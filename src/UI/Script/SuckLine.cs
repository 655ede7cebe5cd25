/*
 * Moves this object along a linear one-second iTween path through three points. The path starts 2
 * units above the object, peaks 2.5 up and 1.5 to the side of the BattleNode, and ends 1 unit
 * above AttObjs. ThrowOver then broadcasts HitEnemy with DisObj on the BattleNode and destroys
 * this object. With no BattleNode, ThrowOver returns and the object is not destroyed.
 */
using UnityEngine;

public class SuckLine : MonoBehaviour {
	public Transform AttObjs;

	GameObject DisObj;
	BattleNode bn;

	public void Throw(BattleNode b, GameObject obj)
	{
		bn = b;
		DisObj = obj;
		
		Vector3 start = transform.position + new Vector3(0f, 2f, 0f);
		Vector3 mid;

		if (b.transform.position.x < transform.position.x)
		{
			mid = transform.position + new Vector3(-1.5f,2.5f,0f);
		}
		else
		{
			mid = transform.position + new Vector3(1.5f, 2.5f, 0f);
		}
		Vector3 end = AttObjs.position + new Vector3(0f, 1f, 0f);
		Vector3[] path = new Vector3[3];
		path[0] = start;
		path[1] = mid;
		path[2] = end;
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", 1, "oncomplete", "ThrowOver", "oncompletetarget", gameObject, "oncompleteparams", DisObj, "EaseType", "linear"));
	}

	void ThrowOver(GameObject obj)
	{
		if (null == bn)
		{
			return;
		}


		bn.BroadcastMessage("HitEnemy", obj, SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
}
