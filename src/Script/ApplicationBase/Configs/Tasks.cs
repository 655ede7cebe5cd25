/*
 * Holds the task config row types and the runtime task classes. Task definitions are read from a
 * fixed 19-column row. Content and receive conditions use composite "taskId_rowId" keys plus a
 * variable argument tail. Rewards are read as currencies followed by item triplets. Task and
 * TaskCondition hold the built task data for use at runtime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CfgType(EmCfgType.TaskData2)]
public class ETaskConfig2 : ConfigData<ETaskConfigItem2>
{
}

/// <summary>
/// 任务配置
/// </summary>
[Serializable]
[CfgType(EmCfgType.TaskData2)]
public class ETaskConfigItem2 : ConfigItem
{
    public int TaskType;
    public string Icon;
    public string Name;
    public string Des;
    public string AwardDes;

    public int GotoType;
    public int GotoId;

    public int Qianxu;

    public int Min_lv;
    public int Max_lv;

    public int CompleteType;
    public int Com_type1;
    public int Com_type2;
    public int Com_type3;
    public int Com_num;

    public int AwardType;
    public int AwardTypeID;
    public int AwardTypeCount;

    /// <summary>
    /// Builds a new list on every read from the three completion-type numbers, so changing the
    /// returned list does not change the config.
    /// </summary>
    public List<string> Args
    {
        get
        {
            var list = new List<string>();

            list.Add(Com_type1.ToString());
            list.Add(Com_type2.ToString());
            list.Add(Com_type3.ToString());

            return list;
        }
    }
    /// <summary>
    /// The row must have at least 19 columns, and every column except Icon, Name, Des and AwardDes
    /// must parse as an integer, or Convert throws.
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
        Qianxu = Convert.ToInt32(contents[8]);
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

public class ETaskContentConfig : ConfigData<ETaskContentConfigItem>
{

}

#region EmTaskContentConditionType

[Serializable]
public class ETaskContentConfigItem : ConfigItem
{
    public string TaskID;
    public int Count;
    public EmTaskContentConditionType ConditionType;

    public List<string> Args;

    public override void Init(string[] contents)
    {
        // The key joins the task id and the row's own id, so one task can have several condition
        // rows. For example, column 0 "3" and column 1 "1001" give "1001_3".
        ID = contents[1]+"_"+contents[0];
        TaskID = contents[1];
        Count = Convert.ToInt32(contents[2]);
        ConditionType = (EmTaskContentConditionType) Convert.ToInt32(contents[3]);

        Args = new List<string>();
        var i = 4;
        // Arguments are taken from column 4 until the row ends or a cell is empty.
        while (i < contents.Length && !String.IsNullOrEmpty(contents[i]))
        {
            Args.Add(contents[i]);
            i++;
        }
    }
}

#endregion

public class ETaskReciveConfig : ConfigData<ETaskReciveItem>
{

}

[Serializable]
public class ETaskReciveItem : ConfigItem
{
    public string TaskID;
    public string LastID;
    public int LevelMin;
    public int LevelMax;
    public EmTaskReciveConditionType ConditionType;

    public List<string> Args;

    public override void Init(string[] contents)
    {
        // Uses the same "taskId_rowId" key form as the content conditions.
        ID=contents[1]+"_"+contents[0];
        TaskID = contents[1];
        LastID = contents[2];
        LevelMin = Convert.ToInt32(contents[3]);
        LevelMax = Convert.ToInt32(contents[4]);
        ConditionType = (EmTaskReciveConditionType) Convert.ToInt32(contents[5]);

        Args = new List<string>();
        var i = 6;
        // Arguments start at column 6 here, after the level range and condition type.
        while (i < contents.Length && !String.IsNullOrEmpty(contents[i]))
        {
            Args.Add(contents[i]);
            i++;
        }
    }
}

public class ETaskRewardConfig : ConfigData<ETaskRewardItem>
{

}

[Serializable]
public class ETaskRewardItem : ConfigItem
{
    public int Gold;
    public int Food;
    public int Ingot;
    public List<TaskItemReward> Items = new List<TaskItemReward>();

    /// <summary>
    /// Column 1 is Gold and column 2 is Ingot. Food is not assigned here. Reward items follow as
    /// (id, count, grade) triplets from column 3. For example, the row [x, 100, 5, 2001, 1, 3]
    /// gives Gold 100, Ingot 5 and one item 2001 with count 1 and grade 3.
    /// </summary>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        Gold = Convert.ToInt32(contents[1]);
        Ingot = Convert.ToInt32(contents[2]);
        var i = 3;
        while (true)
        {
            if(i>=contents.Length)
            {
                break;
            }
            // Stops at the first triplet with any empty cell.
            if(String.IsNullOrEmpty(contents[i])||String.IsNullOrEmpty(contents[i+1])||String.IsNullOrEmpty(contents[i+2]))
            {
                break;
            }
            var id = Convert.ToInt32(contents[i]);
            var count = Convert.ToInt32(contents[i+1]);
            var grade = Convert.ToInt32(contents[i + 2]);
            var item = new TaskItemReward() {ItemID = id, Count = count, Grade = grade};
            Items.Add(item);
            i += 3;
        }
    }
}

[Serializable]
public class TaskItemReward
{
    public int ItemID;
    public int Count;
    public int Grade;
}

/// <summary>
/// 任务原本及状态，TaskBehaiver应与Task数据分开
/// </summary>
[Serializable]
public class Task : ScriptableObject
{
    public List<TaskCondition> ReciveConditions;
    public List<TaskCondition> CompleteConditions;
    public DialogStory ReciveStory;
    public string ReciveHeroHead;
    public DialogStory CompleteStory;
    public string CompleteHeroHead;
    /// <summary>
    /// A property rather than a field, so Unity's serializer does not save it with the asset.
    /// </summary>
    public EmTaskState TaskState { get; set; }
    
    public string ID;
    public int Count;
}

[Serializable]
public class TaskCondition
{
    public List<string> Args;
    public EmTaskReciveConditionType ReciveConditionType;
    public EmTaskContentConditionType ContentConditionType;

    /// <summary>
    /// Sets only the receive condition type, leaving ContentConditionType at its default. The args
    /// list is stored by reference, not copied.
    /// </summary>
    public TaskCondition(EmTaskReciveConditionType conditionType,List<string> args)
    {
        ReciveConditionType = conditionType;
        Args = args;
    }
    /// <summary>
    /// Sets only the content condition type, leaving ReciveConditionType at its default. The args
    /// list is stored by reference here as well.
    /// </summary>
    public TaskCondition(EmTaskContentConditionType conditionType, List<string> args)
    {
        ContentConditionType = conditionType;
        Args = args;
    }
}
