using System;

/// <summary>
/// 生成的配表项：不是从表中一行读出，而是由编辑器从导入表（如ETaskConfigItem2、ETaskRewardItem）合成，
/// 字段直接序列化在配表资源里，故不重写Init
/// </summary>
[Serializable]
public abstract class GenerateConfigItem : ConfigItem
{
}
