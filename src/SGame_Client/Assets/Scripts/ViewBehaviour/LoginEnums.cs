/// <summary>
/// 登录平台，与腾讯登录插件返回的 platform 同值；发给服务器的 areaid 即此值
/// </summary>
public enum EmPlatform
{
    /// <summary>无平台（账号登录）</summary>
    ePlatform_None = 0,
    /// <summary>账号登录，与 ePlatform_None 同值（LoginInfo 默认的 Platform）</summary>
    ACCOUNT = ePlatform_None,
    /// <summary>微信</summary>
    ePlatform_Weixin = 1,
    /// <summary>手机QQ</summary>
    ePlatform_QQ = 2,
}

/// <summary>
/// 腾讯登录插件返回的 flag
/// </summary>
public enum EmFlag
{
    /// <summary>成功</summary>
    eFlag_Succ = 0,
    /// <summary>本地票据失效，需重新登录</summary>
    eFlag_Local_Invalid = -2,
    /// <summary>QQ 用户取消</summary>
    eFlag_QQ_UserCancel = 1001,
    /// <summary>微信用户取消</summary>
    eFlag_WX_UserCancel = 2002,
}
