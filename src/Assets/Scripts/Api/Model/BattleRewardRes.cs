/*
 * Battle reward response carrying heroes, food, gold, items with a separate count list, role
 * experience and level-up awards, tokens, honor and a multiplier, offered to other code through
 * the level-up, reward and multiple-active interfaces it implements.
 */
using System.Collections.Generic;

namespace SerData
{ 
	public class BattleRewardRes:GameResponseBase,ILevelUpable,IReward,IMultipleActive
	{
		public BattleRewardRes ()
		{
		}


		public List<SerRedHeroData> generals{ get; set;}

		public int food{ get; set; }

		public int gold{ get;set; }

		public List<SerBagPropData> items{get;set;}

		public List<int> itemsCount{get;set;}

		public int exp{ get; set; }

		public int roleGold{ get; set; }

		public LevelUpData roleUpgradeAwards{ get; set; }

		public int tokens{ get;set;}

		public int newpoy{ get;set;}

		public int honor{ get;set;}

		public int yuanbao{get;set;}

	    public string po{get;set;}

		public string nextpost{get;set;}

		public int multiple{get;set;}

	}
}
