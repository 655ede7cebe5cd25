/// <summary>
/// 武将品质(HeroBattleData.Quality):达到奇才开小技能,达到神话开第二个小技能
/// </summary>
public static class Quaity
{
    /// <summary>
    /// 奇才
    /// </summary>
    public const int Wondering = 2;

    /// <summary>
    /// 神话
    /// </summary>
    public const int Myth = 6;
}
