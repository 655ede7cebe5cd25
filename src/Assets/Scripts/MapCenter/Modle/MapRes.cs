/*
 * Map progress response with maxCpid_Normal and maxCpid_Elite values.
 */
using System;

namespace SerData
{
	[Serializable]
	public class MapRes:GameResponseBase
	{
		public int maxCpid_Normal;
		public int maxCpid_Elite;
	}
}
