using UnityEngine;

/// <summary>
/// 飞行物的运动方式：飞向目标（Target）或目标点（TargetPos）
/// </summary>
public class MoveWay : MonoBehaviour
{
    /// <summary>
    /// 目标
    /// </summary>
    public Transform Target;

    /// <summary>
    /// 目标点（没有目标时）
    /// </summary>
    public Vector3 TargetPos;

    /// <summary>
    /// 速度
    /// </summary>
    public float Speed = 1f;

    /// <summary>
    /// 设置飞行物朝向：dir 为水平方向（1 向右 -1 向左），angle 为运动方向与 x 轴的夹角（度），roll 为绕自身的旋转
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="roll"></param>
    /// <param name="dir"></param>
    protected void SetEuler(float angle, float roll, float dir)
    {
        float elevation = dir >= 0 ? angle : 180f - angle;
        transform.eulerAngles = new Vector3(-elevation, dir >= 0 ? 90f : -90f, roll);
    }
}
