/*
 * Keeps per-player local data in PlayerStoreData subclasses, each built from an account or uid and
 * a server, and each returning its own PlayerPrefsKey prefix. SRoleData turns bag, hero and unit
 * lists into Ser* types, writes them as LitJson text under fixed keys, and rebuilds game objects
 * on read. STeamData stores two lists of hero ids as comma-separated text. SSignData,
 * SSoftBootData and STaskEveryDayData add only a prefix. Role getters return null when nothing
 * usable is stored, while team getters return an empty list.
 */
using GameData;
using LitJson;
using SerData;
using System;
using System.Collections.Generic;

public class SRoleData : PlayerStoreData
{
    public SRoleData(string account, string server):base(account,server)
    { }

    protected override PlayerPrefsKey Prefix
    {
        get { return PlayerPrefsKey.Role; }
    }


    public List<BagPropData> GetBagData()
    {
        //存储是string
        var bagdata = GetString("bag");
        //先序列化回序列化数据

        var serbagdata = JsonMapper.ToObject<List<SerData.SerBagPropData>>(bagdata, true);

        // A failed read returns null rather than an empty list, so callers must check for null.
        if (serbagdata == null)
        {
            return null;
        }
        //转换为gamedata
        List<BagPropData> bagprops = new List<BagPropData>();
        foreach (var item in serbagdata)
        {
            // Each entry is rebuilt through the BagPropData constructor, the inverse of ToProp in
            // SetBagData.
            bagprops.Add(new BagPropData(item));
        }

        return bagprops;
    }

    public void SetBagData(List<BagPropData> bagprops)
    {
        if (bagprops == null)
        {
            // A null list is stored as an empty string, which is not the same as "[]" for an empty
            // list.
            SetString("bag", string.Empty);
            return;
        }
        //转换为序列化数据
        List<SerBagPropData> serbagprops = new List<SerBagPropData>();
        foreach (BagPropData t in bagprops)
        {
            serbagprops.Add(t.ToProp());
        }

        //到处为json
        string serbagdata = JsonMapper.ToJson(serbagprops);
        //转换为string保存;
        SetString("bag", serbagdata);
    }

    //保存暗雷英雄
    public void SetHeroData(List<RedHeroData> heros)
    {
        if (heros == null)
        {
            return;
        }
        List<SerRedHeroData> temp = new List<SerRedHeroData>();
        foreach (var hero in heros)
        {
            // The cast assumes every hero's Data is a RedHeroBattleData. Any other type throws
            // InvalidCastException.
            var goldhero = (RedHeroBattleData)hero.Data;
            temp.Add(goldhero.ToSerData());
        }
        var json = JsonMapper.ToJson(temp);

        SetString("Hero", json);
    }

    public List<RedHeroData> GetHeroData()
    {
        var json = GetString("Hero");
		// An empty value means nothing was saved, and null is returned before any parse.
		if(string.IsNullOrEmpty(json))
		{
			return null;
		}
        var t = JsonMapper.ToObject<List<SerRedHeroData>>(json, true);
        if (t == null)
        {
            return null;
        }
        List<RedHeroData> temp = new List<RedHeroData>();
        foreach (var i in t)
        {
            // Rebuilds two layers: a RedHeroBattleData from the saved data, wrapped in a
            // RedHeroData.
            temp.Add(new RedHeroData(new RedHeroBattleData(i)));
        }
        return temp;
    }

    /// <summary>
    /// 保存暗岗兵
    /// </summary>
    public void SetUnitData(List<BlackHeroData> units)
    {
        // units is enumerated directly, so it must not be null.
        var logs = new List<SerBlackHeroData>();
        foreach (var unit in units)
        {
            var heroData = (BlackHeroBattleData)unit.Data;
            logs.Add(heroData.ToSerData());
        }

        //到处为json
        var unitData = JsonMapper.ToJson(logs);
        //转换为string保存;
        SetString("Unit", unitData);
    }

    /// <summary>
    /// 获取暗岗兵
    /// </summary>
    public List<BlackHeroData> GetUnitData()
    {
        var unitData = GetString("Unit");//存储是string
		if(string.IsNullOrEmpty(unitData))
		{
			return null;
		}
        var serunits = JsonMapper.ToObject<List<SerBlackHeroData>>(unitData, true);//先序列化回序列化数据
        if (serunits == null)
        {
            return null;
        }
        var units = new List<BlackHeroData>();
        foreach (var serunit in serunits)
        {
            // Uses the same two-layer rebuild as GetHeroData, with BlackHero types.
            units.Add(new BlackHeroData(new BlackHeroBattleData(serunit)));
        }
        return units;
    }
}

public class SSignData : PlayerStoreData
{
    public SSignData(string uid, string server)
        : base(uid, server)
    {
    }

    protected override PlayerPrefsKey Prefix
    {
        get { return PlayerPrefsKey.Sign; }
    }
}

public class SSoftBootData : PlayerStoreData
{

    public SSoftBootData(string account, string server)
        : base(account, server)
    {
        // Inited starts false for each new instance and lives only in memory, not written through
        // SetString.
        Inited = false;
    }

    public bool Inited { get; set; }

    protected override PlayerPrefsKey Prefix
    {
        get { return PlayerPrefsKey.SoftBoot; }
    }
}

public class STaskEveryDayData : PlayerStoreData
{
    public STaskEveryDayData(string uid, string server)
        : base(uid, server)
    {
    }

    protected override PlayerPrefsKey Prefix
    {
        get { return PlayerPrefsKey.TaskEveryDay; }
    }
}

public class STeamData : PlayerStoreData
{
    public STeamData(string account, string server)
        : base(account, server)
    {
    }

    protected override PlayerPrefsKey Prefix
    {
        get
        {
            return PlayerPrefsKey.Team;
        }
    }
    /// <summary>
    /// "team" and "burTeam" hold two separate id lists under the same Team prefix.
    /// </summary>
    const string Key = "team";
    public void SaveTeam(int[] heroids)
    {
        // Null or empty input writes an empty string, which GetTeam reads back as an empty list
        // because int.TryParse fails on "".
        if (heroids == null || heroids.Length == 0)
        {
            SetString(Key, string.Empty);
        }
        else
        {
            // For example, {3, 15, 7} is stored as "3,15,7".
            string s = heroids[0].ToString();
            for (int i = 1; i < heroids.Length; i++)
            {
                s += ","+heroids[i];
            }
            SetString(Key, s);
        }
    }

    public List<int> GetTeam()
    {
        List<int> heroIds = new List<int>();
        // A missing key gives an empty list, never null.
        if (HasKey(Key))
        {
            string s = GetString(Key);
            string[] ss = s.Split(',');
            foreach (var item in ss)
            {
                int id;
                // Pieces that do not parse are dropped, so "3,,x,7" reads back as [3, 7].
                if (int.TryParse(item,out id))
                {
                    heroIds.Add(id);
                }
            }
        }
        return heroIds;
    }
    const string BurningKey = "burTeam";
    /// <summary>
    /// Uses the same format as SaveTeam, written under BurningKey instead.
    /// </summary>
    public void SaveBurningTeam(int[] heroids)
    {
        if (heroids == null || heroids.Length == 0)
        {
            SetString(BurningKey, string.Empty);
        }
        else
        {
            string s = heroids[0].ToString();
            for (int i = 1; i < heroids.Length; i++)
            {
                s += "," + heroids[i];
            }
            SetString(BurningKey, s);
        }
    }

    public List<int> GetBurningTeam()
    {
        List<int> heroIds = new List<int>();
        if (HasKey(BurningKey))
        {
            string s = GetString(BurningKey);
            string[] ss = s.Split(',');
            foreach (var item in ss)
            {
                int id;
                if (int.TryParse(item, out id))
                {
                    heroIds.Add(id);
                }
            }
        }
        return heroIds;
    }
}
