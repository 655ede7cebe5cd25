using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 配表资源基类（ScriptableObject），ConfigManager按EmCfgType保存
/// </summary>
public abstract class ConfigData : ScriptableObject
{
}

/// <summary>
/// 配表资源：一张表的所有配表项
/// </summary>
/// <typeparam name="T">配表项类型</typeparam>
[Serializable]
public abstract class ConfigData<T> : ConfigData where T : ConfigItem
{
    /// <summary>
    /// 所有配表项，按表中顺序
    /// </summary>
    public List<T> Datas = new List<T>();

    /// <summary>
    /// 按ID取得一项，没有时返回null
    /// </summary>
    public T GetData(string id)
    {
        foreach (var item in Datas)
        {
            if (item.ID == id)
            {
                return item;
            }
        }
        return null;
    }
}
