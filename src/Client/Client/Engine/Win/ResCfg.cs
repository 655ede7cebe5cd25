using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 更新包清单：更新包资源包的主资源，列出包内各资源所属的分类
/// </summary>
public class ResCfg : ScriptableObject
{
    /// <summary>
    /// 按资源类型分组的资源
    /// </summary>
    public List<ResPack> Packs = new List<ResPack>();
}
