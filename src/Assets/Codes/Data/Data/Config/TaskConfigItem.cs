using System;

[Serializable]
public class TaskConfigItem : ConfigItem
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
    public string Qianxu;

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

    /// <summary>
    /// A row needs 19 columns. Qianxu stays a string, so a blank predecessor cell is allowed. Every
    /// other cell except Icon, Name, Des and AwardDes must be an integer, and a blank one throws
    /// FormatException.
    /// </summary>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        TaskType = Convert.ToInt32(contents[1]);
        Icon = contents[2];
        Name = contents[3];
        Des = contents[4];
        AwardDes = contents[5];
        GotoType = Convert.ToInt32(contents[6]);
        GotoId = Convert.ToInt32(contents[7]);
        Qianxu = contents[8];
        // Min_lv and Max_lv are stored as read, with no ordering between them enforced.
        Min_lv = Convert.ToInt32(contents[9]);
        Max_lv = Convert.ToInt32(contents[10]);
        CompleteType = Convert.ToInt32(contents[11]);
        Com_type1 = Convert.ToInt32(contents[12]);
        Com_type2 = Convert.ToInt32(contents[13]);
        Com_type3 = Convert.ToInt32(contents[14]);
        Com_num = Convert.ToInt32(contents[15]);
        AwardType = Convert.ToInt32(contents[16]);
        AwardTypeID = Convert.ToInt32(contents[17]);
        AwardTypeCount = Convert.ToInt32(contents[18]);
    }
}
