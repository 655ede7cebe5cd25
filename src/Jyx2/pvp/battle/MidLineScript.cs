using UnityEngine;

/// <summary>
/// 战场中线:每行一条,拖放武将时不能越过它
/// </summary>
public class MidLineScript : MonoBehaviour
{
    /// <summary>
    /// 所在行
    /// </summary>
    public int Row;
}
