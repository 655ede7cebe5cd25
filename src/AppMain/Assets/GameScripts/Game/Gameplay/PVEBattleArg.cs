using System.Collections.Generic;
using GameData;

/// <summary>
/// 关卡战斗参数（普通、日常、碎片关卡）
/// </summary>
public class PVEBattleArg : IBattleArg, IRealBattleArg, IBattleDefArg
{
    public PVEBattleArg(string childID, string backLevel, BattleNodeData home, BattleNodeData castal
        , Dictionary<int, BattleNodeData> defItemsAhead, Dictionary<int, BattleNodeData> defItemsBack
        , Dictionary<int, BattleNodeData> friendsAhead, Dictionary<int, BattleNodeData> friendsBack
        , DialogStory startStorys, DialogStory endStorys, string bgName, string defLv, int energy, int bestTime
        , EmPVEType pveType, List<RedHeroData> heros, RedHeroData employe, List<BlackHeroData> units, string atkName, string atkLv)
    {
        this.ChildID = childID;
        this.BackLevel = backLevel;
        this.Home = home;
        this.Castal = castal;
        this.DefItemsAhead = defItemsAhead;
        this.DefItemsBack = defItemsBack;
        this.FriendsAhead = friendsAhead;
        this.FriendsBack = friendsBack;
        this.StartStorys = startStorys;
        this.EndStorys = endStorys;
        this.BgName = bgName;
        this.DefLv = defLv;
        this.Energy = energy;
        this.BestTime = bestTime;
        this.PVEType = pveType;
        this.Heros = heros;
        this.Employe = employe;
        this.Units = units;
        this.AtkName = atkName;
        this.AtkLv = atkLv;
    }

    /// <summary>
    /// 关卡ID
    /// </summary>
    public string ChildID
    {
        get;
        private set;
    }

    public EmPVEType PVEType
    {
        get;
        private set;
    }

    /// <summary>
    /// 最佳通关时间
    /// </summary>
    public int BestTime
    {
        get;
        private set;
    }

    public EmBattleArgType ArgType
    {
        get { return EmBattleArgType.PVENormal; }
    }

    public int RandomSeed
    {
        get { return 0; }
    }

    public string BackLevel
    {
        get;
        set;
    }

    public BattleNodeData Home
    {
        get;
        private set;
    }


    public BattleNodeData Wall
    {
        get { return null; }
    }


    public BattleNodeData Castal
    {
        get;
        private set;
    }


    public BattleNodeData ResGold
    {
        get { return null; }
    }


    public BattleNodeData ResFood
    {
        get { return null; }
    }


    public Dictionary<int, BattleNodeData> DefItemsAhead
    {
        get;
        private set;
    }


    public Dictionary<int, BattleNodeData> DefItemsBack
    {
        get;
        private set;
    }


    public DialogStory StartStorys
    {
        get;
        private set;
    }


    public DialogStory EndStorys
    {
        get;
        private set;
    }


    public List<RedHeroData> Heros
    {
        get;
        private set;
    }


    public RedHeroData Employe
    {
        get;
        private set;
    }


    public List<BlackHeroData> Units
    {
        get;
        private set;
    }


    public Dictionary<int, BattleNodeData> FriendsAhead
    {
        get;
        private set;
    }


    public Dictionary<int, BattleNodeData> FriendsBack
    {
        get;
        private set;
    }


    public string BgName
    {
        get;
        private set;
    }

    public int Gold
    {
        get { return 0; }
    }

    public int Food
    {
        get { return 0; }
    }

    public int Energy
    {
        get;
        private set;
    }

    public bool NeedSync
    {
        get { return true; }
    }


    public float LimitTime
    {
        get { return 0f; }
    }

    #region IRealBattleArg 成员

    public string AtkName
    {
        get;
        private set;
    }

    public string AtkLv
    {
        get;
        private set;
    }

    public string DefLv
    {
        get;
        private set;
    }

    public bool IsWin
    {
        get;
        set;
    }

    #endregion
}
