using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 日志队列: 保留最近的日志, 并输出到控制台
/// </summary>
public static class LogsManager
{
    private const int MaxCount = 100;
    private static readonly Queue<string> s_logs = new Queue<string>();

    public static void Enqueue(string log)
    {
        s_logs.Enqueue(log);
        if (s_logs.Count > MaxCount)
        {
            s_logs.Dequeue();
        }
        Debug.Log(log);
    }
}
