/*
 * Moves a column marker to pos.x and a row marker to pos.z plus 3.5 in local space; for example,
 * pos z of -1 puts the row at 2.5.
 */
using UnityEngine;

public class BattleOperationPos : MonoBehaviour
{
	public Transform Col;
	public Transform Row;

	public void SetPos(Vector3 pos)
	{
		Col.localPosition = new Vector3(pos.x, Col.localPosition.y, Col.localPosition.z);
		Row.localPosition = new Vector3(Row.localPosition.x, Row.localPosition.y, pos.z + 3.5f);
	}
}
