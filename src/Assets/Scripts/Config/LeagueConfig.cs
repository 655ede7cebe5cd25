
//军团表，不能指定枚举ID
[CfgType(EmCfgType.LeagueData)]
public class LeagueConfig : ConfigData<LeagueConfigItem>
{
}
/// <summary>
/// The limits for a league: member and manager caps, plus the maximum levels of its four
/// facilities.
/// </summary>
[System.Serializable]
[CfgType(EmCfgType.LeagueData)]
public class LeagueConfigItem : ConfigItem
{ 
    //颜色资源
    public int Res;
    //最大成员数
    public int Max_Members;
    //最大管理数
    public int Max_Manager;
    //金矿最大等级
    public int Max_MoneyLv;
    //粮草最大等级
    public int Max_WineLv;
    //商店最大等级
    public int Max_ShopLv;
    //练兵场最大等级
    public int Max_TrainLv;

    /// <summary>
    /// All eight columns are read in field order and must be integers, since an empty cell throws
    /// in Convert.ToInt32. Res is kept as a number.
    /// </summary>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        Res = System.Convert.ToInt32(contents[1]);
        Max_Members = System.Convert.ToInt32(contents[2]);
        Max_Manager = System.Convert.ToInt32(contents[3]);
        Max_MoneyLv = System.Convert.ToInt32(contents[4]);
        Max_WineLv = System.Convert.ToInt32(contents[5]);
        Max_ShopLv = System.Convert.ToInt32(contents[6]);
        Max_TrainLv = System.Convert.ToInt32(contents[7]);
    }
}
