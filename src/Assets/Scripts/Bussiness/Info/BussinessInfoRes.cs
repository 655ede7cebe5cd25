/*
 * Business activity models: BussinessInfoRes bundles the activity's ActivityInfo, config and
 * reward rows keyed by string, day, several string-to-string state maps, remaining seconds, next
 * id, a sign flag and fetch info. BussinessInfoConfig describes one task row whose type selects
 * the goal and which carries a reward_id, as do BussinessReward rows. BussinessReward lists
 * currencies plus item id and count lists as strings, and BusinessEnergyRes returns an energy
 * amount.
 */
using System.Collections.Generic;

/// <summary>
/// 获取生意信息
/// </summary>
/// 
public class BussinessInfoRes:GameResponseBase
{
    public BussinessInfoRes()
    {

    }
    public ActivityInfo infos;
    public Dictionary<string, BussinessInfoConfig> config { get; set; }
    public Dictionary<string, BussinessReward> rewards { get; set; }
    public int day;
    /// <summary>
    /// These state maps arrive with string keys and values, so any numeric reading needs parsing by
    /// the caller.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, string> mission_done;

    public System.Collections.Generic.Dictionary<string, string> mission_info;

    public System.Collections.Generic.Dictionary<string, string> energy_info;

    public System.Collections.Generic.Dictionary<string, string> level_info;

    public System.Collections.Generic.Dictionary<string, string> server_info;

    /// <summary>
    /// 活动剩余秒数
    /// </summary>
    public int seconds { get; set; }
    /// <summary>
    /// 直接传回来了
    /// </summary>
    public int next_id { get; set; }
    public bool isCanSigned { get; set; }
    public Dictionary<string, int> fetch_info { get ;set;}
}

/// <summary>
/// 生意config表的一行数据
/// </summary>
public class BussinessInfoConfig
{
    public BussinessInfoConfig() { }

    /// <summary>
    /// if(0==is_daily)使用这个ID
    /// </summary>
    public int bussiness_id { get; set; }
    
    /// <summary>
    /// 生意的类型1-伤亡,2-完成比试,3-副将升级，4-CDkey
    /// </summary>
    public int type { get; set; }

	/// <summary>
	/// 伤亡个数,完成战力
	/// </summary>
	public int target_id{ get; set;}

	/// <summary>
	/// 完成次数
	/// </summary>
	public int done_value{ get; set; }

    /// <summary>
    /// 奖励ID
    /// </summary>
	public int reward_id{ get; set; }

	/// <summary>
	/// 是否是每日的
	/// </summary>
	public int is_daily{ get; set;}
}

/// <summary>
/// 生意reward表的一行数据
/// </summary>
public class BussinessReward
{
    public BussinessReward() { }

    public int reward_id { get; set; }
    public int gold { get; set; }
    public int wine { get; set; }
    public int gold2 { get; set; }
    /// <summary>
    /// item_ids and counts are strings, so numeric use of either needs parsing.
    /// </summary>
    public List<string> item_ids { get; set; }
    public List<string> counts { get; set; }
}

/*经营活动领取体力返回*/
public class BusinessEnergyRes : GameResponseBase
{
    public int energy;
}
