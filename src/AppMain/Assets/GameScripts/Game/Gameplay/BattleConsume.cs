using System.Collections.Generic;

/// <summary>
/// 普通关卡、掠夺、扫荡的战斗结算
/// </summary>
[System.Serializable]
public class BattleConsume : BattleConsumeBase
{
    /// <summary>
    /// 出战武将
    /// </summary>
    public List<int> heros;

    /// <summary>
    /// 雇佣的武将
    /// </summary>
    public EmployUse employ;

    /// <summary>
    /// 是否打掉主将 1是
    /// </summary>
    public int over_boss;

    /// <summary>
    /// 掠夺的金币
    /// </summary>
    public int get_gold;

    /// <summary>
    /// 掠夺的粮草
    /// </summary>
    public int get_food;
}
