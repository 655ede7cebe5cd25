/*
 * Map star info keyed by string; each mapStarData keeps uid, map_id, step and time as strings.
 */
using System.Collections.Generic;

namespace SerData
{
	public class MapStarInfoRes:GameResponseBase
	{
		public MapStarInfoRes ()
		{
		}
		public Dictionary<string,mapStarData> infos{ get; set; }
	}

	public class mapStarData
	{
		public string uid;
		public string map_id;
		public string step;
		public string time;
	}
}
