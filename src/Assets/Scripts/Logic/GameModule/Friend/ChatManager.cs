using System.Collections;
using UnityEngine;

/// <summary>
/// 聊天管理:经NetworkManager的Socket连接聊天服务器
/// </summary>
public class ChatManager : MonoBehaviour
{
    private NetworkManager m_net;

    /// <summary>
    /// 当前私聊的好友(好友列表点击聊天时写入)
    /// </summary>
    public ChatMessage ChatMessageF = new ChatMessage();

    internal void Awake()
    {
        m_net = GetComponent<NetworkManager>();
    }

    /// <summary>
    /// 连接并登录Socket服务器
    /// </summary>
    public IEnumerator Connect()
    {
        var gm = AppRoot.GetInstance<GameManager>();
        if (gm.LocalTest)
        {
            yield break;
        }
        yield return StartCoroutine(m_net.SocketLogin());
    }
}
