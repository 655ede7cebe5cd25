/*
 * Friend messages keyed by string, each a FriendInfo with base role data and a levelUpTag flag;
 * FriendBaseData holds uid, name, level, fight power and sex, and EnergyInfo a uid and name.
 */
using System.Collections.Generic;
using System;

public class FriendMsg : GameResponseBase
{
    public FriendMsg()
    {

    }
    public Dictionary<string,FriendInfo> msgs { get;set; }
}

[Serializable]
public class FriendBaseData
{
    public FriendBaseData()
    {}
	public string uid{get;set;}

	public string r_name{get;set;}

	public int level{get;set;}

	//战斗力
	public int fight_power{get;set;}

	public int sex{ get; set;}
}

public class FriendInfo
{
	public FriendInfo(){}

	public FriendBaseData role{get;set;}

	public bool levelUpTag{ get; set;}
}

public class EnergyInfo
{
    public string uid;
    public string name;
}
