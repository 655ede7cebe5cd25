/// <summary>
/// 掠夺战报(战报回放用)
/// </summary>
public class PvPBattleReport
{
    /// <summary>
    /// 服务器记下的战报内容
    /// </summary>
    private string m_info;

    /// <summary>
    /// 由服务器的战报内容生成战报
    /// </summary>
    public static PvPBattleReport CreatePvPReportFrom(string info)
    {
        return new PvPBattleReport { m_info = info };
    }
}
