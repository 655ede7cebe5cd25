/*
 * Defines the formation table; each row has a name, a description, up to five hero IDs and a buff
 * ID.
 */
using System;

[CfgType(EmCfgType.PairsData)]
public class PairsConfig : ConfigData<PairsConfigItem>
{
}

/// <summary>
/// 阵法配置
/// </summary>
[Serializable]
[CfgType(EmCfgType.PairsData)]
public class PairsConfigItem : ConfigItem
{
    public string Name;

    public string Describe;

    public int BuffID;

    /// <summary>
    /// Fixed at five slots, and a slot whose cell is empty stays 0.
    /// </summary>
    public int[] Heros = new int[5];

    public override void Init(string[] contents)
    {
        ID = contents[0];
        Name = contents[1];
        Describe = contents[2];
        
        // Null or empty cells are skipped rather than parsed, because Convert.ToInt32 throws on an
        // empty string; cells 3 to 7 fill Heros[0] to Heros[4].
        if (!string.IsNullOrEmpty(contents[3]))
        {
            Heros[0] = Convert.ToInt32(contents[3]);
        }

        if (!string.IsNullOrEmpty(contents[4]))
        {
            Heros[1] = Convert.ToInt32(contents[4]);
        }

        if (!string.IsNullOrEmpty(contents[5]))
        {
            Heros[2] = Convert.ToInt32(contents[5]);
        }
        if (!string.IsNullOrEmpty(contents[6]))
        {
            Heros[3] = Convert.ToInt32(contents[6]);
        }
        if (!string.IsNullOrEmpty(contents[7]))
        {
            Heros[4] = Convert.ToInt32(contents[7]);
        }

        if (!string.IsNullOrEmpty(contents[8]))
        {
            BuffID = Convert.ToInt32(contents[8]);
        }
    }
} 
