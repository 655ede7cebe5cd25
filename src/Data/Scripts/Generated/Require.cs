using LitJson;
using UnityEngine;

/// <summary>
/// 应答类型为T的请求: 应答以SendMessage交给reciver上名为callback的方法, 错误交给reciver上的INetReciver
/// </summary>
public class Require<T> : IRequire
{
    private readonly IWWWExtraForm m_form;
    private readonly string m_callback;
    private readonly GameObject m_reciver;

    public Require(IWWWExtraForm form, string callback, GameObject reciver)
    {
        m_form = form;
        m_callback = callback;
        m_reciver = reciver;
    }

    public IWWWExtraForm Form
    {
        get { return m_form; }
    }

    public GameResponseBase Decode(string text)
    {
        T res = JsonMapper.ToObject<T>(text);
        return (object)res as GameResponseBase;
    }

    public void OnResponse(GameResponseBase res)
    {
        if (m_reciver != null && !string.IsNullOrEmpty(m_callback))
        {
            m_reciver.SendMessage(m_callback, res, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void OnError(GameResponseBase res)
    {
        if (m_reciver == null)
        {
            return;
        }
        foreach (MonoBehaviour mon in m_reciver.GetComponents<MonoBehaviour>())
        {
            INetReciver reciver = mon as INetReciver;
            if (reciver != null)
            {
                reciver.OnNetRevierError(res);
            }
        }
    }
}
