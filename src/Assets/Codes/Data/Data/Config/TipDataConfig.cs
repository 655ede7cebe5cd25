/*
 * Defines the tip table; each row maps an ID in cell 0 to a message text in cell 1.
 */
using System;

[CfgType(EmCfgType.TipData)]
public class TipDataConfig : ConfigData<TipDataConfigItem>
{
}

[Serializable]
[CfgType(EmCfgType.TipData)]
public class TipDataConfigItem : ConfigItem
{
    /// <summary>
    /// 提示信息
    /// </summary>
    public string Message;

    /// <summary>
    ///  初始化
    /// </summary>
    /// <param name="contents"></param>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        // The message is stored as raw text, without trimming.
        Message = contents[1];
    }
}
