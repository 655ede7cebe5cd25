/*
 * Describes star upgrades. Each row maps an equipment ID to the NextID it becomes and to a list of
 * "id_num" material strings, read from column 2 up to the first empty cell. GetNeedMats parses
 * that list into a dictionary from material id to amount.
 */
using System;
using System.Collections.Generic;

[CfgType(EmCfgType.EquipRebuildData)]
public class EquipRebuildConfig : ConfigData<EquipRebuildConfigItem>
{
}
[System.Serializable]
[CfgType(EmCfgType.EquipRebuildData)]
public class EquipRebuildConfigItem : ConfigItem
{ 
    //升星后新装备ID
    public string NextID;
    //材料列表
    public List<string> Mats;
    

    public override void Init(string[] contents)
    {
        ID = contents[0];
        NextID = contents[1];
        Mats = new List<string>();
        int i = 2;
        while (true)
        {
            if (i < contents.Length && !string.IsNullOrEmpty(contents[i]))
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

    public Dictionary<string, int> GetNeedMats()
    {
        Dictionary<string, int> result = new Dictionary<string, int>();
        foreach (var item in Mats)
        {
            string[] strings = item.Split('_');
            // A duplicate material id makes Dictionary.Add throw, and an entry without an
            // underscore throws on strings[1].
            result.Add(strings[0], int.Parse(strings[1]));
        }
        return result;
    }
}
