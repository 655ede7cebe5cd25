using System.Collections.Generic;
using GameData;
using SerData;

/// <summary>
/// 百战千军（烽火）战斗参数
/// </summary>
public class PVEBurningArg : IBattleArg, IRealBattleArg, IBattleDefArg
{
    public PVEBurningArg(List<RedHeroData> heros, BattleNodeData home, BattleNodeData castal,
        Dictionary<int, BattleNodeData> defItemsAhead, string atkName, string atkLv, string defName, string defLv,
        int mapID, BurningInfo curData)
    {
        this.Heros = heros;
        this.Home = home;
        this.Castal = castal;
        this.DefItemsAhead = defItemsAhead;
        this.AtkName = atkName;
        this.AtkLv = atkLv;
        this.DefName = defName;
        this.DefLv = defLv;
        this.MapID = mapID;
        this.CurData = curData;
        this.BackLevel = "Game_Burning";
    }

    /// <summary>
    /// 第几关（BurningInfo.index）
    /// </summary>
    public int MapID
    {
        get;
        private set;
    }

    /// <summary>
    /// 百战千军信息，selfInfo 为己方武将的剩余状态
    /// </summary>
    public BurningInfo CurData
    {
        get;
        private set;
    }

    public EmBattleArgType ArgType
    {
        get { return EmBattleArgType.PVEBurning; }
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
        get { return new Dictionary<int, BattleNodeData>(); }
    }


    public DialogStory StartStorys
    {
        get { return null; }
    }


    public DialogStory EndStorys
    {
        get { return null; }
    }


    public List<RedHeroData> Heros
    {
        get;
        private set;
    }


    public RedHeroData Employe
    {
        get { return null; }
    }


    public List<BlackHeroData> Units
    {
        get { return new List<BlackHeroData>(); }
    }


    public Dictionary<int, BattleNodeData> FriendsAhead
    {
        get { return null; }
    }


    public Dictionary<int, BattleNodeData> FriendsBack
    {
        get { return null; }
    }


    public string BgName
    {
        get { return "bg1"; }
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
        get { return 0; }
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

    public string DefName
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
