/*
 * Reads a team-layout row as eight pairs of model name and power, stored in two parallel lists
 * with matching indices.
 */
using System.Collections.Generic;

//队伍布局表，不能指定枚举ID
[CfgType(EmCfgType.InsData)]
public class InsConfig : ConfigData<InsConfigItem>
{
}
[System.Serializable]
[CfgType(EmCfgType.InsData)]
public class InsConfigItem : ConfigItem
{
    public List<string> Models = new List<string>();
    public List<int> Powers = new List<int>();

    public override void Init(string[] contents)
    {
        ID = contents[0];
        // Pair i uses columns 2i+1 and 2i+2, so pair 7 reads columns 15 and 16 and the row needs
        // 17 cells.
        for (int i = 0; i < 8; i++)
        {
            string m = contents[i * 2 + 1];
            int p = System.Convert.ToInt32(contents[i * 2 + 2]);
            Models.Add(m);
            Powers.Add(p);
        }
    }
}
