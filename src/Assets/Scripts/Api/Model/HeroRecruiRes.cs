/*
 * Hero recruit response: the HeroRes hero data plus gold_bond and gold_bond2 values.
 */
namespace SerData
{
	public class HeroRecruiRes:HeroRes
	{
		public HeroRecruiRes ()
		{
		}
		public int gold_bond{ get; set; }
		public int gold_bond2{ get; set; }
	}
}
