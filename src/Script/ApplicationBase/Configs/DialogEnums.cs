/// <summary>
/// 对话头像位置（对话配置中的数字，空为不显示）
/// </summary>
public enum EmDialogPos
{
    Left = 1,
    Right = 2,
}

/// <summary>
/// 剧情结束后触发的任务行为
/// </summary>
public enum EmStoryAction
{
    None,
    /// <summary>领取任务</summary>
    ReciveTask,
    /// <summary>提交任务</summary>
    SubmitTask,
}
