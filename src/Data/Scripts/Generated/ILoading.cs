/// <summary>
/// 正在加载（请求中）
/// </summary>
public interface ILoading
{
}
