/*
 * Throws a copy of Weapon in a two-second linear arc from this object to AttObjs. The arc passes 5
 * units above the midpoint, so (0,0,0) to (10,0,0) peaks at (5,5,0). ThrowOver destroys the copy.
 * If the BattleNode and target still exist, it spawns Bomb at the target and passes the BattleNode
 * and false to its Skill3D. Otherwise it destroys this launcher.
 */
using UnityEngine;

public class ThrowBomb : MonoBehaviour {
	public GameObject Weapon;

	public Transform AttObjs;

	public GameObject Bomb;

	int index;
	BattleNode bn;
	public void Throw(BattleNode b)
	{
		bn = b;
		Vector3 start = transform.position;
		Vector3 end = AttObjs.position;
		Vector3 mid = (start + end) / 2f + new Vector3(0f,5f,0f);
		Vector3[] path = new Vector3[3];
		path[0] = start;
		path[1] = mid;
		path[2] = end;

		GameObject obj = Instantiate(Weapon) as GameObject;
		obj.transform.position = start;
		iTween.MoveTo(obj, iTween.Hash("path", path, "time", 2, "oncomplete", "ThrowOver", "oncompleteparams", obj, "oncompletetarget", gameObject, "EaseType", "linear"));
	}

	void ThrowOver(GameObject obj)
	{
		Destroy(obj);

        if (bn != null && AttObjs != null)
        {
            GameObject bombobj = Instantiate(Bomb) as GameObject;
            Skill3D skill = bombobj.transform.GetComponent<Skill3D>();
            skill.SetSkillData(bn, false);
            bombobj.transform.position = AttObjs.position;
        }
        else
        {
            Destroy(gameObject);
        }
	}
}
