/// <summary>
/// 属性类型
/// </summary>
public enum EmAttribute
{
    /// <summary>生命</summary>
    AtrHP,
    /// <summary>攻击</summary>
    AtrAtk,
    /// <summary>防御</summary>
    AtrDef,
    /// <summary>命中</summary>
    AtrHit,
    /// <summary>闪避</summary>
    AtrDge,
    /// <summary>暴击</summary>
    AtrCrit,
}
