/// <summary>
/// 接收动作帧事件
/// </summary>
public interface IAniEventRecive
{
}
