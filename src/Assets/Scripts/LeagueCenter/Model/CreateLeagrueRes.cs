/*
 * League response models for creation, list, query, search and contribution, plus member, member
 * info and shop data. League is the shared record reused by LeagueRes, LeagueListRes,
 * LeagueInfoRes and LeagueSearchRes. LeagueInfoRes joins two string-keyed maps, Member rows with
 * position and contribution data and MemberInfos with name and level, and ApplyListRes reuses
 * MemberInfos for its result.
 */
using System.Collections.Generic;
using System;

#region 信息接口相关

/// <summary>
/// 1.2.1军团创建创建军团接口
/// </summary>
[Serializable]
public class LeagueRes:GameResponseBase

{
	public League league{get;set;}
}

/// <summary>
/// 军团信息
/// </summary>
[Serializable]
public class League
{
	public League ()
	{
	}
	public string league_name{ get; set;}
	public int level{ get; set;}
	public string cmd_uid{ get; set;}
	public int resource{ get; set;}
	public string notice{ get; set;}
	public string create_time{ get; set;}
	public int vitality{ get; set;}
	/// <summary>
	/// Per-building levels for money, wine, shop and train sit beside the league level and
	/// member_count.
	/// </summary>
	public int build_money_lv{ get; set;}
	public int build_wine_lv{ get; set;}
	public int build_shop_lv{ get; set;}
	public int build_train_lv{ get; set;}
	public int member_count{ get; set;}
}

/// <summary>
/// 1.2.2军团列表
/// </summary>
[Serializable]
public class LeagueListRes:GameResponseBase
{
	/// <summary>
	/// Leagues keyed by string; allCount is a separate field set apart from this map.
	/// </summary>
	public Dictionary<string,League> result{ get; set; }
	public int allCount{ get; set;}
}

/// <summary>
/// 1.2.5 军团查询接口
/// </summary>
[Serializable]
public class LeagueInfoRes:GameResponseBase
{
	public League league { get; set; }
	public Dictionary<string,Member> members { get; set; }
	public string cmd_name { get; set; }
	/// <summary>
	/// Holds only name and level; position and contribution live in members instead.
	/// </summary>
	public Dictionary<string,MemberInfos> memberInfos {get;set;}
	public OtherInfo otherInfo{ get; set; }
	public int    vitality {get; set; }
}

/// <summary>
/// 其他信息
/// </summary>
[Serializable]
public class OtherInfo
{
	public OtherInfo ()
	{
	}
	/// <summary>
	/// 0表示今天没有贡献，1表示今天有贡献!=0表示有贡献
	/// </summary>
	/// <value>The has contribute.</value>
	public string hasContribute{ get; set;}
}

/// <summary>
/// 联盟成员信息
/// </summary>
[Serializable]
public class Member
{
	public Member ()
	{
	}
	public string league_name{ get; set;}
	public string uid{ get; set;}
	public int position{ get; set;}
	public int contribute{ get; set;}
	public int all_contribute{ get; set;}
	public int flower_count{ get; set;}
	public int flower_received{ get; set;}
	public string last_flowwer_time{ get; set;}
}

/// <summary>
/// 成员信息
/// </summary>
[Serializable]
public class MemberInfos
{
	public string r_name{ get; set;}
	public int level{ get; set; }
}


/// <summary>
/// 1.2.5.2 申请列表复用军团信息查询的协议
/// </summary>
[Serializable]
public class ApplyListRes:GameResponseBase
{
	public Dictionary<string,MemberInfos> result { get; set; }
}


/// <summary>
/// 贡献接口返回封装
/// </summary>
[Serializable]
public class ContributeRes:GameResponseBase
{
	/// <summary>
	/// Contribution value returned together with the gold used and goldBond amounts.
	/// </summary>
	public int contribute{ get; set; }
		public int useGold { get; set; }
		public int goldBond { get; set; }

}

/// <summary>
/// 军团搜索接口
/// </summary>
[Serializable]
public class LeagueSearchRes:GameResponseBase
{
	public League league{ get; set; }
	/// <summary>
	/// memberCount sits beside League, which carries its own member_count as well.
	/// </summary>
	public int memberCount{ get; set; }
}

#endregion

#region 联盟商店相关

/// <summary>
/// 1.2.4军团商店
/// </summary>
[Serializable]
public class LeagueShopRes:GameResponseBase
{
	/// <summary>
	/// Each list entry is its own string-keyed ShopItems map, so the shop arrives as a sequence of
	/// maps.
	/// </summary>
	public List<Dictionary<string,ShopItems>> itemList { get; set; }
}

#endregion
