/*
 * Daily task table whose rows reuse TaskConfigItem's fields and parsing unchanged.
 */
using System;

[CfgType(EmCfgType.TaskEveryDayData)]
public class TaskEveryDayConfig : ConfigData<TaskEveryDayConfigItem>
{
}

[Serializable]
[CfgType(EmCfgType.TaskEveryDayData)]
public class TaskEveryDayConfigItem : TaskConfigItem
{
    
} 
