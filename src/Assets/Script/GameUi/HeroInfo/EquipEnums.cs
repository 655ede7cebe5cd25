/// <summary>
/// 装备部位，值即武将装备表 EquipmentDatas 的键（HeroViewEquip/HeroPanel 的 GetPartId 同此编号）
/// </summary>
public enum EmEquipPart
{
    /// <summary>头盔</summary>
    helmet = 1,
    /// <summary>铠甲</summary>
    armor = 2,
    /// <summary>兵书</summary>
    book = 5,
    /// <summary>靴子</summary>
    boot = 7,
    /// <summary>护腿</summary>
    leggings = 8,
    /// <summary>武器</summary>
    weapon = 9,
}

/// <summary>
/// 装备穿戴位置（EquipmentDatas 的键）
/// </summary>
public enum EmEquipPosition
{
}

/// <summary>
/// 装备类型（装备道具配置中的数字）
/// </summary>
public enum EmEquipType
{
}
