/*
 * Bundles everything a player-versus-player battle needs behind the three battle-argument
 * interfaces: the defender's layout nodes and random seed, the attacker's heroes, units, gold,
 * food and energy, and the uid, names and levels shown for both sides. Members that PVP does not
 * vary are hard-wired: no stories, no hired hero, no friend nodes, background "bg1", sync on and a
 * 180f time limit.
 */
using System;
using System.Collections.Generic;
using GameData;

[Serializable]
public class PVPBattleArg : IBattleArg, IRealBattleArg, IBattleDefArg
{
    /// <summary>
    /// Short form that fills only the resource, type, uid and display fields. Layout nodes,
    /// DefItemsAhead, heroes and units stay null, and RandomSeed and Energy stay 0, so readers of
    /// those members get these defaults.
    /// </summary>
    public PVPBattleArg(int gold, int food, EmPVPType pvpType,string uid,string atkName,string atkLv,string defName,string defLv)
    {
        DefLv = defLv;
        DefName = defName;
        AtkLv = atkLv;
        AtkName = atkName;
        Uid = uid;
        this.PVPType = pvpType;
        this.Food = food;
        this.Gold = gold;
    }
    /// <summary>
    /// Full form: fills every member that can be set. The dictionary and lists are stored as given,
    /// not copied, so later changes by the caller show through.
    /// </summary>
    public PVPBattleArg(string backLevel, BattleNodeData home, BattleNodeData wall, BattleNodeData castal
        , BattleNodeData resGold, BattleNodeData resFood, Dictionary<int, BattleNodeData> defItemsAhead, int seed,int energy
        , int gold, int food, List<RedHeroData> heros, List<BlackHeroData> units, EmPVPType pvpType,string uid, string atkName, string atkLv, string defName, string defLv)
    {
        DefLv = defLv;
        DefName = defName;
        AtkLv = atkLv;
        AtkName = atkName;
        Uid = uid;
        this.PVPType = pvpType;
        this.Units = units;
        this.Heros = heros;
        this.Food = food;
        this.Gold = gold;
        this.BackLevel = backLevel;
        this.Home = home;
        this.Wall = wall;
        this.Castal = castal;
        this.ResGold = resGold;
        this.ResFood = resFood;
        this.DefItemsAhead = defItemsAhead;
        this.RandomSeed = seed;
        this.Energy = energy;
    }
    public EmBattleArgType ArgType
    {
        get { return EmBattleArgType.PVP; }
    }
    public int RandomSeed
    {
        get;
        set;
    }
    public string BackLevel
    {
        get;
        set;
    }
    public BattleNodeData Home
    {
        get;
        set;
    }


    public BattleNodeData Wall
    {
        get;
        set;
    }


    public BattleNodeData Castal
    {
        get;
        set;
    }


    public BattleNodeData ResGold
    {
        get;
        set;
    }


    public BattleNodeData ResFood
    {
        get;
        set;
    }

    public Dictionary<int, BattleNodeData> DefItemsAhead
    {
        get;
        private set;
    }


    public Dictionary<int, BattleNodeData> DefItemsBack
    {
        // Builds a new empty dictionary on every read, so PVP has no back-row defence items and
        // anything added to the returned dictionary is lost.
        get{ return new Dictionary<int, BattleNodeData>(); }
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
        get;
        private set;
    }

    public int Food
    {
        get;
        private set;
    }

    public int Energy
    {
        get;
        set;
    }

    /// <summary>
    /// Always true here, whereas the tutorial argument returns false.
    /// </summary>
    public bool NeedSync
    {
        get { return true; }
    }




    public float LimitTime
    {
        get { return 180f; }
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

    public EmPVPType PVPType
    {
        get;
        private set;
    }

    public string Uid
    {
        get;
        private set;
    }

    /// <summary>
    /// Neither constructor sets it, so it starts false until the battle result is written.
    /// </summary>
    public bool IsWin { get; set; }



    #endregion


}
