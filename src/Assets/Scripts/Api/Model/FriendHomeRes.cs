/*
 * Friend home view: the friend's role data, last cooldown values, help counts, gifted hero ids and
 * building levels keyed by string, plus the shared RoleBasicData and its RoleFriendData extension,
 * which adds quality.
 */
using System.Collections.Generic;
using SerData;
using System;

[Serializable]
public class FriendHomeRes : GameResponseBase
{
    public RoleFriendData role;
    public int lastCooldownGold;
    public int lastCooldownWine;
    //用了好友帮忙的次数
    public int helpCount;
    //好友使用你的帮忙收益次数
    public int beHelpCount;
    //赠送武将列表
    public List<int> generalIds;
    public FriendHomeRes()
    {

    }
    public Dictionary<string, build_Info> builds { get; set;}
}


[Serializable]
public class build_Info
{
    public build_Info()
    {

    }
    public int build_id { get; set; }
    public int build_level { get; set; }
}


[Serializable]
public class RoleBasicData
{
    public string uid;
    public string r_name;
    public int level;
    public int sex;
}

[Serializable]
public class RoleFriendData:RoleBasicData
{
    public int quality;
}
