using System.Collections.Generic;

/// <summary>
/// 过关斩将的战斗结算
/// </summary>
[System.Serializable]
public class BurningBattleConsume : BattleConsumeBase
{
    /// <summary>
    /// 我方武将的剩余状态(general_id => data)
    /// </summary>
    public Dictionary<string, SpecialHeroData> heros;

    /// <summary>
    /// 敌方武将的剩余状态(general_id => data)
    /// </summary>
    public Dictionary<string, SpecialHeroData> target;
}
