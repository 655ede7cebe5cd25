
//等级，不能指定enum
[CfgType(EmCfgType.LevelData)]
public class LevelConfig : ConfigData<LevelConfigItem>
{
}
/// <summary>
/// Caps and stats for each player level, one row per level number.
/// </summary>
[System.Serializable]
[CfgType(EmCfgType.LevelData)]
public class LevelConfigItem : ConfigItem
{ 
    //当前等级经验上限
    public int Exp;
    //战力提升
    public int Power;
    //复活
    public int Relife;
    //生命上限
    public int HpMax;
    //攻击力上限
    public int AtkMax;
    //防御力
    public int Def;
    //命中
    public int Hit;
    //闪避
    public int Dge;
    //会心
    public int Crit;
    //饮酒上限
    public int Drink;
    //金币上限
    public int CoinMax;
    //粮草上限
    public int CouponMax;
    //武将上限
    public int HeroMax;
    //好友数量
    public int FriendMax;
    //精力值上限
    public int EnergyMax;
    //精力值恢复速度
    public int EnergyGet;

    /// <summary>
    /// Level is recomputed from ID on every read. An ID of "12" gives 12, while a non-numeric ID
    /// throws on access rather than in Init.
    /// </summary>
    public int Level { get { return System.Convert.ToInt32(ID); } }

    /// <summary>
    /// Columns 5 and 16 are skipped, and every other column up to 18 must be an integer, so a row
    /// needs at least 19 cells.
    /// </summary>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        Exp = System.Convert.ToInt32(contents[1]);
        Power = System.Convert.ToInt32(contents[2]);
        Relife = System.Convert.ToInt32(contents[3]);
        HpMax = System.Convert.ToInt32(contents[4]);

        // AtkMax reads column 6 rather than 5, so the columns after HpMax are offset by one from
        // the field order.
        AtkMax = System.Convert.ToInt32(contents[6]);
        Def = System.Convert.ToInt32(contents[7]);
        Hit = System.Convert.ToInt32(contents[8]);
        Dge = System.Convert.ToInt32(contents[9]);
        Crit = System.Convert.ToInt32(contents[10]);
        Drink = System.Convert.ToInt32(contents[11]);
        CoinMax = System.Convert.ToInt32(contents[12]);
        CouponMax = System.Convert.ToInt32(contents[13]);
        HeroMax = System.Convert.ToInt32(contents[14]);
        FriendMax = System.Convert.ToInt32(contents[15]);

        EnergyMax = System.Convert.ToInt32(contents[17]);
        EnergyGet = System.Convert.ToInt32(contents[18]);
    }
}
