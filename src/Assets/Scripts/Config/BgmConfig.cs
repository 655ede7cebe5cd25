
//音效表，不能指定enum
[CfgType(EmCfgType.BgmData)]
public class BgmConfig : ConfigData<BgmConfigItem>
{
}
[System.Serializable]
[CfgType(EmCfgType.BgmData)]
public class BgmConfigItem : ConfigItem
{ 
    //音效资源名字
    public string BgmName;

    public override void Init(string[] contents)
    {
        ID = contents[0];
        // Column 1 is skipped and the resource name comes from column 2, so a row needs at least
        // three cells.
        BgmName = contents[2];
    }
}
