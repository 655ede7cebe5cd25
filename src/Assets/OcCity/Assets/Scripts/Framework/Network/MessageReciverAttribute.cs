using System;
using UnityEngine;

/// <summary>
/// 消息接收对象标签
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class MessageReciverAttribute : Attribute
{
    /// <summary>
    /// 创建消息接收对象标签
    /// </summary>
    /// <param name="msgcode">消息码</param>
    public MessageReciverAttribute(string msgcode)
    {
        // Only this constructor sets the code; it is read-only from outside.
        this.MsgCode = msgcode;
    }

    /// <summary>
    /// 消息码
    /// </summary>
    public string MsgCode{get;private set;}
}
