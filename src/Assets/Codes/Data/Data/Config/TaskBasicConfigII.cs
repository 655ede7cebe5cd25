using System;
using System.Collections.Generic;

[CfgType(EmCfgType.TaskBasicData2)]
public class TaskBasicConfig2 : ConfigData<TaskBasicConfigItem2>
{
    /// <summary>
    /// These are two separate task-line lists, both empty on a new instance.
    /// </summary>
    public List<TaskLineNode2> Lines1 = new List<TaskLineNode2>();

    public List<TaskLineNode2> Lines2 = new List<TaskLineNode2>();
}

/// <summary>
/// 任务配置
/// </summary>
[Serializable]
[CfgType(EmCfgType.TaskBasicData2)]
public class TaskBasicConfigItem2 : GenerateConfigItem
{
    /// <summary>
    /// 任务类型
    /// </summary>
    public int TaskType;

    /// <summary>
    /// 图标--策划要求不能删除
    /// </summary>
    public string Icon;

    /// <summary>
    /// 任务名
    /// </summary>
    public string Name;

    /// <summary>
    /// 任务描述
    /// </summary>
    public string Des;

    /// <summary>
    /// 奖励说明
    /// </summary>
    public string AwardDes;

    /// <summary>
    /// 如何完成
    /// </summary>
    public int GotoType;

    /// <summary>
    /// 跳转ID
    /// </summary>
    public int GotoId;

    /// <summary>
    /// 前序任务
    /// </summary>
    public int Qianxu;

    /// <summary>
    /// 等级限制1
    /// </summary>
    public int Min_lv;

    /// <summary>
    /// 等级限制2
    /// </summary>
    public int Max_lv;

    /// <summary>
    /// 完成方式
    /// </summary>
    public int CompleteType;

    /// <summary>
    /// 完成类型
    /// </summary>
    public int Com_type1;

    /// <summary>
    /// 完成类型ID
    /// </summary>
    public int Com_type2;

    /// <summary>
    /// 完成类型该表数据
    /// </summary>
    public int Com_type3;

    /// <summary>
    /// 完成数值
    /// </summary>
    public int Com_num;

    /// <summary>
    /// 奖励类型
    /// </summary>
    public int AwardType;

    /// <summary>
    /// 奖励类型ID
    /// </summary>
    public int AwardTypeID;

    /// <summary>
    /// 奖励类型数量
    /// </summary>
    public int AwardTypeCount;
} 
