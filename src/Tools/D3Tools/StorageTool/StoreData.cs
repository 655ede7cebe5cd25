/*
 * Wraps PlayerPrefs so each subclass reads and writes under keys built by its own MakeGenKey.
 * Every access goes through MakeKey, which records the built key in m_keys so that ClearAll can
 * later delete exactly those keys. Each write calls PlayerPrefs.Save. PlayerStoreData scopes keys
 * to an account and server pair, while other subclasses define their own key scheme.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class StoreData
{

	protected abstract PlayerPrefsKey Prefix{ get;}
	protected abstract string MakeGenKey(string key);

	protected virtual void OnMakeData()
    {
        
    }

	//这个是对本次的登录的账户
    public bool HaveData()
    {
        // The marker key is the runtime type name, such as SAccountData, so each subclass has its
        // own marker.
        string type = GetType().ToString();
        return HasKey(type);
    }

	//这个是对所有账户进行标记的
	public void MakeData()
    {
		string type = GetType().ToString();
		SetInt(type, 1);
		OnMakeData();
    }

	//内部封装
	public void ClearKey(string key)
    {
        string mkey = MakeKey(key);
        PlayerPrefs.DeleteKey(mkey);
        PlayerPrefs.Save();
    }

	/// <summary>
	/// Returns false and sets res to null when the key is absent. GetString cannot tell a missing
	/// key from a stored value.
	/// </summary>
	public bool TryGetString(string key, out string res)
    {
        string mkey = MakeKey(key);
        if (PlayerPrefs.HasKey(mkey))
        {
            res = PlayerPrefs.GetString(mkey);
            return true;
        }
        else
        {
            res = null;
            return false;
        }
    }

	public string GetString(string key)
	{
		string mkey = MakeKey(key);
		return PlayerPrefs.GetString(mkey);
	}

	public int GetInt(string key)
	{
		string mkey = MakeKey(key);
		return PlayerPrefs.GetInt(mkey);
	}

	public void SetString(string key, string value)
	{
		string mkey = MakeKey(key);
		PlayerPrefs.SetString(mkey, value);
		PlayerPrefs.Save();
	}

	public void SetInt(string key, int value)
	{
		string mkey = MakeKey(key);
		PlayerPrefs.SetInt(mkey, value);
		PlayerPrefs.Save();
	}

	public bool HasKey(string key)
	{
		string mkey = MakeKey(key);
		return PlayerPrefs.HasKey(mkey);
	}

	List<string> m_keys = new List<string>();
	string MakeKey(string key)
	{
		string mkey = MakeGenKey(key);
		if (!m_keys.Contains(mkey))
		{
			m_keys.Add(mkey);
		}

		return mkey;
	}

	/// <summary>
	/// Deletes only the keys built through this instance; keys written in an earlier session and
	/// not touched since remain.
	/// </summary>
	public void ClearAll()
    {
        foreach (var key in m_keys)
        {
            PlayerPrefs.DeleteKey(key);
        }
		m_keys = new List<string>();
    }


}


public abstract class PlayerStoreData : StoreData
{
	private readonly string m_account;
	private readonly string m_server;

	protected PlayerStoreData(string account,string server)
    {
		this.m_account = account;
		this.m_server = server;
    }


	/// <summary>
	/// For account a1 and server s1, key token becomes a1_s1_, then the Prefix text, then _token.
	/// </summary>
	protected override string MakeGenKey(string key)
	{
		var mkey = m_account + "_" + m_server + "_" + Prefix + "_" + key;
		return mkey;
	}
}
