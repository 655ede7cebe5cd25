/// <summary>
/// 技能目标搜索方式（技能配置 SeachType）
/// </summary>
public enum SeachType
{
    /// <summary>敌方（默认）</summary>
    Enemy = 1,
    /// <summary>己方</summary>
    Self = 2,
    /// <summary>血量最少的敌方</summary>
    EnemyHp = 3,
    /// <summary>血量最少的己方</summary>
    FriendHp = 4,
}

/// <summary>
/// 特效播放类型
/// </summary>
public enum EffectPlayType
{
    /// <summary>受击</summary>
    Hit,
}

/// <summary>
/// 动作帧事件类型（AniEventConfig 中的数字）
/// </summary>
public enum EmAnimationEventType
{
}
