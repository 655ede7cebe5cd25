using UnityEngine;

/// <summary>
/// 战场背景上的建筑贴图:城墙与城楼(战场绘制时贴到双方建筑上)
/// </summary>
public class BattleBuidingwar : MonoBehaviour
{
    /// <summary>
    /// 城墙
    /// </summary>
    public Texture Lang;

    /// <summary>
    /// 城楼
    /// </summary>
    public Texture CTown;
}
