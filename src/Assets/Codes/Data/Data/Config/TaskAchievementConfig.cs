/*
 * Achievement task table whose rows reuse TaskConfigItem's fields and parsing unchanged.
 */
using System;

[CfgType(EmCfgType.TaskAchievementData)]
public class TaskAchievementConfig : ConfigData<TaskAchievementConfigItem>
{
}

[Serializable]
[CfgType(EmCfgType.TaskAchievementData)]
public class TaskAchievementConfigItem : TaskConfigItem
{
    
} 
