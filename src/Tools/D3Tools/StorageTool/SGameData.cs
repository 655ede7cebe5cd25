/*
 * Holds app-wide values (the default account, the server name and the protocol version) in keys
 * that do not depend on any account.
 */
using System;
using UnityEngine;

public class SGameData : StoreData
{
	public SGameData()
    {
    }


	protected override PlayerPrefsKey Prefix
    {
        get { return PlayerPrefsKey.Game; }
    }

	/// <summary>
	/// For key account, the result is app, an underscore, the Prefix text, an underscore and
	/// account. The same key is used by every login.
	/// </summary>
	protected override string MakeGenKey(string key)
	{
		return "app" + "_" + Prefix + "_" + key;
	}

    /// <summary>
    /// 默认账户名称
    /// </summary>
    public string Account
	{
		get
        {
            string value;
            TryGetString("account", out value);
            return value;
        }
		set { SetString("account", value); }
	}

    /// <summary>
    /// 服务器名称
    /// </summary>
	public string Server
	{
        get
        {
            string value;
            TryGetString("server", out value);
            return (value != null ? WWW.UnEscapeURL(value) : null);
        }
		// Input is URL-unescaped before it is stored, so s%201 is stored as s 1; the getter also
		// unescapes on read.
		set { 
			var serverEuml = WWW.UnEscapeURL(value);
			SetString("server", serverEuml); }
	}

    /// <summary>
    /// 协议版本
    /// </summary>
    /// <value>The version.</value>
    public string Version
    {
        get
        {
            string value;
            TryGetString("version", out value);
            return value;
        }
        set { SetString("version", value); }
    }
}
