/// <summary>
/// 防守阵型中的一个武将（ID 为武将 ID）
/// </summary>
public interface IDefItem
{
    int ID { get; }
}
