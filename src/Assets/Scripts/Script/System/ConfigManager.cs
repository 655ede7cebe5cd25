/*
 * Loads every table listed in CfgMapper.Maps as ConfigData assets, one after another, and serves
 * them through static accessors. The accessors lazily find the single ConfigManager instance via
 * AppRoot. LoadCfgs must finish before lookups can find anything; until then, or without an
 * instance, the static getters return null or miss.
 */
using System.Collections;
using System.Collections.Generic;
using SerData;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 配表管理器
/// </summary>
public partial class ConfigManager:MonoBehaviour
{
    /// <summary>
    /// Holds the loaded tables keyed by their config type; it is filled by LoadCfgs.
    /// </summary>
    private readonly Dictionary<EmCfgType,ConfigData> m_cfglist=new Dictionary<EmCfgType, ConfigData>();


    public static string ResKey
    {
        get { return "RES_KEY_PLACEHOLDER"; }
    }
    /// <summary>
    /// 加载所有配表
    /// </summary>
    public IEnumerator LoadCfgs()
    {
        // Clearing first means a reload starts from scratch and Add cannot meet a key left from an
        // earlier load.
        ClearCfgs();
        foreach (var item in CfgMapper.Maps)
        {
            var fname=item.Key.ToString();
            var loader = new Loader(fname, EmResType.Config,9999,ResKey);
            yield return StartCoroutine(loader.Load());
            
            var so = loader.GetContent<ConfigData>();
            // A table whose asset fails to load is simply skipped, so later lookups for it miss.
            if (so != null)
            {
                m_cfglist.Add(item.Key, so);
            }
        }
    }

    /// <summary>
    /// Fixed per-attribute weights, set once in the static constructor.
    /// </summary>
    public static Dictionary<EmAttribute, float> Factor;

    static ConfigManager()
    {
        Factor=new Dictionary<EmAttribute, float>()
        {
            {EmAttribute.AtrAtk,3f},
            {EmAttribute.AtrDef,3f},
            {EmAttribute.AtrHP,0.5f},
            {EmAttribute.AtrHit,2f},
            {EmAttribute.AtrCrit,2f},
            {EmAttribute.AtrDge,2f}
        };
    }
    
    /// <summary>
    /// 获取所有的数据
    /// </summary>
    public T GetItems<T>() where T : ConfigData
    {
        // The table type is found from T's CfgTypeAttribute. Without the attribute the result is
        // null; with it but no loaded table, the dictionary indexer throws.
        var atts=(CfgTypeAttribute [] )typeof (T).GetCustomAttributes(typeof (CfgTypeAttribute),false);
        if (atts.Length > 0)
        {
            var cfgType = atts[0].CfgType;
            return m_cfglist[cfgType] as T;
        }
        return null;
    }

    private static ConfigManager s_ins;
    /// <summary>
    /// 取得一项数据
    /// </summary>
    public static T GetConfig<T>(string cfgid) where T : ConfigItem, new()
    {
        // The instance is cached after the first successful lookup. A null result is retried on
        // later calls.
        if (s_ins == null)
            s_ins = AppRoot.GetInstance<ConfigManager>();
        if (s_ins != null)
        {
            return s_ins.GetItem<T>(cfgid);
        }
        return null;
    }
    /// <summary>
    /// 取得一项数据
    /// </summary>
    public static T GetConfig<T>(int cfgid) where T : ConfigItem, new()
    {
        // Integer ids become their decimal string, so 12 and "12" reach the same entry.
        var key = cfgid.ToString();
        return GetConfig<T>(key);
    }
    
    /// <summary>
    /// 取得所有配表项
    /// </summary>
    public static T GetConfigs<T>() where T : ConfigData
    {
        if (s_ins == null)
            s_ins = AppRoot.GetInstance<ConfigManager>();
        if (s_ins != null)
        {
            return s_ins.GetItems<T>();
        }
        return null;
    }
    internal void OnDestroy()
    {
        m_cfglist.Clear();
        // Stopping coroutines also ends a LoadCfgs that is still running.
        StopAllCoroutines();
    }

    internal void Start()
    {
        
    }

    private void ClearCfgs()
    {
        m_cfglist.Clear();
    }
}
