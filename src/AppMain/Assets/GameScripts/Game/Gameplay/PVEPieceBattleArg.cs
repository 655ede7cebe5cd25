using System.Collections.Generic;
using GameData;

/// <summary>
/// 武将碎片关卡战斗参数
/// </summary>
public class PVEPieceBattleArg : PVEBattleArg
{
    public PVEPieceBattleArg(string childID, string backLevel, BattleNodeData home, BattleNodeData castal
        , Dictionary<int, BattleNodeData> defItemsAhead, Dictionary<int, BattleNodeData> defItemsBack
        , Dictionary<int, BattleNodeData> friendsAhead, Dictionary<int, BattleNodeData> friendsBack
        , DialogStory startStorys, DialogStory endStorys, string bgName, string defLv, int energy, int bestTime
        , List<RedHeroData> heros, RedHeroData employe, List<BlackHeroData> units, string atkName, string atkLv
        , string type, string star)
        : base(childID, backLevel, home, castal, defItemsAhead, defItemsBack, friendsAhead, friendsBack, startStorys,
            endStorys, bgName, defLv, energy, bestTime, EmPVEType.Piece, heros, employe, units, atkName, atkLv)
    {
        this.Type = type;
        this.Star = star;
    }

    /// <summary>
    /// 碎片关卡类型
    /// </summary>
    public string Type
    {
        get;
        private set;
    }

    /// <summary>
    /// 难度
    /// </summary>
    public string Star
    {
        get;
        private set;
    }
}
