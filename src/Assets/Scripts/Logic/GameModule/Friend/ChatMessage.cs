/// <summary>
/// 聊天对象(私聊的好友)
/// </summary>
public class ChatMessage
{
    public string uid;
    public string name;
    public int level;
    public int sex;
}
