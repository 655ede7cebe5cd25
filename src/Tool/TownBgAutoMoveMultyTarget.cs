/*
 * Moves this object's world x toward (Target.x - StartX) * Rates by a fixed 12 units per frame,
 * not scaled by frame time, and snaps to the target once within 12.
 */
using UnityEngine;

public class TownBgAutoMoveMultyTarget : MonoBehaviour {

    public float Rates;
    public float StartX;
    public Transform Target;

    private Transform m_trans;
    private float speed = 12;
    void Awake()
    {
        m_trans = transform;
    }


	void Update () 
    {

        var tmpLocalPos = m_trans.position;

        var toX = (Target.position.x - StartX) * Rates;

        if (tmpLocalPos.x != toX)
        {
            // With a target of 100 and a current x of 95, the gap of 5 is under 12, so x snaps to
            // 100; from 50 it moves to 62.
            if (Mathf.Abs(tmpLocalPos.x - toX) < speed)
            {
                tmpLocalPos.x = toX;
            }
            else if (tmpLocalPos.x < toX)
            {
                tmpLocalPos.x += speed;
            }
            else
            {
                tmpLocalPos.x -= speed;
            }


            m_trans.position = tmpLocalPos;
        }

	    
	}
}
