/// <summary>
/// 逻辑请求出错时的接收者(请求回调所在的物体上)
/// </summary>
public interface INetReciver
{
    void OnNetRevierError(GameResponseBase response);
}
