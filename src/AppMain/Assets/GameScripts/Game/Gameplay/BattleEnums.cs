/// <summary>
/// 战斗参数类型
/// </summary>
public enum EmBattleArgType
{
    /// <summary>普通关卡</summary>
    PVENormal,
    /// <summary>组队地图特殊战斗</summary>
    PVESpecial,
    /// <summary>掠夺</summary>
    PVP,
    /// <summary>新手教学战斗</summary>
    Tutorials,
    /// <summary>燃烧远征</summary>
    PVEBurning,
}

/// <summary>
/// 掠夺类型
/// </summary>
public enum EmPVPType
{
    /// <summary>搜索到的对手</summary>
    Normal,
    /// <summary>复仇</summary>
    Revenge,
    /// <summary>好友切磋</summary>
    Friend,
}

/// <summary>
/// 关卡战斗类型
/// </summary>
public enum EmPVEType
{
    /// <summary>普通关卡</summary>
    Normal,
    /// <summary>日常战斗</summary>
    Day,
    /// <summary>日常战斗（HeroIntoBattlePanel 的叫法，与 Day 同一个值）</summary>
    Daily = Day,
    /// <summary>武将碎片关卡</summary>
    Piece,
}
