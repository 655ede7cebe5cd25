/*
 * Ranking list response: rank arrives as comma-separated strings that realrank splits into Rank
 * objects, alongside myRank, awardTag and tokens.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// 获取排行信息状态
/// </summary>
[Serializable]
public class RankingListRes : GameResponseBase
{
	public RankingListRes()
	{}
	public List<string> rank
	{
		get;
		set;
	}
		//获取到的是我当前的排名
	public int myRank{ get; set;}

	/// <summary>
	/// Builds a new list on each read and returns null when rank is null; each entry needs at least
	/// seven fields. The mapping is 0 rongyu, 1 uid, 2 name, 3 level, 4 sex, 5 league, 6
	/// paiming_fresh, so "a,b,c,d,e,f,g" gives sex e and league f.
	/// </summary>
	public List<Rank> realrank
	{
		get
		{
			List<Rank> ranks = new List<Rank> ();
			if(rank!=null) 
			{
			for (int i = 0,icount=rank.Count; i <icount; i++)
			{
				string[] rankStr = rank[i].Split(',');
				Rank rankItem = new Rank();
				rankItem.rongyu = rankStr[0];
				rankItem.uid = rankStr[1];
				rankItem.name = rankStr[2];
				rankItem.level = rankStr[3];
				rankItem.league = rankStr[5];
				rankItem.paiming_fresh = rankStr[6];
				rankItem.sex = rankStr [4];
				ranks.Add(rankItem);
			}
				return	ranks;
			}
			return null;
		}
	}

	/// <summary>是否已经领取气奖励，用来判断排行榜排序号是否已经变成了0</summary>
	public bool awardTag{ get; set;}

		public int tokens{ get; set;}
}
[Serializable]
	public class Rank{
		public Rank(){}
		public string rongyu{ get; set; }
		public string uid{ get; set;}
		public string name{ get; set;}
		public string level{ get; set;}
		public string league{ get; set;}
		public string paiming_fresh{ get; set; }
		public string sex{ get; set; }
	}
