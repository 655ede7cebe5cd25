using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// 登录请求表单: 服务器地址 + 字段(api, c, ...), 以GET发出
/// </summary>
public class WWWGameLoginForm : IWWWExtraForm
{
    private readonly string m_host;
    private readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

    public WWWGameLoginForm(string host)
    {
        m_host = host;
    }

    public void AddField(string name, object value)
    {
        m_fields.Add(new KeyValuePair<string, string>(name, Convert.ToString(value, CultureInfo.InvariantCulture)));
    }

    public WWW Require()
    {
        StringBuilder query = new StringBuilder();
        foreach (KeyValuePair<string, string> field in m_fields)
        {
            if (query.Length > 0)
            {
                query.Append('&');
            }
            query.Append(Uri.EscapeDataString(field.Key)).Append('=').Append(Uri.EscapeDataString(field.Value));
        }
        string url = m_host + (m_host.Contains("?") ? "&" : "?") + query;
        return new WWW(url);
    }
}
