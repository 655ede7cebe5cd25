
//合成表，不能指定枚举ID
[CfgType(EmCfgType.EquipCompoundData)]
public class EquipCompoundConfig : ConfigData<EquipCompoundConfigItem>
{
}
/// <summary>
/// A recipe with three material slots, each an equipment id with a count, plus a gold cost in
/// column 7.
/// </summary>
[System.Serializable]
[CfgType(EmCfgType.EquipCompoundData)]
public class EquipCompoundConfigItem : ConfigItem
{ 
    //装备1
    public int Equip1;
    //装备1数量
    public int Equip1_count;
    //装备2
    public int Equip2;
    //装备2数量
    public int Equip2_count;
    //装备3
    public int Equip3;
    //装备3数量
    public int Equip3_count;
    //金币数量
    public int UseGold;

    /// <summary>
    /// All eight columns are required integers. An unused slot needs an explicit value such as 0,
    /// because an empty cell throws in Convert.ToInt32.
    /// </summary>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        Equip1 = System.Convert.ToInt32(contents[1]);
        Equip1_count = System.Convert.ToInt32(contents[2]);
        Equip2 = System.Convert.ToInt32(contents[3]);
        Equip2_count = System.Convert.ToInt32(contents[4]);
        Equip3 = System.Convert.ToInt32(contents[5]);
        Equip3_count = System.Convert.ToInt32(contents[6]);
        UseGold = System.Convert.ToInt32(contents[7]);
    }
}
