// 阵营：模型配置的 Kingdom 与 HeroListPanel.PanelType（all=0, shu, wei, wu, qunxiong）同值，
// HeroPiecePanel 叫它 E_Kingdom，HeroListPanel 叫它 EmMasterJob，三个名字是同一个枚举。
global using E_Kingdom = EmHeroKindom;
global using EmMasterJob = EmHeroKindom;

/// <summary>
/// 武将阵营（模型配置 Kingdom）
/// </summary>
public enum EmHeroKindom
{
    /// <summary>蜀</summary>
    shu = 1,
    /// <summary>魏</summary>
    wei = 2,
    /// <summary>吴</summary>
    wu = 3,
    /// <summary>群雄</summary>
    qunxiong = 4,
}

/// <summary>
/// 武将定位（模型配置 AtrType）
/// </summary>
public enum EmHeroAtrType
{
    /// <summary>攻击型</summary>
    Atk = 1,
    /// <summary>防御型</summary>
    Def = 2,
    /// <summary>辅助型</summary>
    Aid = 3,
    /// <summary>均衡型</summary>
    balanced = 4,
}
