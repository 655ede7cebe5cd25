/*
 * Hero experience gain response returning one hero's data.
 */
namespace SerData
{
	public class HeroAddExpRes:GameResponseBase
	{
		public HeroAddExpRes ()
		{
		}
		public SerRedHeroData general{ get; set; }
	}
}
