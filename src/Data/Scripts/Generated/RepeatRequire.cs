/// <summary>
/// 网络错误后重发的请求: 同一表单(重新签名), 同一请求者
/// </summary>
public class RepeatRequire : IRequire
{
    private readonly IRequire m_require;

    public RepeatRequire(IRequire require)
    {
        m_require = require;
    }

    public IWWWExtraForm Form
    {
        get { return m_require.Form; }
    }

    public GameResponseBase Decode(string text)
    {
        return m_require.Decode(text);
    }

    public void OnResponse(GameResponseBase res)
    {
        m_require.OnResponse(res);
    }

    public void OnError(GameResponseBase res)
    {
        m_require.OnError(res);
    }
}
