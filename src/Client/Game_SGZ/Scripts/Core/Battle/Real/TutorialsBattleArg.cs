/*
 * Supplies the battle interfaces for a tutorial fight. The constructor stores the caller's defence
 * and friend rows, heroes, units, home and castle nodes, background, display names and a Cpid
 * string. Everything else is fixed: seed 0, level "Game_MapS1", no wall or resource nodes, no
 * stories or hired hero, zero gold, food and energy, no sync and a 0 time limit. Unlike the PVP
 * argument, both back rows come from the caller, and no PVP type or uid is carried.
 */
using System.Collections.Generic;
using GameData;

public class TutorialsBattleArg : IBattleArg, IRealBattleArg, IBattleDefArg
{
    public TutorialsBattleArg(Dictionary<int, BattleNodeData> defItemsAhead, Dictionary<int, BattleNodeData> defItemsBack
                                , List<RedHeroData> heros, List<BlackHeroData> units, Dictionary<int, BattleNodeData> friendsAhead, Dictionary<int, BattleNodeData> friendsBack
                                , string bgName, string atkName, string atkLv, string defName, string defLv, BattleNodeData home, BattleNodeData castal, string cpid)
    {
        this.Cpid = cpid;
        this.Castal = castal;
        this.Home = home;
        this.FriendsBack = friendsBack;
        this.FriendsAhead = friendsAhead;
        this.DefItemsAhead = defItemsAhead;
        this.DefItemsBack = defItemsBack;
        this.Heros = heros;
        this.Units = units;
        this.BgName = bgName;
        this.AtkName = atkName;
        this.AtkLv = atkLv;
        this.DefName = defName;
        this.DefLv = defLv;
    }

    /// <summary>
    /// Stored by the constructor; no member of this class reads it.
    /// </summary>
    public string Cpid
    {
        get;
        private set;
    }

    public EmBattleArgType ArgType
    {
        get { return EmBattleArgType.Tutorials; }
    }

    /// <summary>
    /// Fixed at 0, so every tutorial battle gets the same seed.
    /// </summary>
    public int RandomSeed
    {
        get { return 0; }
    }

    public string BackLevel
    {
        get { return "Game_MapS1"; }
        // The setter discards its value, so the level reads "Game_MapS1" whatever a caller
        // assigns.
        set { }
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
        get { return 0; }
    }

    /// <summary>
    /// False here, whereas the PVP argument returns true.
    /// </summary>
    public bool NeedSync
    {
        get { return false; }
    }


    public float LimitTime
    {
        // Returns 0f, whereas the PVP argument returns 180f.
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


    /// <summary>
    /// Starts false and is the only member here that can be written after construction.
    /// </summary>
    public bool IsWin
    {
        get;
        set;
    }

    #endregion

}
