/// <summary>
/// 发往Socket服务器的消息, cmd为操作码, 其余公开成员作为JSON内容
/// </summary>
public abstract class NetSendMsg
{
    public abstract int cmd { get; }
}
