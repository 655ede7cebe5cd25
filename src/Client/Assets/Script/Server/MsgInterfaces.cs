/// <summary>
/// 接收玩家升级消息
/// </summary>
public interface IMsgLevelUp
{
}

/// <summary>
/// 接收关卡节点完成消息（OnMapNodeComplete）
/// </summary>
public interface IMsgMapNodeComplete
{
}
