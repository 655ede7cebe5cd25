/*
 * Response carrying one hero's data; subclassed by the recruit response.
 */
using UnityEngine;
namespace SerData
{
	public class HeroRes:GameResponseBase
	{
		public HeroRes ()
		{
		}
		public SerRedHeroData general{ get; set; }
	}
}
