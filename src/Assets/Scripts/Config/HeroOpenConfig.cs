
//武将开启表，不能指定枚举ID
[CfgType(EmCfgType.HeroOpenData)]
public class HeroOpenConfig : ConfigData<HeroOpenConfigItem>
{
}
/// <summary>
/// The requirements and costs for recruiting and unlocking a hero, one row per hero ID.
/// </summary>
[System.Serializable]
[CfgType(EmCfgType.HeroOpenData)]
public class HeroOpenConfigItem : ConfigItem
{
    //武将金币
    public int RecruitGoldNeed;
    //武将粮草
    public int RecruitFoodNeed;
    //武将招募时间
    public int RecruitTimeNeed;
    //开启等级
    public int OpenLevelNeed;
    //解锁金币
    public int UnlockGoldNeed;
    //解锁粮草
    public int UnlockFoodNeed;
    //解锁所需元宝
    public int UnlockIngotNeed;
    //基础星级
    public int MaxBase;
    //认知等级
    public int LvMax;

    /// <summary>
    /// Reads ten columns in field order. Every cell from column 1 on must be an integer, since an
    /// empty or non-numeric cell makes Convert.ToInt32 throw, and a row shorter than ten cells
    /// throws on indexing.
    /// </summary>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        RecruitGoldNeed = System.Convert.ToInt32(contents[1]);
        RecruitFoodNeed = System.Convert.ToInt32(contents[2]);
        RecruitTimeNeed = System.Convert.ToInt32(contents[3]);
        OpenLevelNeed = System.Convert.ToInt32(contents[4]);
        UnlockGoldNeed = System.Convert.ToInt32(contents[5]);
        UnlockFoodNeed = System.Convert.ToInt32(contents[6]);
        UnlockIngotNeed = System.Convert.ToInt32(contents[7]);
        MaxBase = System.Convert.ToInt32(contents[8]);
        LvMax = System.Convert.ToInt32(contents[9]);
    }
}
