/*
 * Role response bundling role data, one hero, nested heart_info maps, lottery info, sweep count,
 * uid, session and other tokens, a sign value and league level.
 */
using System.Collections.Generic;
using SerData;

namespace SerData
{
    /// <summary>
    /// 返回游戏角色包最简单数据
    /// </summary>
    public class RoleRes:GameResponseBase
    {
		public string oldDeviceTag;

        /// <summary>
        /// Starts heart_info as an empty map and lottery_info as an empty LotterInfo, so both are
        /// non-null on a fresh instance even if no data assigns them.
        /// </summary>
        public RoleRes()
        {
            heart_info = new Dictionary<string, Dictionary<string, int>>();
            lottery_info = new LotterInfo();
        }
        public RoleData role { get; set; }

        public SerRedHeroData general { get;set; }

        /// <summary>
        /// 已经完成的心跳类的生意
        /// </summary>
        public Dictionary<string, Dictionary<string, int>> heart_info { get; set; }

        /// <summary>
        /// 抽将信息
        /// </summary>
        public LotterInfo lottery_info { get; set; }

        /// <summary>
        /// 完成扫荡的场次
        /// </summary>
        public int sweep_count { get; set; }
        public string uid;
        public string sessionToken { get; set; }

        public int isSign { get; set; }

        public int league_level { get; set;}

        public string token { get; set; }
    }
}
