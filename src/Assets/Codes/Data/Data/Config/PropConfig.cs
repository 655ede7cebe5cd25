using System;

[CfgType(EmCfgType.PropData)]
public class PropConfig : ConfigData<PropConfigItem>
{
}

/// <summary>
/// 物品配置配置
/// </summary>
[Serializable]
[CfgType(EmCfgType.PropData)]
public class PropConfigItem : ConfigItem
{
    /// <summary>
    /// 物品类型
    /// </summary>
    public int PropType;

    /// <summary>
    /// 物品名称
    /// </summary>
    public string Name;

    /// <summary>
    /// 图标
    /// </summary>
    public string Icon;

    /// <summary>
    /// 描述
    /// </summary>
    public string Des;

    /// <summary>
    /// 等级
    /// </summary>
    public int Grade;

    /// <summary>
    /// 绑定
    /// </summary>
    public bool Bind;

    /// <summary>
    /// 可否叠加
    /// </summary>
    public bool Overlayable;

    /// <summary>
    /// 叠加数量
    /// </summary>
    public int OverlayCount;

    /// <summary>
    /// 可否售卖
    /// </summary>
    public bool Sellable;

    /// <summary>
    /// 出售获得金币
    /// </summary>
    public int SellGold;

    /// <summary>
    /// 出售获得铜币
    /// </summary>
    public int SellCoin;

    /// <summary>
    /// 出售获得元宝
    /// </summary>
    public int SellIngot;

    /// <summary>
    /// 战斗消耗
    /// </summary>
    public bool BattleConsume;

    /// <summary>
    /// 场景中消耗
    /// </summary>
    public bool InScene;

    /// <summary>
    /// 佩戴等级
    /// </summary>
    public int Level;

    /// <summary>
    /// 类型描述
    /// </summary>
    public string TypeDes;

    /// <summary>
    ///  初始化
    /// </summary>
    /// <param name="contents"></param>
    public override void Init(string[] contents)
    {
        // A row needs 17 columns. Columns 1, 5, 8, 10 to 12 and 15 must hold integers, and a blank
        // one throws FormatException.
        ID = contents[0];
        PropType = Convert.ToInt32(contents[1]);
        Name = contents[2];
        Icon = contents[3];
        Des = contents[4];
        Grade = Convert.ToInt32(contents[5]);
        // Flags are true only for the exact string "1". A blank cell or "0" gives false and never
        // throws.
        Bind = contents[6] == "1";
        Overlayable = contents[7] == "1";
        // OverlayCount is read and parsed even when Overlayable is false.
        OverlayCount = Convert.ToInt32(contents[8]);
        Sellable = contents[9] == "1";
        SellGold = Convert.ToInt32(contents[10]);
        SellCoin = Convert.ToInt32(contents[11]);
        SellIngot = Convert.ToInt32(contents[12]);
        BattleConsume = contents[13] == "1";
        InScene = contents[14] == "1";
        Level = Convert.ToInt32(contents[15]);
        TypeDes = contents[16];
    }
}
