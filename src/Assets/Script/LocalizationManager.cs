using UnityEngine;

/// <summary>
/// 本地化管理: 各类显示文字的词表(Resources/Localization下的LocalizationConfig), 用到时加载
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    /// <summary>
    /// 词表在Resources下的目录
    /// </summary>
    private const string c_path = "Localization/";

    private LocalizationConfig m_common;
    private LocalizationConfig m_show;
    private LocalizationConfig m_error;
    private LocalizationConfig m_atr;
    private LocalizationConfig m_tencentlogin;
    private LocalizationConfig m_ui;

    #region 词表

    /// <summary>
    /// 服务器错误码(ErrorMsg)的提示
    /// </summary>
    public LocalizationConfig ErrorData
    {
        get { return Load(ref m_error, "Error"); }
    }

    /// <summary>
    /// 属性(EmAttribute)名
    /// </summary>
    public LocalizationConfig AtrData
    {
        get { return Load(ref m_atr, "Atr"); }
    }

    /// <summary>
    /// 界面文字(SUIPanel.Local)
    /// </summary>
    public LocalizationConfig UIData
    {
        get { return Load(ref m_ui, "UI"); }
    }

    /// <summary>
    /// 通用词: 按钮, 物品名, 通用错误
    /// </summary>
    private LocalizationConfig CommonData
    {
        get { return Load(ref m_common, "Common"); }
    }

    /// <summary>
    /// 飘字提示
    /// </summary>
    private LocalizationConfig ShowData
    {
        get { return Load(ref m_show, "Show"); }
    }

    /// <summary>
    /// 腾讯登录返回(EmFlag)的提示
    /// </summary>
    private LocalizationConfig TencentLoginData
    {
        get { return Load(ref m_tencentlogin, "TencentLogin"); }
    }

    private static LocalizationConfig Load(ref LocalizationConfig config, string name)
    {
        if (config == null)
            config = Resources.Load(c_path + name) as LocalizationConfig;
        return config;
    }

    #endregion

    #region 取词

    public static string GetCommonWord(string key)
    {
        return AppRoot.GetInstance<LocalizationManager>().CommonData.Get(key);
    }

    public static string GetShowWord(string key)
    {
        return AppRoot.GetInstance<LocalizationManager>().ShowData.Get(key);
    }

    public static string GetTencentLoginErrror(string key)
    {
        return AppRoot.GetInstance<LocalizationManager>().TencentLoginData.Get(key);
    }

    #endregion
}
