using System;

[CfgType(EmCfgType.RankData)]
public class RankConfig : ConfigData<RankConfigItem>
{
}

/// <summary>
/// 排行榜配置
/// </summary>
[Serializable]
[CfgType(EmCfgType.RankData)]
public class RankConfigItem : ConfigItem
{
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;

    /// <summary>
    /// 等级
    /// </summary>
    public int level;

    /// <summary>
    /// 金钱
    /// </summary>
    public int money;


    public string Name2;
    public string img;
    public int Num;

    /// <summary>
    ///  初始化
    /// </summary>
    /// <param name="contents"></param>
    public override void Init(string[] contents)
    {
        // A row needs 7 columns. Level, money and Num must be integers, while Name2 and img stay
        // raw text.
        ID = contents[0];
        Name = contents[1];
        level = Convert.ToInt32(contents[2]);
        money = Convert.ToInt32(contents[3]);
        Name2 = contents[4];
        img = contents[5];
        Num = Convert.ToInt32(contents[6]);
    }
}
