/// <summary>
/// 防守阵型中的士兵
/// </summary>
public class BlackHeroDefItem : IDefItem
{
    /// <summary>
    /// 士兵ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 站位
    /// </summary>
    public int pos;
}
