/*
 * Declares the draw and hero-purchase replies in the SerData namespace. ZpRes and ZpPriceRes both
 * wrap an Award. That single outcome type can hold a hero id, full hero data, a rate, a string
 * count and a bag item, so it covers both hero and item results.
 */
namespace SerData
{
    public class ZpRes : GameResponseBase
    {
		public Award awards;
		public int awards_type;
		public int seed;
		public int zpType;
    }

    public class ZpPriceRes : GameResponseBase
    {
		public Award awards;
		public int awards_type;
		public int  goldFreeTime;
		public int goldBondFreeTime;
    }


	public class ZpPriceCount : GameResponseBase
	{
		public int count;
	}
    /// <summary>
    /// 抽奖信息
    /// </summary>
    public class ZpData:GameResponseBase
    {
        public int goldCount;
        public int goldFreeTime;
        public int goldBondCount;
        public int goldBondFreeTime;
    }

    public class BuyHero : GameResponseBase
    {
		public SerRedHeroData general { get; set; }
    }

    /// <summary>
    /// 抽奖结果
    /// </summary>
    public class Award
    {
		public string general_id;
		public SerRedHeroData general;
		public int rate;
		public string count;
		public string zp_type;
		public SerBagPropData bagItem;
    }
}
