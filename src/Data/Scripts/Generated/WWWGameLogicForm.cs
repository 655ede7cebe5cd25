using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// 游戏逻辑请求表单: 服务器地址 + sessionToken + 字段(api, c, ...) + 动态签名sign, 以GET发出
/// </summary>
public class WWWGameLogicForm : IWWWExtraForm
{
    private readonly string m_host;
    private readonly string m_session;
    private readonly Func<string, string> m_encrypt;
    private readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

    public WWWGameLogicForm(string host, string session, Func<string, string> encrypt)
    {
        m_host = host;
        m_session = session;
        m_encrypt = encrypt;
    }

    public void AddField(string name, object value)
    {
        m_fields.Add(new KeyValuePair<string, string>(name, Convert.ToString(value, CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// 每次调用重新签名(序号递增), 重发的请求也是新的签名
    /// </summary>
    public WWW Require()
    {
        StringBuilder query = new StringBuilder();
        query.Append("sessionToken=").Append(Uri.EscapeDataString(m_session ?? string.Empty));
        foreach (KeyValuePair<string, string> field in m_fields)
        {
            query.Append('&').Append(Uri.EscapeDataString(field.Key)).Append('=').Append(Uri.EscapeDataString(field.Value));
        }
        string data = query.ToString();
        string url = m_host + (m_host.Contains("?") ? "&" : "?") + data + "&sign=" + Uri.EscapeDataString(m_encrypt(data));
        return new WWW(url);
    }
}
