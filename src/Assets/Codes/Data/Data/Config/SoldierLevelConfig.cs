/*
 * Defines the soldier level table, whose rows are LevelDataItem entries keyed by level.
 */
using System;

[CfgType(EmCfgType.SoldierLevelData)]
public class SoldierLevelConfig : ConfigData<SoldierLevelConfigItem>
{
}

/// <summary>
/// 兵种升级配置
/// </summary>
[Serializable]
[CfgType(EmCfgType.SoldierLevelData)]
public class SoldierLevelConfigItem : LevelDataItem
{
    /// <summary>
    /// Cell 0 serves as both ID and level, so a row with ID "5" gets Level 5; sealing keeps
    /// subclasses from changing this.
    /// </summary>
    public sealed override void Init(string[] contents)
    {
        ID = contents[0];
        Level = Convert.ToInt32(contents[0]);
        HP = Convert.ToInt32(contents[1]);
        Atk = Convert.ToInt32(contents[2]);
        Def = Convert.ToInt32(contents[3]);
        Hit = Convert.ToInt32(contents[4]);
        Dge = Convert.ToInt32(contents[5]);
        Crit = Convert.ToInt32(contents[6]);
    }
}
