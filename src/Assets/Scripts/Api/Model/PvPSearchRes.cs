/*
 * PvP search result wrapping one PvPData object of target information.
 */
using SerData;
namespace SerData
{
	public class PvPSearchRes:GameResponseBase
	{
		public PvPSearchRes ()
		{
		}
		public PvPData targetInfos{ get; set; }
	}
}
