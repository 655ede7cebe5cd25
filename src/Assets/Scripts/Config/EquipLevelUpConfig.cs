/*
 * Holds equipment level-up costs keyed by a "grade_level" ID. Init splits the ID into Grade and
 * Level and collects material strings from column 1 up to the first empty cell. GetNeedMats turns
 * those strings into a dictionary from material id to amount, so it must run after Init has
 * created Mats.
 */
using System;
using System.Collections.Generic;

[CfgType(EmCfgType.EquipLevelUpData)]
public class EquipLevelUpConfig : ConfigData<EquipmentLevelUpConfigItem>
{
}
[System.Serializable]
[CfgType(EmCfgType.EquipLevelUpData)]
public class EquipmentLevelUpConfigItem : ConfigItem
{
    public int Grade { get; private set; }
    public int Level { get; private set; }

    //格式 id_num
    public List<string> Mats;

    public override void Init(string[] contents)
    {
        ID = contents[0];
        string[] temp = ID.Split('_');
        Grade = Convert.ToInt32(temp[0]);
        Level = Convert.ToInt32(temp[1]);
        Mats = new List<string>();
        int i = 1;
        while (true)
        {
            if( i < contents.Length && !string.IsNullOrEmpty(contents[i]))
            {
                Mats.Add(contents[i]);
                i += 1;
            }
            else
            {
                break;
            }
        }
    }

    public Dictionary<string,int> GetNeedMats()
    {
        Dictionary<string, int> result = new Dictionary<string, int>();
        foreach (var item in Mats)
        {
            string[] strings = item.Split('_');
            // "1001_3" becomes key "1001" with amount 3. A repeated material id makes
            // Dictionary.Add throw.
            result.Add(strings[0], int.Parse(strings[1]));
        }
        return result;
    }


}
