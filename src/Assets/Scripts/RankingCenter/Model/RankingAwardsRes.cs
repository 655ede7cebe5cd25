/*
 * Ranking award response reporting a goldBond2 amount.
 */
using System;
			[Serializable]
		public class RankingAwardsRes:GameResponseBase
		{
			public RankingAwardsRes(){}

		public int goldBond2{ get; set; }

		}
