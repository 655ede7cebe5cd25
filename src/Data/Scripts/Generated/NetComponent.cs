using System;
using System.Collections;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

/// <summary>
/// 网络组件基类: HTTP请求(WWW + 表单, 应答为JSON), 数据加密, Socket长连接(推送与聊天)
/// </summary>
public abstract class NetComponent : MonoBehaviour
{
    #region 加密

    /// <summary>
    /// 固定密钥
    /// </summary>
    public const string Key = "LdSocket#SGZ@2014";

    /// <summary>
    /// 动态签名的密钥
    /// </summary>
    protected string DKey { get; set; }

    /// <summary>
    /// 动态签名的序号, 每个逻辑请求加一
    /// </summary>
    protected int Index { get; set; }

    /// <summary>
    /// 加密: 文本的UTF8字节与密钥字节循环异或, 再转为Base64
    /// </summary>
    public static string Encrypt(string data, string key)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(data);
        Xor(bytes, key);
        return Convert.ToBase64String(bytes);
    }

    /// <summary>
    /// 用固定密钥解密
    /// </summary>
    public static string Decrypt(string data)
    {
        return Decrypt(data, Key);
    }

    /// <summary>
    /// 解密: Encrypt的逆运算
    /// </summary>
    public static string Decrypt(string data, string key)
    {
        byte[] bytes = Convert.FromBase64String(data);
        Xor(bytes, key);
        return Encoding.UTF8.GetString(bytes);
    }

    private static void Xor(byte[] bytes, string key)
    {
        byte[] keys = Encoding.UTF8.GetBytes(key);
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] ^= keys[i % keys.Length];
        }
    }

    /// <summary>
    /// 动态签名: "序号:MD5(请求内容+动态密钥+序号)", 之后序号加一
    /// </summary>
    protected string DyEncrypt(string data)
    {
        string sign = Index + ":" + MD5Help.CalMd5(data + DKey + Index);
        Index++;
        return sign;
    }

    #endregion

    #region Request

    private int m_reqCount;
    private int m_waitCount;

    /// <summary>
    /// 正在进行的HTTP请求数
    /// </summary>
    protected int ReqCount
    {
        get { return m_reqCount; }
    }

    /// <summary>
    /// 逻辑请求: 应答交给reciver上名为callback的方法, 错误交给reciver上的INetReciver. slice为真时不显示等待界面
    /// </summary>
    protected IEnumerator NetRequire<T>(WWWGameLogicForm form, string callback, GameObject reciver, bool slice) where T : GameResponseBase
    {
        IRequire req = new Require<T>(form, callback, reciver);
        yield return StartCoroutine(WaitResponse(req, slice));
    }

    /// <summary>
    /// 登录请求
    /// </summary>
    protected IEnumerator NetLoginRequire<T>(WWWGameLoginForm form, Action<T> action) where T : GameResponseBase
    {
        string callback = null;
        GameObject reciver = null;
        if (action != null)
        {
            callback = action.Method.Name;
            MonoBehaviour mon = action.Target as MonoBehaviour;
            reciver = mon == null ? null : mon.gameObject;
        }
        IRequire req = new Require<T>(form, callback, reciver);
        yield return StartCoroutine(WaitResponse(req));
    }

    /// <summary>
    /// 发出请求并等待应答: 网络错误 -> OnNetError; 应答出错(ErrorCheck) -> INetReciver与OnError; 否则 -> OnGetResponse与回调
    /// </summary>
    protected IEnumerator WaitResponse(IRequire req, bool slice = false)
    {
        WWW www = req.Form.Require();
        yield return StartCoroutine(WaitWWW(www, slice));
        if (www.error != null)
        {
            OnNetError(req, www);
            yield break;
        }

        GameResponseBase res = req.Decode(www.text);
        if (ErrorCheck(res))
        {
            req.OnError(res);
            OnError(res);
            yield break;
        }
        OnGetResponse(res);
        req.OnResponse(res);
    }

    /// <summary>
    /// 等待WWW完成, 第一个非slice请求开始时OnWaitWWW(0), 最后一个结束时OnWaitWWW(1)
    /// </summary>
    protected IEnumerator WaitWWW(WWW www, bool slice = false)
    {
        m_reqCount++;
        if (!slice)
        {
            m_waitCount++;
            if (m_waitCount == 1)
            {
                OnWaitWWW(0);
            }
        }
        yield return www;
        m_reqCount--;
        if (!slice)
        {
            m_waitCount--;
            if (m_waitCount == 0)
            {
                OnWaitWWW(1);
            }
        }
    }

    /// <summary>
    /// 每个正确的应答
    /// </summary>
    protected abstract void OnGetResponse(GameResponseBase res);

    /// <summary>
    /// 0: 开始等待网络; 1: 等待结束
    /// </summary>
    protected abstract void OnWaitWWW(int i);

    /// <summary>
    /// 网络错误(WWW.error), req可重发
    /// </summary>
    protected abstract void OnNetError(IRequire req, WWW www);

    /// <summary>
    /// 应答是否出错
    /// </summary>
    protected abstract bool ErrorCheck(GameResponseBase res);

    /// <summary>
    /// 出错的应答
    /// </summary>
    protected abstract void OnError(GameResponseBase res);

    #endregion

    #region Socket

    private const float ConnectTimeOut = 15f;
    private const int ReciveBufferSize = 4096;

    private Socket m_socket;
    private bool m_dealSocket;

    protected Socket Socket
    {
        get { return m_socket; }
    }

    /// <summary>
    /// 连接Socket服务器, 超时或失败 -> OnConnectTimeOut; 成功后开始接收, 并开启DealSocket
    /// </summary>
    protected IEnumerator Connect(string host, int port)
    {
        CloseSocket();
        NetMsg.Clear();
        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        m_socket = socket;
        System.Threading.Tasks.Task task = socket.ConnectAsync(host, port);
        float start = Time.realtimeSinceStartup;
        while (!task.IsCompleted)
        {
            if (Time.realtimeSinceStartup - start > ConnectTimeOut)
            {
                Debug.Log("Socket connect timeout:" + host + ":" + port);
                socket.Close();
                OnConnectTimeOut();
                yield break;
            }
            yield return null;
        }
        if (task.IsFaulted)
        {
            Debug.Log("Socket connect failed:" + host + ":" + port + " " + task.Exception.GetBaseException().Message);
            socket.Close();
            OnConnectTimeOut();
            yield break;
        }
        Debug.Log("Socket connected:" + host + ":" + port);
        StartCoroutine(ReciveSocket(socket));
        if (!m_dealSocket)
        {
            m_dealSocket = true;
            StartCoroutine(DealSocket());
        }
    }

    /// <summary>
    /// 发送原始字节
    /// </summary>
    protected bool NetSendMsg(byte[] buffer)
    {
        if (m_socket == null || !m_socket.Connected)
        {
            return false;
        }
        try
        {
            m_socket.Send(buffer);
            return true;
        }
        catch (SocketException e)
        {
            Debug.Log("Socket send failed:" + e.Message);
            return false;
        }
    }

    /// <summary>
    /// 每帧读取收到的数据交给OnReciveMsg; OnReciveMsg返回真时, 再以空数据调用, 取出已拼好的下一条消息
    /// </summary>
    private IEnumerator ReciveSocket(Socket socket)
    {
        byte[] buffer = new byte[ReciveBufferSize];
        while (socket == m_socket)
        {
            int count = -1;
            try
            {
                if (socket.Poll(0, SelectMode.SelectRead))
                {
                    count = socket.Receive(buffer);
                }
            }
            catch (SocketException e)
            {
                Debug.Log("Socket recive failed:" + e.Message);
                count = 0;
            }
            catch (ObjectDisposedException)
            {
                count = 0;
            }

            if (count == 0)
            {
                Debug.Log("Socket closed");
                socket.Close();
                OnConnectTimeOut();
                yield break;
            }
            if (count > 0)
            {
                byte[] data = new byte[count];
                Buffer.BlockCopy(buffer, 0, data, 0, count);
                bool more = OnReciveMsg(data);
                while (more)
                {
                    more = OnReciveMsg(new byte[0]);
                }
            }
            yield return null;
        }
    }

    private void CloseSocket()
    {
        if (m_socket != null)
        {
            m_socket.Close();
        }
    }

    internal void OnDestroy()
    {
        Socket socket = m_socket;
        m_socket = null;
        if (socket != null)
        {
            socket.Close();
        }
    }

    /// <summary>
    /// 连接超时或断开
    /// </summary>
    protected abstract void OnConnectTimeOut();

    /// <summary>
    /// 收到数据, 返回真表示取出了一条消息
    /// </summary>
    protected abstract bool OnReciveMsg(byte[] recivebuffer);

    /// <summary>
    /// 在主线程处理收到的消息
    /// </summary>
    protected abstract IEnumerator DealSocket();

    #endregion
}
