/// <summary>
/// 模型动作，名字小写后即动画片段名
/// </summary>
public enum EmAnimation
{
    Idle11,
    Idle12,
    Atk11,
    Atk12,
    Run11,
    Walk11,
    Skill11,
    SpSkill11,
    Victory11,
}

/// <summary>
/// 换装部位，值即部件资源名中的两位部位编号（如 男02000 为上衣）
/// </summary>
public enum EmAvatarPart
{
    /// <summary>脸</summary>
    Face = 0,
    /// <summary>头发</summary>
    Head = 1,
    /// <summary>上衣</summary>
    Cloth = 2,
    /// <summary>裤子</summary>
    Pants = 3,
    /// <summary>鞋子</summary>
    Shoes = 4,
    /// <summary>护肩</summary>
    Shoulders = 5,
    /// <summary>翅膀</summary>
    Wing = 6,
    /// <summary>腰带</summary>
    Belt = 7,
    /// <summary>武器</summary>
    Weapon = 8,
    /// <summary>武器的第二部分（弓胎），脱下武器时一起删除的 9 号部件</summary>
    Weapon2 = 9,
}
