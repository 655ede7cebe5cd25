/*
 * Moves its object along an arc toward the target x and computes the position each frame from
 * elapsed time. It turns the object along its direction of travel and destroys it once it drops
 * below world y 0. When Target is set, the arc length follows that object's current x.
 */
using UnityEngine;



/// <summary>
/// 抛物线运动
/// </summary>
public class Parabola : MoveWay
{
    public float G = 1f;
    private float m_time = 0;               //当前时间
    private Vector3 m_ori;
    private float m_len;
    private float m_oldx, m_oldy;
    public Parabola()
        : base()
    {
    }

    internal void Start()
    {
        m_len = TargetPos.x - transform.position.x;
        m_ori = transform.position;
        m_oldx = m_ori.x;
        m_oldy = m_ori.y;
    }

    internal void Update()
    {
        if (Target != null)
        {
            m_len = Target.position.x - m_ori.x;
        }
        // The height is zero at t = 0 and at t = |len| / Speed, the moment curX reaches len. For
        // example, len 10, Speed 5 and G 1 give curY = 0.5 × (1 − 2) = −0.5 at t = 1.
        float curY = 0.5f * G * (m_time * m_time - Mathf.Abs(m_len) * m_time / Speed);
        float curX = Mathf.Sign(m_len) * Speed * m_time;
        transform.position = m_ori + new Vector3(curX, curY, 0);

        float ang = Mathf.Atan2(curY - m_oldy, curX - m_oldx);
        float rotaY = Mathf.Rad2Deg * ang;

        SetEuler(rotaY, 0, Mathf.Sign(m_len));

        m_oldx = curX;
        m_oldy = curY;
        m_time += Time.deltaTime;

        if (transform.position.y < 0)
        {
            m_time = 0;
            GameObject.Destroy(gameObject);
        }
    }
}
