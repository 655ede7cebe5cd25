/*
 * Defines the map-star table and its row, which holds a map ID, step, star count, three reward
 * item slots and a map count parsed from text cells.
 */
using System;

[CfgType(EmCfgType.MapStarData)]
public class MapStarConfig : ConfigData<MapStarConfigItem>
{
}

[Serializable]
[CfgType(EmCfgType.MapStarData)]
public class MapStarConfigItem : ConfigItem
{
    public int MapID;

    public int Step;

    public int StarCount;

    public int itemID;

    public int itemCount;

    public int itemQuality;

    public int itemID2;

    public int itemCount2;

    public int itemQuality2;

    public int itemID3;

    public int itemCount3;

    public int itemQuality3;

    public int mapCount;

    /// <summary>
    /// Cells 4 to 11 are skipped, and a row needs at least 22 cells. Each of the three item slots
    /// reads ID, count and quality from three adjacent cells, starting at 12, 15 and 18.
    /// </summary>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        MapID = Convert.ToInt32(contents[1]);
        Step = Convert.ToInt32(contents[2]);
        StarCount = Convert.ToInt32(contents[3]);
        itemID = Convert.ToInt32(contents[12]);
        itemCount = Convert.ToInt32(contents[13]);
        itemQuality = Convert.ToInt32(contents[14]);
        itemID2 = Convert.ToInt32(contents[15]);
        itemCount2 = Convert.ToInt32(contents[16]);
        itemQuality2 = Convert.ToInt32(contents[17]);
        itemID3 = Convert.ToInt32(contents[18]);
        itemCount3 = Convert.ToInt32(contents[19]);
        itemQuality3 = Convert.ToInt32(contents[20]);
        mapCount = Convert.ToInt32(contents[21]);
    }
} 
