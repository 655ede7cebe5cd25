/*
 * Special mode reward response whose IReward members forward to the nested SpecialReward, so
 * response must be set before gold, items or itemsCount is read.
 */
using System;
using System.Collections.Generic;
using SerData;

namespace SerData
{
	[Serializable]
	public class SpecialRewardRes:GameResponseBase,IReward
	{
		public SpecialRewardRes ()
		{
		}

		public SpecialReward response{ get; set; }
		#region  IReward implementation

		public int gold {
			get {
				return response.gold;
			}
		}

		public List<SerBagPropData> items {
			get {
				return response.items;
			}
		}

		public List<int> itemsCount {
			get {
				return response.itemsCount;
			}
		}
		#endregion
	}

	/// <summary>
	/// Plain holder of gold, items and item counts, read through SpecialRewardRes.
	/// </summary>
	[Serializable]
	public class SpecialReward
	{
		public SpecialReward ()
		{
		}

		public int gold{get;set;}

		public List<SerBagPropData> items{get;set;}

		public List<int> itemsCount{get;set;}
	}

}
