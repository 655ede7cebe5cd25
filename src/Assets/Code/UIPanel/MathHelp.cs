using System;

/// <summary>
/// 时间换算
/// </summary>
public static class MathHelp
{
    /// <summary>
    /// Unix时间戳(秒)转为本地时间
    /// </summary>
    public static DateTime GetTime(string timeStamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(long.Parse(timeStamp)).LocalDateTime;
    }

    /// <summary>
    /// 时间转为Unix时间戳(秒)
    /// </summary>
    public static int ConvertDateTimeInt(DateTime time)
    {
        return (int)new DateTimeOffset(time).ToUnixTimeSeconds();
    }

    /// <summary>
    /// 秒数转为 时:分:秒
    /// </summary>
    public static string SecondsToString(int seconds)
    {
        return ClockManager.GetTime(seconds);
    }
}
