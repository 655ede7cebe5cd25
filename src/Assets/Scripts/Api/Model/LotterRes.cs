/*
 * LotterInfo implements ILotteryData with free count, free and gold last times, a special ratio,
 * and LogicFirstData records keyed by string.
 */
using System.Collections.Generic;
using SerData;

namespace SerData
{
	public class LotterInfo:ILotteryData
	{
		public LotterInfo ()
		{
		}
		#region ILotteryData implementation

		public int freeCount {
			get;
			set;
		}

		public int freeLastTime {
			get;
			set;
		}

		public int goldLastTime {
			get;
			set;
		}

		public int specialRatio {
			get;
			set;
		}

		public Dictionary<string,LogicFirstData> first {
			get;
			set;
		}

		#endregion
	}
}
