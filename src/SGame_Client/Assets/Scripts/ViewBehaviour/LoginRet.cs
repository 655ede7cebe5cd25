using System.Collections.Generic;

/// <summary>
/// 平台（QQ/微信）登录回调的结果，PlusinUnitySend.OnLogin 传入
/// </summary>
public class LoginRet
{
    /// <summary>
    /// EmFlag
    /// </summary>
    public int flag;

    /// <summary>
    /// EmPlatform
    /// </summary>
    public int platform;

    public string open_id;

    public List<TokenRet> token;
}

/// <summary>
/// 登录票据，type 1 QQ access token，3 微信 access token
/// </summary>
public class TokenRet
{
    public int type;

    public string value;
}
