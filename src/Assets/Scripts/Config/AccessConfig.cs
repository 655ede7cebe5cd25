
//通路配置表，不能指定枚举ID
[CfgType(EmCfgType.AccessData)]
public class AccessConfig : ConfigData<AccessConfigItem>
{
}
/// <summary>
/// One access-table row, read from ten fixed columns (0 to 9). A row with fewer than ten cells
/// throws on indexing.
/// </summary>
[System.Serializable]
[CfgType(EmCfgType.AccessData)]
public class AccessConfigItem : ConfigItem
{ 
    //怪类型
    public int Guanka_id1;
    //标题1
    public string Zhangjie1;
    //怪类型2
    public int Guanka_id2;
    //标题2
    public string Zhangjie2;
    //怪类型3
    public int Guanka_id3;
    //标题3
    public string Zhangjie3;
    //描述类型
    public int DesType;
    //描述类型
    public string Des;
    //武将名字
    public string HeroName;

    public override void Init(string[] contents)
    {
        ID = contents[0];
		
		// The three level IDs and DesType are optional: an empty cell leaves the field at 0, but
		// any other non-integer text makes Convert.ToInt32 throw. The titles, Des and HeroName are
		// copied as raw text.
		if(!string.IsNullOrEmpty(contents[1]))
		{
			Guanka_id1 = System.Convert.ToInt32(contents[1]);
		}
		
        Zhangjie1 = contents[2];
		
		if(!string.IsNullOrEmpty(contents[3]))
		{
			Guanka_id2 = System.Convert.ToInt32(contents[3]);
		}
		
        Zhangjie2 = contents[4];
		
		if(!string.IsNullOrEmpty(contents[5]))
		{
			Guanka_id3 = System.Convert.ToInt32(contents[5]);
		}
		
        Zhangjie3 = contents[6];
		
		if(!string.IsNullOrEmpty(contents[7]))
		{
			DesType = System.Convert.ToInt32(contents[7]);
		}
		
        Des = contents[8];
        HeroName = contents[9];
    }
}
