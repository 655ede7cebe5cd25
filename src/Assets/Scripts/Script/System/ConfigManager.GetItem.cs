/// <summary>
/// 配表管理器（取单项数据）
/// </summary>
public partial class ConfigManager
{
    /// <summary>
    /// 取得一项数据：按配表项类型的CfgType找到所在的表，再按ID取项
    /// </summary>
    public T GetItem<T>(string cfgid) where T : ConfigItem, new()
    {
        var atts = (CfgTypeAttribute[])typeof(T).GetCustomAttributes(typeof(CfgTypeAttribute), false);
        if (atts.Length > 0)
        {
            var cfgType = atts[0].CfgType;
            var cfgs = m_cfglist[cfgType] as ConfigData<T>;
            if (cfgs != null)
            {
                return cfgs.GetData(cfgid);
            }
        }
        return null;
    }
}
