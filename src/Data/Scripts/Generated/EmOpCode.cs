/// <summary>
/// Socket消息操作码(FriendSendMsg的操作码为4)
/// </summary>
public enum EmOpCode
{
    Login = 1,
    Heart = 2,
}
