/*
 * Defines the one-click soldier table; each row holds an ID and six integer counts.
 */
using System;

[CfgType(EmCfgType.OneClickSoliderData)]
public class OneClickSoliderConfig : ConfigData<OneClickSoliderConfigItem>
{
}

[Serializable]
[CfgType(EmCfgType.OneClickSoliderData)]
public class OneClickSoliderConfigItem : ConfigItem
{
    public int count1;

    public int count2;

    public int count3;

    public int count4;

    public int count5;

    public int count6;

    /// <summary>
    /// Needs at least seven cells; cells 1 to 6 map to count1 to count6 in order.
    /// </summary>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        count1 = Convert.ToInt32(contents[1]);
        count2 = Convert.ToInt32(contents[2]);
        count3 = Convert.ToInt32(contents[3]);
        count4 = Convert.ToInt32(contents[4]);
        count5 = Convert.ToInt32(contents[5]);
        count6 = Convert.ToInt32(contents[6]);
    }
} 
