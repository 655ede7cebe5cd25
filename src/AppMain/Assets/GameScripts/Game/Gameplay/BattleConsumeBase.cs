/// <summary>
/// 战斗结算(BattleFieldCommon.Consume),战斗结束时填好,加密后发给服务器
/// </summary>
[System.Serializable]
public abstract class BattleConsumeBase
{
    /// <summary>
    /// 结果 1胜 0负
    /// </summary>
    public int result;
}
