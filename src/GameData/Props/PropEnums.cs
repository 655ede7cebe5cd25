/// <summary>
/// 道具类型（道具配置 PropType）
/// </summary>
public enum EmPropType
{
    None = 0,
    /// <summary>装备</summary>
    Equipment = 1,
    /// <summary>普通道具</summary>
    Normal = 2,
    /// <summary>礼包</summary>
    Package = 3,
    /// <summary>消耗品</summary>
    Consume = 4,
    /// <summary>装备经验</summary>
    EquipExp = 5,
    /// <summary>武将碎片</summary>
    HeroFragment = 6,
    /// <summary>转盘道具</summary>
    ZpAccess = 7,
}

/// <summary>
/// 资源类道具
/// </summary>
public enum EmResPropType
{
    None,
    /// <summary>金币</summary>
    Gold,
    /// <summary>粮食</summary>
    Food,
    /// <summary>元宝</summary>
    Ingot,
}
