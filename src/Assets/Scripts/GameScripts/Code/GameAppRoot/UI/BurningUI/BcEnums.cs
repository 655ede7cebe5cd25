/// <summary>
/// 燃烧远征宝箱状态
/// </summary>
public enum BcEnumBoxType
{
    /// <summary>可领取</summary>
    BoxOpen,
    /// <summary>已领取</summary>
    BoxClose,
    /// <summary>未激活</summary>
    BoxUnActive,
}

/// <summary>
/// 燃烧远征关卡状态
/// </summary>
public enum BcEnumTownType
{
    /// <summary>当前可攻打</summary>
    TownOpen,
    /// <summary>已通过</summary>
    TownClose,
    /// <summary>未激活</summary>
    TownUnActive,
}
