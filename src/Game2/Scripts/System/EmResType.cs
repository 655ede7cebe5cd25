/// <summary>
/// 资源类型，名称即资源所在的目录名
/// </summary>
public enum EmResType
{
    /// <summary>
    /// 配置表
    /// </summary>
    Config,
    /// <summary>
    /// 武将模型
    /// </summary>
    Hero,
    /// <summary>
    /// 武将立绘
    /// </summary>
    HeroImage,
    /// <summary>
    /// 换装部件
    /// </summary>
    Avatar,
    /// <summary>
    /// AI
    /// </summary>
    AI,
    /// <summary>
    /// 战斗关卡
    /// </summary>
    Battle,
    /// <summary>
    /// 特殊战斗关卡
    /// </summary>
    BattleSpecial,
    /// <summary>
    /// 背景音乐
    /// </summary>
    Bgm,
    /// <summary>
    /// 建筑图片
    /// </summary>
    BuildingImage,
    /// <summary>
    /// 新手引导
    /// </summary>
    Guide,
    /// <summary>
    /// 界面特效
    /// </summary>
    UIEft,
}
