
//建筑表，不能指定枚举ID
[CfgType(EmCfgType.BuildingData)]
public class BuildingConfig : ConfigData<BuildingConfigItem>
{
}

/// <summary>
/// One row per building level. Init reads columns 0 to 29 but skips 10 to 12, 16 to 19 and 21, so
/// those cells can hold anything, though the row still needs 30 cells.
/// </summary>
[System.Serializable]
[CfgType(EmCfgType.BuildingData)]
public class BuildingConfigItem : ConfigItem
{
    //名字
    public string Name;
    //描述
    public string Des;
    //招募金币花费
    public int CostMoney;
    //招募粮草花费
    public int CostFood;
    //兵数量
    public int Hp;
    //杀敌数
    public float AtkX;
    //连击数
    public float AtkY;
    //存放金币上限
    public int GoldMax;
    //存放粮草上限
    public int FoodMax;
    //CD产出时间节点
    public int CDTime;
    //icon名字
    public string Icon;
    public int AtkJiacheng;
    public int DefNum;
    //粮草产量系数
    public double FoodAdd;
    //金币产量系数
    public double GoldAdd;
    //建筑类型
    public EmBuildType BuildType;
    //建筑等级
    public int Level;
    public float AtkMax;
    //可否升级
    public int CanUpLv;
    //建筑名字位置
    public string Pos_buildName;
    //建筑升级按钮位置
    public string Pos_buildUpBtn;
    //建筑升级特效位置
    public string Pos_buildTexiao;

    public override void Init(string[] contents)
    {
        // The ID joins the building type and the level, so type 3 at level 2 becomes "3_2" and
        // each type/level pair needs its own row. Column 0 also supplies the EmBuildType value.
        ID = contents[0] + "_" + contents[4];
        BuildType = (EmBuildType)(System.Convert.ToInt32(contents[0]));
        Name = contents[1];
        Icon = contents[2];
        Des = contents[3];
        Level = System.Convert.ToInt32(contents[4]);
        AtkMax = System.Convert.ToSingle(contents[5]);
        Hp = System.Convert.ToInt32(contents[6]);
        // AtkX and AtkY are float fields filled through Convert.ToInt32, so their cells must hold
        // whole numbers such as 2; text like 2.5 throws.
        AtkX = System.Convert.ToInt32(contents[7]);
        AtkY = System.Convert.ToInt32(contents[8]);
        CostMoney = System.Convert.ToInt32(contents[9]);
        GoldMax = System.Convert.ToInt32(contents[13]);
        FoodAdd = System.Convert.ToDouble(contents[14]);
        FoodMax = System.Convert.ToInt32(contents[15]);
        CDTime = System.Convert.ToInt32(contents[20]);
        CostFood = System.Convert.ToInt32(contents[22]);
        GoldAdd = System.Convert.ToDouble(contents[23]);
        CanUpLv = System.Convert.ToInt32(contents[24]);
        Pos_buildName = contents[25];
        Pos_buildUpBtn = contents[26];
        Pos_buildTexiao = contents[27];

        // AtkJiacheng and DefNum come from the last two columns read, 28 and 29, and must be
        // integers.
        AtkJiacheng = System.Convert.ToInt32(contents[28]);
        DefNum = System.Convert.ToInt32(contents[29]);

    }

  
}
