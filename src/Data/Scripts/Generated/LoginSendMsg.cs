/// <summary>
/// Socket登录
/// </summary>
public class LoginSendMsg : NetSendMsg
{
    public string sessionToken;

    public override int cmd
    {
        get { return (int)EmOpCode.Login; }
    }
}
