/*
 * Defines a table whose rows pair an ID with two integers, Alcohol and CheckPoint, parsed from
 * cells 1 and 2.
 */
using System;

[CfgType(EmCfgType.ShueishaData)]
public class ShueishaConfig : ConfigData<ShueishaConfigItem>
{
}

[Serializable]
[CfgType(EmCfgType.ShueishaData)]
public class ShueishaConfigItem : ConfigItem
{
    /// <summary>
    ///  美酒
    /// </summary>
    public int Alcohol;

    /// <summary>
    /// 关卡
    /// </summary>
    public int CheckPoint;

    /// <summary>
    ///  初始化
    /// </summary>
    /// <param name="contents"></param>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        // Both cells must hold whole-number text.
        Alcohol = Convert.ToInt32(contents[1]);
        CheckPoint = Convert.ToInt32(contents[2]);
    }
}
