using System;
using System.Collections.Generic;
using SerData;

namespace SerData
{
	/// <summary>
	/// All data here are public fields, not properties; redCliff nests the pay and hp totals.
	/// </summary>
	[Serializable]
	public class SpecialInfoRes:GameResponseBase
	{
		/// <summary>
		///搜索需要的参数：对战历史与下一场战斗的红颜ID
		/// </summary>
		public int nextCpId;
		/// <summary>
		/// 剩余次数
		/// </summary>
		public int count;
		/// <summary>
		/// 最大次数
		/// </summary>
		public int maxCount;
		/// <summary>
		/// 每日赤壁玩法随机难度[1~6]，赤壁战斗需带上此值
		/// </summary>
		public int difficulty;
		/// <summary>
		/// 心腹对应的战斗历史：key--红颜ID，value--对应的信息
		/// </summary>
		public Dictionary<string,SpecialHeroData> infos;
		/// <summary>
		/// 周瑜战斗信息
		/// </summary>
		public SpecialLastInfo redCliff;

		public SpecialInfoRes ()
		{
		}
	}

	/*周瑜战斗信息*/
	[Serializable]
	public class SpecialLastInfo
	{
		/*支付宝总额*/
		public int pay;
		/*受到总伤害*/
		public int hp;
	}
}
