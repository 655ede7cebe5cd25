using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 聊天管理:经NetworkManager的Socket收发聊天
/// </summary>
public class ChatManager : MonoBehaviour, IReciver
{
    private static readonly EmOpCode s_chatCode = (EmOpCode)new ChatSendMsg().cmd;

    private NetworkManager m_net;

    /// <summary>
    /// 当前私聊的好友(好友列表点击聊天时写入)
    /// </summary>
    public ChatMessage ChatMessageF = new ChatMessage();

    /// <summary>
    /// 收到的聊天("说话人:内容")
    /// </summary>
    public List<string> Records = new List<string>();

    internal void Awake()
    {
        m_net = GetComponent<NetworkManager>();
    }

    /// <summary>
    /// 连接并登录Socket服务器,接收聊天
    /// </summary>
    public IEnumerator Connect()
    {
        var gm = AppRoot.GetInstance<GameManager>();
        if (gm.LocalTest)
        {
            yield break;
        }
        m_net.AddListenner(s_chatCode, this);
        yield return StartCoroutine(m_net.SocketLogin());
    }

    /// <summary>
    /// 说一句话:有私聊对象时私聊,否则世界聊天
    /// </summary>
    public void Send(string msg)
    {
        var chat = new ChatSendMsg
        {
            uid = PlayerData.RoleData != null ? PlayerData.RoleData.uid : string.Empty,
            name = PlayerData.Name,
            target = ChatMessageF.uid,
            msg = msg,
        };
        m_net.NetSendMsg(chat);
    }

    public void OnReciveMsg(NetMsg msg)
    {
        var chat = JsonMapper.ToObject<ChatSendMsg>(msg.GetMsg());
        string myuid = PlayerData.RoleData != null ? PlayerData.RoleData.uid : string.Empty;
        bool fromMe = chat.uid == myuid;
        //别人之间的私聊不显示
        if (!string.IsNullOrEmpty(chat.target) && chat.target != myuid && !fromMe)
        {
            return;
        }
        Records.Add(chat.name + ":" + chat.msg);
        if (!fromMe)
        {
            PlayerData.AddChat(chat.name);
        }
    }
}
