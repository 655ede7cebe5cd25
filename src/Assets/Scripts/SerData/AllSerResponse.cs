/*
 * Declares the tavern server response shapes: the full red and black hero dictionaries, a wine
 * state record, bar reward results, and the list of heroes shown at the bar. The wine state is one
 * shared type carried by both WineRes and BarRes. Most of these types extend GameResponseBase and
 * expose the reply fields as plain public members.
 */
using System;
using System.Collections.Generic;

namespace SerData
{
    //所有关于酒馆的怕所有回调

    [Serializable]
    public class AllHerosRes : GameResponseBase
    {
        /// <summary>
        /// Red and black heroes arrive in two separate dictionaries, each keyed by string.
        /// </summary>
        public Dictionary<string, SerRedHeroData> generals { get; set; }
        public Dictionary<string, SerBlackHeroData> blackGenerals { get; set; }
    }
    public class WineRes : GameResponseBase
    {
        public WineState wineState { get; set; }
    }
    /// <summary>
    /// Shared by WineRes and BarRes; the wineState member holds the numeric reward state listed in
    /// its summary.
    /// </summary>
    public class WineState
    {
        /// <summary>英雄 uid</summary>
        public string uid { get; set; }

        /// <summary>军队总的酒数量</summary>
        public int role_wine { get; set; }
        /// <summary>英雄id</summary>
        public int general_id { get; set; }
        /// <summary>英雄酒液数量</summary>
        public int general_wine { get; set; }
        /// <summary>英雄酒液上限</summary>
        public int general_wine_max { get; set; }
        /// <summary>英雄的获得酒液</summary>
        public int general_get_wine { get; set; }
        /// <summary>英雄的获得系数</summary>
        public int general_get_jilv { get; set; }
        /// <summary>英雄消耗军队的酒量</summary>
        public int general_use_wine { get; set; }
        /// <summary> 酒状态 </summary>
        public int wineType { get; set; }

        /// <summary> 销售状态(领取奖励的状态)  1.授酒 2.未领取 3.已领取 </summary>
        public int wineState { get; set; }
    }
    public class BarRes : GameResponseBase
    {
        /// <summary>是否全部领取完毕(为true则已经全部领取完毕)</summary>
        public bool isEndWine { get; set; }
        public WineState wineState { get; set; }
        public SerRedHeroData general { get; set; }
    }

    public class WineQualificationsList:GameResponseBase
    {
        public List<ShowBarHero> list;
    }

    /// <summary>
    /// One entry of WineQualificationsList, pairing a hero id with an expiry time.
    /// </summary>
    public class ShowBarHero
    {
        /// <summary> 英雄酿酒ID </summary>
        public int general_id;
            /// <summary> 认购酒过期时间戳(秒) </summary>
        public int time;
    }
}
