/*
 * Skill upgrade result naming the hero, the skill id and gold.
 */
using System;

namespace SerData
{
	[Serializable]
	public class SkillUpRes:GameResponseBase
	{
		public SkillUpRes ()
		{
		}
		public int general_id { get; set; }
		public int op_skill_id { get; set; }
		public int gold { get; set; }
	}
}
