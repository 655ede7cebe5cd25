
//建筑开启表，不能指定枚举ID
[CfgType(EmCfgType.BuildingOpenData)]
public class BuildingOpenConfig : ConfigData<BuildingOpenConfigItem>
{
}
[System.Serializable]
[CfgType(EmCfgType.BuildingOpenData)]
public class BuildingOpenConfigItem : ConfigItem
{
    //名字
    public string Name;
    //能否升级
    public int CanUp;
    public int OpenLevel;
    /// 开启的关卡Id
    public int guankaId;
    /// 心得
    public string FunctionDes;

    /// <summary>
    /// Reads exactly six columns. Name and FunctionDes are raw text, while CanUp, OpenLevel and
    /// guankaId must be integers, since an empty cell makes Convert.ToInt32 throw.
    /// </summary>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        Name = contents[1];
        CanUp = System.Convert.ToInt32(contents[2]);
        OpenLevel = System.Convert.ToInt32(contents[3]);
        guankaId = System.Convert.ToInt32(contents[4]);
        FunctionDes = contents[5];

    }
}
