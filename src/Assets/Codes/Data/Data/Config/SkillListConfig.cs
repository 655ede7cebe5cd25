using System;

[CfgType(EmCfgType.SkillListData)]
public class SkillListConfig : ConfigData<SkillListConfigItem>
{
}

/// <summary>
/// 技能配置清单
/// </summary>
[Serializable]
[CfgType(EmCfgType.SkillListData)]
public class SkillListConfigItem : ConfigItem
{
    /// <summary>
    /// 资源
    /// </summary>
    public string ResName;

    /// <summary>
    ///  初始化
    /// </summary>
    /// <param name="contents"></param>
    public override void Init(string[] contents)
    {
        // Only columns 0 and 1 are read, and ResName is kept as raw text.
        ID = contents[0];
        ResName = contents[1];
    }
}
