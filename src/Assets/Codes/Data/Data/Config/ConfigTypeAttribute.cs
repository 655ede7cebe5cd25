using System;

/// <summary>
/// 配置表类型注解基类，Type为表类型的数值
/// </summary>
[AttributeUsageAttribute(AttributeTargets.Class, AllowMultiple = false)]
public class ConfigTypeAttribute : Attribute
{
    public ConfigTypeAttribute(int type)
    {
        Type = type;
    }

    public int Type { get; private set; }
}
