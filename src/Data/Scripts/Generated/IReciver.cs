/// <summary>
/// Socket消息的接收者(NetworkManager.AddListenner按操作码登记)
/// </summary>
public interface IReciver
{
    void OnReciveMsg(NetMsg msg);
}
