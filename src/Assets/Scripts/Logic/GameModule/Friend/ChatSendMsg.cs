/// <summary>
/// 聊天的一句话:经Socket发出(好友消息的操作码),服务器转给在线的玩家
/// </summary>
public class ChatSendMsg : FriendSendMsg
{
    /// <summary>
    /// 说话人
    /// </summary>
    public string uid;
    public string name;

    /// <summary>
    /// 私聊对象,为空是世界聊天
    /// </summary>
    public string target;

    public string msg;
}
