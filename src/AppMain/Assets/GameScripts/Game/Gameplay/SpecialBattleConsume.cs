using System.Collections.Generic;

/// <summary>
/// 特殊战斗(赤壁)的战斗结算
/// </summary>
[System.Serializable]
public class SpecialBattleConsume : BattleConsumeBase
{
    /// <summary>
    /// 关卡id
    /// </summary>
    public string cp_id;

    /// <summary>
    /// 失守次数
    /// </summary>
    public int hp;

    /// <summary>
    /// 花费
    /// </summary>
    public int pay;

    /// <summary>
    /// 出战武将的剩余状态(general_id => data)
    /// </summary>
    public Dictionary<string, SpecialHeroData> heros;
}
