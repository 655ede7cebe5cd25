/*
 * Defines the reward table; each row holds gold, food and ten item slots, each with an item ID,
 * quality, swap rate and count.
 */
using System;

[CfgType(EmCfgType.Reward)]
public class RewardConfig : ConfigData<RewardConfigItem>
{
}

/// <summary>
/// 首次通关奖励
/// </summary>
[Serializable]
[CfgType(EmCfgType.Reward)]
public class RewardConfigItem : ConfigItem
{
    /// <summary>
    /// 金币
    /// </summary>
    public int Gold;

    /// <summary>
    /// 军粮
    /// </summary>
    public int Food;

    /// <summary>
    /// ItemID, Quality and Count are kept as raw text and only SwapRate is parsed to an int, so
    /// whoever reads the other three must interpret their format.
    /// </summary>
    public string ItemID1;

    public string Quality1;

    public int SwapRate1;

    public string Count1;

    public string ItemID2;

    public string Quality2;

    public int SwapRate2;

    public string Count2;

    public string ItemID3;

    public string Quality3;

    public int SwapRate3;

    public string Count3;

    public string ItemID4;

    public string Quality4;

    public int SwapRate4;

    public string Count4;

    public string ItemID5;

    public string Quality5;

    public int SwapRate5;

    public string Count5;

    public string ItemID6;

    public string Quality6;

    public int SwapRate6;

    public string Count6;

    public string ItemID7;

    public string Quality7;

    public int SwapRate7;

    public string Count7;

    public string ItemID8;

    public string Quality8;

    public int SwapRate8;

    public string Count8;

    public string ItemID9;

    public string Quality9;

    public int SwapRate9;

    public string Count9;

    public string ItemID10;

    public string Quality10;

    public int SwapRate10;

    public string Count10;

    /// <summary>
    ///  初始化
    /// </summary>
    /// <param name="contents"></param>
    public override void Init(string[] contents)
    {
        // Needs at least 43 cells. Slot n, counting from 1, starts at cell 4n − 1, so slot 1
        // starts at cell 3 and slot 10 at cell 39; its swap rate sits two cells later, at 4n + 1.
        ID = contents[0];
        // Gold and Food are parsed as integers, so both cells need whole-number text.
        Gold = Convert.ToInt32(contents[1]);
        Food = Convert.ToInt32(contents[2]);
        // An empty item cell is stored as an empty string, not rejected.
        ItemID1 = contents[3];
        Quality1 = contents[4];
        // Every slot's swap rate cell must hold numeric text, even for unused slots, since an
        // empty cell makes Convert.ToInt32 throw.
        SwapRate1 = Convert.ToInt32(contents[5]);
        Count1 = contents[6];

        ItemID2 = contents[7];
        Quality2 = contents[8];
        SwapRate2 = Convert.ToInt32(contents[9]);
        Count2 = contents[10];

        ItemID3 = contents[11];
        Quality3 = contents[12];
        SwapRate3 = Convert.ToInt32(contents[13]);
        Count3 = contents[14];

        ItemID4 = contents[15];
        Quality4 = contents[16];
        SwapRate4 = Convert.ToInt32(contents[17]);
        Count4 = contents[18];

        ItemID5 = contents[19];
        Quality5 = contents[20];
        SwapRate5 = Convert.ToInt32(contents[21]);
        Count5 = contents[22];

        ItemID6 = contents[23];
        Quality6 = contents[24];
        SwapRate6 = Convert.ToInt32(contents[25]);
        Count6 = contents[26];

        ItemID7 = contents[27];
        Quality7 = contents[28];
        SwapRate7 = Convert.ToInt32(contents[29]);
        Count7 = contents[30];

        ItemID8 = contents[31];
        Quality8 = contents[32];
        SwapRate8 = Convert.ToInt32(contents[33]);
        Count8 = contents[34];

        ItemID9 = contents[35];
        Quality9 = contents[36];
        SwapRate9 = Convert.ToInt32(contents[37]);
        Count9 = contents[38];

        ItemID10 = contents[39];
        Quality10 = contents[40];
        SwapRate10 = Convert.ToInt32(contents[41]);
        Count10 = contents[42];
    }
}
