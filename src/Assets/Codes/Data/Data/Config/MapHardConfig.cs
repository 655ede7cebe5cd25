/*
 * Row type for the map-hard table, filled by Init from one row of text cells.
 */
using System;

[Serializable]
[CfgType(EmCfgType.MapHardData)]
public class MapHardConfigItem : ConfigItem
{
    public string Name;
    public string Des;
    public int BtType;
    public int LastID;
    public string BgName;
    public int Energy;
    public string HeroIcon;
    public string HeroName;
    public string ItemIcon1;
    public string ItemIcon2;
    public string ItemIcon3;
    public string ItemIcon4;
    public string ItemIcon5;
    public string Gold;
    public int FrameQuality;
    public int PassCount;
    public bool IsShowStar;
    public int Exp;
    public int LimitLv;
    public int LockCount;
    public bool IsLastMap;
    /// <summary>
    /// Reads fixed cell positions and skips cells 14 to 18, so a row needs at least 27 cells or
    /// indexing throws. Numeric cells go through Convert.ToInt32, which throws on empty or
    /// non-numeric text.
    /// </summary>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        Name = contents[1];
        Des = contents[2];
        BtType = Convert.ToInt32(contents[3]);
        LastID = Convert.ToInt32(contents[4]);
        BgName = contents[5];
        Energy = Convert.ToInt32(contents[6]);
        HeroIcon = contents[7];
        HeroName = contents[8];
        ItemIcon1 = contents[9];
        ItemIcon2 = contents[10];
        ItemIcon3 = contents[11];
        ItemIcon4 = contents[12];
        ItemIcon5 = contents[13];
        // Gold is kept as raw text, not parsed.
        Gold = contents[19];
        FrameQuality = Convert.ToInt32(contents[20]);
        PassCount = Convert.ToInt32(contents[21]);
        // Flag cells are true only when they parse to 1; any other number is false.
        IsShowStar = Convert.ToInt32(contents[22]) == 1;
        Exp = Convert.ToInt32(contents[23]);
        LimitLv = Convert.ToInt32(contents[24]);
        LockCount = Convert.ToInt32(contents[25]);
        IsLastMap = Convert.ToInt32(contents[26]) == 1;
    }
} 
