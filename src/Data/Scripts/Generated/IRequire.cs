/// <summary>
/// 一个逻辑请求: 表单, 应答的解析与分发
/// </summary>
public interface IRequire
{
    IWWWExtraForm Form { get; }

    /// <summary>
    /// 把应答的JSON文本解析为应答对象
    /// </summary>
    GameResponseBase Decode(string text);

    /// <summary>
    /// 正确的应答交给请求者
    /// </summary>
    void OnResponse(GameResponseBase res);

    /// <summary>
    /// 出错的应答交给请求者
    /// </summary>
    void OnError(GameResponseBase res);
}
