/// <summary>
/// Socket心跳
/// </summary>
public class HeartSendMsg : NetSendMsg
{
    public override int cmd
    {
        get { return (int)EmOpCode.Heart; }
    }
}
