/// <summary>
/// 防守阵型中的红色武将
/// </summary>
public class RedHeroDefItem : IDefItem
{
    /// <summary>
    /// 武将ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 站位
    /// </summary>
    public int pos;

    public int Position
    {
        get { return pos; }
    }
}
