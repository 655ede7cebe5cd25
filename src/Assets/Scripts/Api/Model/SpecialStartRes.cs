/*
 * Special mode start response exposing gold and rwdCount as the IStartRes Gold and Count.
 */
using System;
using SerData;

namespace SerData
{
	[Serializable]
	public class SpecialStartRes:GameResponseBase,IStartRes
	{
		public int gold;
		public int rwdCount;

		public int Gold {
			get {
				return gold;
			}
		}
		public int Count {
			get {
				return rwdCount;
			}
		}

		public SpecialStartRes ()
		{
		}
	}
}
