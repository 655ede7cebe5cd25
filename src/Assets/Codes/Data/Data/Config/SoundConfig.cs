using System;

[CfgType(EmCfgType.SoundData)]
public class SoundConfig : ConfigData<SoundConfigItem>
{
}

/// <summary>
/// 声音资源
/// </summary>
[Serializable]
[CfgType(EmCfgType.SoundData)]
public class SoundConfigItem : ConfigItem
{
    /// <summary>
    /// 感叹
    /// </summary>
    public string Prepare;

    /// <summary>
    /// 挂
    /// </summary>
    public string AtkDefault;

    /// <summary>
    /// 刀
    /// </summary>
    public string AtkDao;
    /// <summary>
    /// 枪
    /// </summary>
    public string AtkQiang;
    /// <summary>
    /// 怒
    /// </summary>
    public string AtkNu;

    public string SpSkill;

    public string Skill;

    /// <summary>
    /// 受击
    /// </summary>
    public string Dange;

    /// <summary>
    /// 死亡
    /// </summary>
    public string Dead;

    /// <summary>
    ///  初始化
    /// </summary>
    /// <param name="contents"></param>
    public override void Init(string[] contents)
    {
        // Every column is kept as a string, so blank cells are allowed. Only a row shorter than 10
        // columns throws IndexOutOfRangeException.
        ID = contents[0];
        Prepare = contents[1];
        AtkDefault = contents[2];
        AtkDao = contents[3];
        AtkQiang = contents[4];
        AtkNu = contents[5];
        SpSkill = contents[6];
        Skill = contents[7];
        Dange = contents[8];
        Dead = contents[9];
    }
}
