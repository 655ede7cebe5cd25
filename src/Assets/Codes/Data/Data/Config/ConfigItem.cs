using System;

/// <summary>
/// 配表项基类：表中的一行，ID为第一列
/// </summary>
[Serializable]
public abstract class ConfigItem
{
    /// <summary>
    /// 武将类型（ModelConfigItem.HeroType的取值）
    /// </summary>
    public static class EmHeroType
    {
        /// <summary>
        /// 红色武将，其余为兵种（无双）
        /// </summary>
        public const int RedHero = 0;
    }

    /// <summary>
    /// 配表项ID
    /// </summary>
    public string ID;

    /// <summary>
    /// 由表中一行的各列初始化
    /// </summary>
    /// <param name="contents">一行的各列</param>
    public virtual void Init(string[] contents)
    {
        ID = contents[0];
    }
}
