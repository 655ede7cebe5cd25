/// <summary>
/// 任务完成条件类型（任务内容配置中的数字）
/// </summary>
public enum EmTaskContentConditionType
{
}

/// <summary>
/// 任务领取条件类型（任务领取配置中的数字）
/// </summary>
public enum EmTaskReciveConditionType
{
}

/// <summary>
/// 任务状态
/// </summary>
public enum EmTaskState
{
}
