using System;
using System.Collections.Generic;

/// <summary>
/// 更新包中的一组资源
/// </summary>
[Serializable]
public class ResPack
{
    /// <summary>
    /// 资源类型（EmResType的名称，即保存的目录名）
    /// </summary>
    public string Name;

    /// <summary>
    /// 包内资源名
    /// </summary>
    public List<string> Files = new List<string>();
}
