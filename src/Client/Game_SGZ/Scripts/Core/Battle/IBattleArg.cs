using System.Collections.Generic;
using GameData;

/// <summary>
/// 战斗参数（BattleFieldCommon.Arg）
/// </summary>
public interface IBattleArg
{
    EmBattleArgType ArgType { get; }

    int RandomSeed { get; }

    /// <summary>战斗结束后返回的场景</summary>
    string BackLevel { get; set; }

    BattleNodeData Home { get; }

    BattleNodeData Wall { get; }

    BattleNodeData Castal { get; }

    BattleNodeData ResGold { get; }

    BattleNodeData ResFood { get; }

    Dictionary<int, BattleNodeData> DefItemsAhead { get; }

    Dictionary<int, BattleNodeData> DefItemsBack { get; }

    DialogStory StartStorys { get; }

    DialogStory EndStorys { get; }

    List<RedHeroData> Heros { get; }

    RedHeroData Employe { get; }

    Dictionary<int, BattleNodeData> FriendsAhead { get; }

    Dictionary<int, BattleNodeData> FriendsBack { get; }

    string BgName { get; }

    int Gold { get; }

    int Food { get; }

    int Energy { get; }

    bool NeedSync { get; }

    float LimitTime { get; }

    string AtkName { get; }

    string AtkLv { get; }

    string DefLv { get; }

    bool IsWin { get; set; }
}

/// <summary>
/// 真实对手的战斗参数
/// </summary>
public interface IRealBattleArg
{
}

/// <summary>
/// 带防守兵种的战斗参数
/// </summary>
public interface IBattleDefArg
{
    List<BlackHeroData> Units { get; }
}
