/// <summary>
/// 战斗界面所处阶段
/// </summary>
public enum EmState
{
    /// <summary>布阵</summary>
    Prepare,
    /// <summary>战斗中</summary>
    Battle,
}
