using UnityEngine;

/// <summary>
/// 左边的阵营转盘上的一个阵营,拖动时依次移到相邻的位置
/// </summary>
public class HeroPieceLeft : MonoBehaviour
{
    private Vector3[] m_slots;//各阵营的位置
    private int m_slot;

    internal void Start()
    {
        var all = transform.parent.GetComponentsInChildren<HeroPieceLeft>();
        m_slots = new Vector3[all.Length];
        for (int i = 0; i < all.Length; i++)
        {
            m_slots[i] = all[i].transform.localPosition;
            if (all[i] == this)
            {
                m_slot = i;
            }
        }
    }

    /// <summary>
    /// 移到相邻的位置
    /// </summary>
    /// <param name="fangxiang">拖动方向 -1/1</param>
    public void SetNextPos(int fangxiang)
    {
        m_slot = (m_slot + fangxiang + m_slots.Length) % m_slots.Length;
        SpringPosition.Begin(gameObject, m_slots[m_slot], 10);
    }
}
