
/// <summary>
/// Stores per-level stat values for hero equipment. The abstract LevelDataItem carries Level and
/// six stats, and HeroEquipLevelConfigItem fills them from a row whose column 0 serves as both the
/// text ID and the integer Level, so that cell must be numeric.
/// </summary>
[CfgType(EmCfgType.HeroEquipmentData)]
public class HeroEquipLevelConfig : ConfigData<HeroEquipLevelConfigItem>
{
    
}

[System.Serializable]
[CfgType(EmCfgType.HeroEquipmentData)]
public class HeroEquipLevelConfigItem : LevelDataItem
{
    public sealed override void Init(string[] contents)
    {
        ID = contents[0];
        Level = System.Convert.ToInt32(contents[0]);
        // The column order is attack, defence, HP, hit, crit, dodge, which differs from the field
        // order in LevelDataItem.
        Atk = System.Convert.ToInt32(contents[1]);
        Def = System.Convert.ToInt32(contents[2]);
        HP = System.Convert.ToInt32(contents[3]);
        Hit = System.Convert.ToInt32(contents[4]);
        Crit = System.Convert.ToInt32(contents[5]);
        Dge = System.Convert.ToInt32(contents[6]);
    }
}

[System.Serializable]
public abstract class LevelDataItem : ConfigItem
{
    public int Level;
    //生命的学分
    public int HP;
    //攻击的学分
    public int Atk;
    //防御的学分
    public int Def;
    //命中的学分
    public int Hit;
    //闪避的学分
    public int Dge;
    //会心的学分
    public int Crit;
}
