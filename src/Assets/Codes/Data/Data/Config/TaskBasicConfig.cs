using System;
using System.Collections.Generic;

[CfgType(EmCfgType.TaskBasicData)]
public class TaskBasicConfig : ConfigData<TaskBasicConfigItem>
{
    /// <summary>
    /// This list starts empty on every instance. It holds TaskLineNode entries, each linking task
    /// IDs by root, parent and children.
    /// </summary>
    public List<TaskLineNode> Lines = new List<TaskLineNode>();
}

/// <summary>
/// 任务配置
/// </summary>
[Serializable]
[CfgType(EmCfgType.TaskBasicData)]
public class TaskBasicConfigItem : GenerateConfigItem
{
    /// <summary>
    /// No Init is declared in this class, so filling comes from GenerateConfigItem.
    /// </summary>
    public EmTaskType TaskType;

    public EmTaskChildType TaskChildType;

    /// <summary>
    /// 跳转行为处理
    /// </summary>
    public EmTaskAction LinkAction;

    /// <summary>
    /// 任务描述
    /// </summary>
    public string Describe;

    /// <summary>
    /// 任务名
    /// </summary>
    public string TaskName;

    /// <summary>
    /// 完成描述
    /// </summary>
    public string CompleteDes;

    /// <summary>
    /// 奖励
    /// </summary>
    public ETaskRewardItem Reward;
} 
