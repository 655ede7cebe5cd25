/*
 * Scrolls this object along x at Speed units per second and wraps it: going below Min jumps to
 * Max, and going above Max jumps to Min.
 */
using UnityEngine;

public class TownBgAutoMoveSelf : MonoBehaviour
{
    public float Speed;
    public float Max;
    public float Min;
    private Transform m_tran;
    void Awake()
    {
        m_tran = transform;
    }
	void Update ()
	{
	    m_tran.Translate(Speed * Time.deltaTime, 0, 0);
	    var pos = m_tran.position;
	    if (pos.x < Min)
	    {
	        pos.x = Max;
            m_tran.position = pos;
	    }
        if (pos.x > Max)
        {
            pos.x = Min;
            m_tran.position = pos;
        }
    }
}
