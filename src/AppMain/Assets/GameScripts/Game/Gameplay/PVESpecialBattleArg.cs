using System.Collections.Generic;
using GameData;
using SerData;

/// <summary>
/// 组队地图特殊战斗（赤壁）参数
/// </summary>
public class PVESpecialBattleArg : IBattleArg, IRealBattleArg, IBattleDefArg
{
    public PVESpecialBattleArg(string backLevel, List<RedHeroData> heros, Dictionary<int, BattleNodeData> defItemsAhead,
        Dictionary<int, BattleNodeData> defItemsBack, SpecialStartRes rewardBase, SpecialInfoRes curData,
        SpecialBattleDefData cfg, List<BlackHeroData> units)
    {
        this.BackLevel = backLevel;
        this.Heros = heros;
        this.DefItemsAhead = defItemsAhead;
        this.DefItemsBack = defItemsBack;
        this.RewardBase = rewardBase;
        this.CurData = curData;
        this.Cfg = cfg;
        this.Units = units;
    }

    /// <summary>
    /// 开始战斗的返回
    /// </summary>
    public SpecialStartRes RewardBase
    {
        get;
        private set;
    }

    /// <summary>
    /// 赤壁信息：武将的历史状态，周瑜战斗信息
    /// </summary>
    public SpecialInfoRes CurData
    {
        get;
        private set;
    }

    /// <summary>
    /// 关卡配置
    /// </summary>
    public SpecialBattleDefData Cfg
    {
        get;
        private set;
    }

    /// <summary>
    /// 可放走的敌人数（剩余血量）
    /// </summary>
    public int Lost
    {
        get { return CurData.redCliff.hp; }
    }

    /// <summary>
    /// 支付总额
    /// </summary>
    public int Totle
    {
        get { return CurData.redCliff.pay; }
    }

    public EmBattleArgType ArgType
    {
        get { return EmBattleArgType.PVESpecial; }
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

    /// <summary>
    /// 己方主城（与其他战斗一样按主城等级）：战场开始时重启左右主城
    /// </summary>
    public BattleNodeData Home
    {
        get { return BattleNodeGenerater.GetDataFrom(EmBuildType.Castle, LocalStoreData.SBuilding != null ? LocalStoreData.SBuilding.GetBuildingLevel("101001") : 0); }
    }


    public BattleNodeData Wall
    {
        get { return null; }
    }


    /// <summary>
    /// 敌方主城（同己方主城）：战场开始时重启，界面显示其血量
    /// </summary>
    public BattleNodeData Castal
    {
        get { return Home; }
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
        get { return PlayerData.Name; }
    }

    public string AtkLv
    {
        get { return PlayerData.Lv.ToString(); }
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

    #endregion
}
