/*
 * Defines the reply shapes the client reads back for building actions, building detail screens,
 * the tavern hero list, item selling and daily sign-in. Reply classes derive from GameResponseBase
 * and nest plain data classes. An upgrade reply carries a full BuildData. The detail reply carries
 * the smaller BuildingBaseData, string-keyed shop goods and a ResColletRes resource block. The
 * types hold no logic: every value is whatever the reply's deserializer assigned.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SerData;

public class BuildUpgradeRes : GameResponseBase
{
	public	BuildData build;//升级或修理后的建筑的数据

}


#region 建筑物数据
/// <summary>
/// Full building record with identity and level, combat values, resource rates and caps, and the
/// same four timer values that BuildingBaseData carries.
/// </summary>
[Serializable]
public class BuildData
{
    public string uid { get; set; }
    public int build_id { get; set; }
    public int build_level { get; set; }
    public int attack { get; set; }
    public int hp { get; set; }
    public int radius { get; set; }
    public int area { get; set; }
    public int fight_power { get; set; }
    public int fight_power_max { get; set; }
    public int gold_max { get; set; }
    public int food_add { get; set; }
    public int food_max { get; set; }
    public int things_add { get; set; }
    public int things_max { get; set; }
    public int stone_add { get; set; }
    public int stone_max { get; set; }
    public long collect_time { get; set; }
    public long cooling_time { get; set; }
    public long cooling_time_max { get; set; }
    public long cooling_time_reset_time { get; set; }
}

/// <summary>
/// Subset of BuildData with only uid, id, level and the four timer values; BuildingRes uses it in
/// place of the full record.
/// </summary>
[Serializable]
public class BuildingBaseData
{
    public string uid { get; set; }
    public int build_id { get; set; }
    public int build_level { get; set; }
    public long collect_time { get; set; }
    public long cooling_time { get; set; }
    public long cooling_time_max { get; set; }
    public long cooling_time_reset_time { get; set; }
}
#endregion

#region 购买列表item
public class BuildingGoodsData
{
    public int id { get; set; }
    public int shop_id { get; set; }
    public int build_id { get; set; }
    public int gold { get; set; }
    public int tokens { get; set; }
    public int gold_bond { get; set; }
    public int food { get; set; }
    public int things { get; set; }
    public int build_level { get; set; }
    public int item_id { get; set; }
    public int build_time { get; set; }
}

#endregion

#region 请求返回详细信息
public class BuildingRes : GameResponseBase
{
    public BuildingBaseData build { get; set; }
    /// <summary>
    /// Goods are keyed by string, while each value also carries its own int id and shop_id.
    /// </summary>
    public Dictionary<string, BuildingGoodsData> goods { get; set; }
    /// <summary>
    /// ResColletRes is itself a GameResponseBase, so this nested resource block carries the base
    /// reply members too.
    /// </summary>
    public ResColletRes buildResources { get; set; } //建筑的资源
}
#endregion



#region 酒馆
public class HeroShopRes : GameResponseBase
{
	public List<string> generals { get; set; }
	public long nextRefreshTime { get; set; }
}
#endregion

#region 道具出售以及批量出售

public class PropRes:GameResponseBase
{
    public SerBagPropData bagItem;
}

[Serializable]
public class SellRes : GameResponseBase
{
    public int gold;    //金钱↑
    public int gold_bond; //金钱临时
    public int gold_bond2;
	public int tokens; //元宝  
	public int count { get; set; }
}
#endregion

#region 日常登录
[Serializable]
public class SevenSignRes : GameResponseBase
{
	/// <summary>
	/// Sign-in rewards keyed by string; checkin uses the same SevenSignCfg shape for a single
	/// entry.
	/// </summary>
	public Dictionary<string, SevenSignCfg> cfg { get; set; }
	public SevenSignList list { get; set; }
	public SevenSignCfg checkin { get; set; }
}

public class SevenSignList
{
	public int dayNum { get; set; }

	public List<string> signTime { get; set; }
}

public class SevenSignCfg
{
	public int checkin_id { get; set; }

	public int days_num { get; set; }

	public int gold { get; set; }

	public int gold_bond { get; set; }

	public int wine { get; set; }

	public List<SevenSignItem> item { get; set; }
}

public class SevenSignItem
{
	public int item_id { get; set; }

	public int count { get; set; }
}

[Serializable]
public class AddCheckinRes : GameResponseBase
{
	public AddCheckinData receve;
}

public class AddCheckinData
{
	public int gold { get; set; }

	public int wine { get; set; }

	public int gold_bond { get; set; }

	public SignSevenItem item { get; set; }
}

/// <summary>
/// Inherits b_index, item_id and item_count from SerBagPropData and adds a separate count, so a
/// received item has two quantity members.
/// </summary>
public class SignSevenItem : SerBagPropData
{
	public int count { get; set; }
}
#endregion
