/*
 * Map star reward whose fields are exposed through IItemGetable: bagItems as BagItems, itemCounts
 * as ItemCounts, gold as Gold, food as Food, gold_bond2 as Ingot and token as Honor. general, role
 * and exp are not part of that interface.
 */
using System.Collections.Generic;
using SerData;

namespace SerData
{
	public class MapStarRes:GameResponseBase,IItemGetable
	{
		public int gold;
		public int food;
		public int gold_bond2;
		public int token;
		public SerRedHeroData general;
		public List<SerBagPropData> bagItems;
		public string role;
		public int exp;
		#region IItemGetable

		public List<int> itemCounts {
			get;
			set;
		}
		public List<SerBagPropData> BagItems {
			get {
				return bagItems;
			}
		}
		public List<int>ItemCounts{
			get{ return itemCounts;}
		}
		public int Gold {
			get {
				return gold;
			}
		}
		public int Food {
			get {
				return food;
			}
		}
		public int Ingot {
			get {
				return gold_bond2;
			}
		}
		public int Honor {
			get {
				return token;
			}
		}
		#endregion

	}
}
