/*
 * Persists per-building levels and resource collection times for one account and server. A level
 * is copied into an in-memory dictionary the first time it is read or written, so later reads skip
 * PlayerPrefs. Collection times are stored as DateTime text.
 */
using System.Collections.Generic;
using UnityEngine;

public class SBuildingData : PlayerStoreData
{
    public SBuildingData(string account,string server) : base(account,server)
    {
    }

	/// <summary>
	/// Holds every level read or written through this instance, keyed by building id.
	/// </summary>
	private readonly Dictionary<string, int> m_buildings = new Dictionary<string, int>();


    protected override PlayerPrefsKey Prefix
    {
        get { return PlayerPrefsKey.Building; }
    }

    public void SetBuildingLevel(string buildingid, int level)
    {
        SetInt(buildingid, level);
        Sync(buildingid, level);
    }

    /// <summary>
    /// An unseen building defaults to level 1, and that 1 is also written to PlayerPrefs so later
    /// reads find the key.
    /// </summary>
    public int GetBuildingLevel(string buildingid)
    {
        if (m_buildings.ContainsKey(buildingid))
        {
            return m_buildings[buildingid];
        }
        int level = 1;
        if (!HasKey(buildingid))
        {
            SetInt(buildingid, 1);
        }
        else
        {
            level = GetInt(buildingid);
        }
        Sync(buildingid, level);
        return level;
    }

    void Sync(string buildingid, int level)
    {
        if (!m_buildings.ContainsKey(buildingid))
        {
            m_buildings.Add(buildingid, 0);
        }
        m_buildings[buildingid] = level;
    }

    public void SetCollectTime(int buildType, System.DateTime now)
    {
        SetString(buildType + "_time", now.ToString());
    }

    /// <summary>
    /// The key is the type number plus _time, so type 3 uses 3_time. A missing key is first filled
    /// with the current time.
    /// </summary>
    public System.DateTime GetCollectTime(int buildType)
    {
        string key = buildType + "_time";
        if (!HasKey(key))
        {
            SetCollectTime(buildType, System.DateTime.Now);
            return System.DateTime.Now;
        }
        string str = GetString(key);
        return System.DateTime.Parse(str);
    }
}
