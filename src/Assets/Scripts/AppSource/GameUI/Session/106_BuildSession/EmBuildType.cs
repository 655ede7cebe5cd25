/// <summary>
/// 建筑类型，值即建筑 ID（建筑配置 ID 为 "建筑ID_等级"，服务器 build_levels 的键）
/// </summary>
public enum EmBuildType
{
    /// <summary>主城</summary>
    Castle = 101001,
    /// <summary>兵营（制造师）</summary>
    Camp = 103001,
    /// <summary>铁匠铺</summary>
    Strenth = 104001,
    /// <summary>金矿</summary>
    GoldMaker = 105001,
    /// <summary>酒坛</summary>
    FoodMaker = 106001,
    /// <summary>城墙</summary>
    Wall = 107001,
    /// <summary>酒馆</summary>
    Bar = 108001,
    /// <summary>商店</summary>
    Shop = 109001,
    /// <summary>竞技场</summary>
    PvP = 110001,
    /// <summary>邮件</summary>
    Mail = 111001,
    /// <summary>联盟</summary>
    League = 112001,
    /// <summary>活动（副本）</summary>
    Huodong = 113001,
}
