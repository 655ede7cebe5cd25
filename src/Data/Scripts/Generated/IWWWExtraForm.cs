using UnityEngine;

/// <summary>
/// 请求表单: 生成并发出HTTP请求
/// </summary>
public interface IWWWExtraForm
{
    WWW Require();
}
