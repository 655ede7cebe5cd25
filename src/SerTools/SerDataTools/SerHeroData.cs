/*
 * Provides the two ISerHeroData record types. SerBlackHeroData holds the shared members plus a
 * count and a copy method. SerRedHeroData adds growth fields, combat stats and weapon state to the
 * shared members.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SerData
{
    public class SerBlackHeroData : ISerHeroData
    {
		public SerBlackHeroData()
        {
        }
		/// <summary>
        /// 武将数量
        /// </summary>
		public int count { get;  set; }

		/// <summary>
		/// Builds a new object with all five properties copied, so edits to the copy leave this
		/// instance unchanged.
		/// </summary>
		public SerBlackHeroData CloneBlackData()
        {
            return new SerBlackHeroData()
            {
                uid = this.uid,
                general_id = this.general_id,
                type = this.type,
                count = this.count,
                level = this.level
            };
        }

		public string uid { get; set; }

		public int general_id { get; set; }

		public int type { get; set; }

		public int level { get; set; }
    }

    public class SerRedHeroData : ISerHeroData
    {
		public int state;

		public int exp;
		/// <summary>
        /// 品阶
        /// </summary>
		public int quality;
		/// <summary>
		/// 星级
		/// </summary>
		public int star_level;
		/// <summary>
		/// 大招等级
		/// </summary>
		public int big_skill_lvl;
		/// <summary>
		/// 小招等级
		/// </summary>
		public int small_skill_lvl;

		public int skill_lv3;

		//战斗相关
		public double fight_power { get; set; }
		public int hp_max { get; set; }
		public int attack_max { get; set; }
		public int defense { get; set; }
		public double agile { get; set; }
		public double dodge { get; set; }
		public double crit { get; set; }

		/// <summary>
		/// Field initializers give a new SerRedHeroData weapon level 1 and zero weapon experience
		/// until other values are assigned.
		/// </summary>
		public int weapon_exp = 0;
		public int weapon_level = 1;

		public string uid { get; set; }

		public int general_id { get; set; }

		public int type { get; set; }

		public int level { get; set; }

		/// <summary>
		/// Null unless assigned; maps int keys to int values.
		/// </summary>
		public Dictionary<int, int> pos_weapon { get; set; }
    }
}
