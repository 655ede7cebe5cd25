/*
 * Lottery result listing items with a separate counts list, heroes, Reward rows and gold amounts;
 * each Reward gives lottery id, type, item id, count, ratio and is_general as integers.
 */
using System.Collections.Generic;
using SerData;
using System;

/// <summary>
/// 抽奖领取结果
/// </summary>
/// 

[Serializable]
public class LotteryRes : GameResponseBase
{
	#region 奖励接口相关
	public List<SerBagPropData> items { get; set; }
	public List<int> itemCounts { get; set; }
	public List<SerRedHeroData> generals { get; set; }
	public List<Reward> rewards { get; set; }
	public int gold { get; set; }
	public int gold_b2{ get; set; }
	#endregion
}

[Serializable]
public class Reward
{
    public Reward() { }

    public int lottery_id { get; set; }
    public int type { get; set; }
    public int item_id { get; set; }
		public int count { get; set; }
    public int ratio {get; set;}

		public int is_general{get;set;}
}
