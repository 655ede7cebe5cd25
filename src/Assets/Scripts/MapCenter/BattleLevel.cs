/*
 * Battle level data: BattleData records keyed by string, each with uid, cp_id, a time string, star
 * count and cp_type, plus atkInfos status integers per key.
 */
using System.Collections.Generic;

public class BattleLevelData : GameResponseBase
{

    public BattleLevelData()
    {}

    public Dictionary<string, BattleData> infos { get; set; }


    /// <summary>
    /// 战斗中的状态信息，key为id，序号从001开始；值为2：短掉 3：挑战 
    /// </summary>
    public Dictionary<string, int> atkInfos { get; set; }
}

/// <summary>
/// 战况信息
/// </summary>
public class BattleData
{
    public BattleData() { }

    public string uid { get; set; }

    /*如cp_id为110101,则688为说明玩家挑战的是第一个地图的Normal的第一关*/
    public int cp_id { get; set; }

    /*最新征服的时间*/
    public string gettime { get; set; }

    /*经过的人战斗星级*/
    public int star { get; set; }

    /*关卡类型*/
    public string cp_type { get; set; }
}
