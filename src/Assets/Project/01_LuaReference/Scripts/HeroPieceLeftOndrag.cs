using UnityEngine;

/// <summary>
/// 左边的阵营转盘的拖动:松开时按拖动方向切换
/// </summary>
public class HeroPieceLeftOndrag : MonoBehaviour
{
    private const float c_minDrag = 30f;

    /// <summary>
    /// 正在播放无双技,不能拖动
    /// </summary>
    public bool IsWushuangji;

    private float m_drag;

    internal void OnDrag(Vector2 delta)
    {
        m_drag += delta.x;
    }

    internal void OnPress(bool pressed)
    {
        if (!pressed && !IsWushuangji && Mathf.Abs(m_drag) > c_minDrag)
        {
            var panel = NGUITools.FindInParents<HeroPiecePanel>(gameObject);
            panel.CheckLeftPos(m_drag > 0 ? 1 : -1);
        }
        m_drag = 0;
    }
}
