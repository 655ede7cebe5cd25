using System.Collections.Generic;
using GameData;

/// <summary>
/// 战报回放参数（掠夺战报）
/// </summary>
public class ReportBattleArg : IBattleArg
{
    public ReportBattleArg(string backLevel, PvPBattleReport report)
    {
        this.BackLevel = backLevel;
        this.Report = report;
    }

    /// <summary>
    /// 战报
    /// </summary>
    public PvPBattleReport Report
    {
        get;
        private set;
    }

    public EmBattleArgType ArgType
    {
        get { return EmBattleArgType.PVP; }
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
        get { return null; }
    }


    public BattleNodeData Wall
    {
        get { return null; }
    }


    public BattleNodeData Castal
    {
        get { return null; }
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
        get { return null; }
    }


    public Dictionary<int, BattleNodeData> DefItemsBack
    {
        get { return null; }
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
        get { return null; }
    }


    public RedHeroData Employe
    {
        get { return null; }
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
        get { return false; }
    }


    public float LimitTime
    {
        get { return 0f; }
    }

    public string AtkName
    {
        get { return string.Empty; }
    }

    public string AtkLv
    {
        get { return string.Empty; }
    }

    public string DefLv
    {
        get { return string.Empty; }
    }

    public bool IsWin
    {
        get;
        set;
    }
}
