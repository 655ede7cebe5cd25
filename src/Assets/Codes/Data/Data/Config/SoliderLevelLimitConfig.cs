/*
 * Defines the soldier level-limit table; each row holds an ID and six maximum levels.
 */
using System;

[CfgType(EmCfgType.SoliderLevelLimitData)]
public class SoliderLevelLimitConfig : ConfigData<SoliderLevelLimitConfigItem>
{
}

/// <summary>
/// 兵种升级限制
/// </summary>
[Serializable]
[CfgType(EmCfgType.SoliderLevelLimitData)]
public class SoliderLevelLimitConfigItem : ConfigItem
{
    public int lvMax_1;

    public int lvMax_2;

    public int lvMax_3;

    public int lvMax_4;

    public int lvMax_5;

    public int lvMax_6;

    /// <summary>
    /// Needs at least seven cells; cells 1 to 6 map to lvMax_1 to lvMax_6, each parsed as a whole
    /// number.
    /// </summary>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        lvMax_1 = Convert.ToInt32(contents[1]);
        lvMax_2 = Convert.ToInt32(contents[2]);
        lvMax_3 = Convert.ToInt32(contents[3]);
        lvMax_4 = Convert.ToInt32(contents[4]);
        lvMax_5 = Convert.ToInt32(contents[5]);
        lvMax_6 = Convert.ToInt32(contents[6]);
    }
} 
