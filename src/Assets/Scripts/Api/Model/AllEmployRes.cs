/*
 * Response model listing employable entries, each pairing a role name and friend flag with hero
 * data held in SerRedHeroData.
 */
using System;
using System.Collections.Generic;
namespace SerData
{
	[Serializable]
	public class AllEmployRes:GameResponseBase
	{
		public AllEmployRes ()
		{
		}
		public List<Employ> infos{ get; set; }
	}

	[Serializable]
	public class Employ
	{
		public string roleName;
		public bool isFriend;
		public Employ ()
		{
		}
		public SerRedHeroData general{ get; set;}
	}
}
