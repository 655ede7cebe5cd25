/*
 * Battle start response in two shapes: BattleStartResEnc holds only a message string, while
 * SerBattleStartData holds gold, experience and item count and exposes gold and itemsCount as the
 * IStartRes Gold and Count.
 */
using System;
using SerData;
namespace SerData
{
    public class BattleStartResEnc : GameResponseBase, IEncRes
    {
        public string message { get; set; }
    }

    [Serializable]
    public class SerBattleStartData:IEncTag,IStartRes
    {
		public int gold;
		public int exp;
		public int itemsCount;
		
		#region  IStartRes implementation
		public int Gold {
			get {
				return gold;
			}
		}
		public int Count {
			get {
				return itemsCount;
			}
		}
		#endregion
		#region  IEncTag implementation
		public string tag {get; set;}
		#endregion
    }
}
