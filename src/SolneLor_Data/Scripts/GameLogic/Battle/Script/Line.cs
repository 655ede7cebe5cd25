using UnityEngine;

/// <summary>
/// 直线飞行：延迟 Delay 秒后以 Speed 飞向目标，到达后销毁
/// </summary>
public class Line : MoveWay
{
    /// <summary>
    /// 出手延迟
    /// </summary>
    public float Delay;

    private float m_time;

    internal void Update()
    {
        m_time += Time.deltaTime;
        if (m_time < Delay)
        {
            return;
        }
        if (Target != null)
        {
            TargetPos = Target.position;
        }
        Vector3 pos = transform.position;
        Vector3 offset = TargetPos - pos;
        float step = Speed * Time.deltaTime;
        if (offset.magnitude <= step)
        {
            transform.position = TargetPos;
            Destroy(gameObject);
            return;
        }
        transform.position = pos + offset.normalized * step;
    }
}
