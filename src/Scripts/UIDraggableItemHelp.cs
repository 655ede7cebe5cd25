/*
 * Each frame after Update, moves the object onto a line: y = -0.08695652 × (x − 210) with z = 0
 * and x unchanged, so x = 210 gives y = 0 and x = 440 gives y ≈ −20.
 */
using UnityEngine;

public class UIDraggableItemHelp : MonoBehaviour
{

	internal void LateUpdate()
	{
		if (transform != null)
		{
					float y= -0.08695652f * (transform.localPosition.x - 210);
					transform.localPosition = new Vector3(transform.localPosition.x,y, 0);
		}
	}
}
