/*
 * Lottery info response implementing ILotteryData directly; LogicFirstData records a uid, an
 * integer type and a log time string.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class GetLotteryInfoRes : GameResponseBase, ILotteryData
{
	#region 实现抽奖接口
	public int freeCount { get; set; }
	public int freeLastTime { get; set; }
	public int goldLastTime { get; set; }
	public int specialRatio { get; set; }
	/// <summary>
	/// String-keyed LogicFirstData map, the same shape LotterInfo uses.
	/// </summary>
	public Dictionary<string,LogicFirstData> first { get; set;}
	#endregion
}

public class LogicFirstData
{
	public LogicFirstData(){}

	public string uid{get; set;}

	public int type { get; set; }

	public string log_time{ get; set;}
}
