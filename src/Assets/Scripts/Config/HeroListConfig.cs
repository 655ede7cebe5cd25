
/// <summary>
/// Lists heroes. Each row gives a hero id, a name, a grade type and six equipment ids from fixed
/// columns 1 to 9, and every numeric cell is required because Convert.ToInt32 throws on empty text.
/// </summary>
[CfgType(EmCfgType.HeroListData)]
public class HeroListConfig : ConfigData<HeroListConfigItem>
{
}
[System.Serializable]
[CfgType(EmCfgType.HeroListData)]
public class HeroListConfigItem : ConfigItem
{
    public int HeroId;//武将ID

    public string heroName; //武将名字

    public int GradeType; //品质类型

    public int Equip1;//装备1

    public int Equip2;//装备2

    public int Equip3;//装备3

    public int Equip4;//装备4

    public int Equip5;//装备5

    public int Equip6;//装备6

    public override void Init(string[] contents)
    {
        ID = contents[0];
        HeroId = System.Convert.ToInt32(contents[1]);
        heroName = contents[2];
        GradeType = System.Convert.ToInt32(contents[3]);
        // The six equipment slots are separate fields rather than a list, so columns 4 to 9 must
        // all exist.
        Equip1 = System.Convert.ToInt32(contents[4]);
        Equip2 = System.Convert.ToInt32(contents[5]);
        Equip3 = System.Convert.ToInt32(contents[6]);
        Equip4 = System.Convert.ToInt32(contents[7]);
        Equip5 = System.Convert.ToInt32(contents[8]);
        Equip6 = System.Convert.ToInt32(contents[9]);
    }
}
