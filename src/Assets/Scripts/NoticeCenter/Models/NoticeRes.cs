/*
 * Notice response listing Notice entries, each with id, type, roll mode and repeat count, cycle,
 * url, audience, priority, integer start and end times, title and content.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class NoticeRes:GameResponseBase
{
    /// <summary>
    /// List order is as received; priority is a separate field, so any ordering by priority is up
    /// to the reader.
    /// </summary>
    public List<Notice> notices { get; set; }
}
[Serializable]
public class Notice
{
    public Notice() { }
    public int notice_id { get; set; }
    public int type { get; set; }          // 0 滚动 1系统 2活动
    public int rollType { get; set; }      // 0 广播 1游戏弹窗
    public int rollTimes { get; set; }     // 重复次数
    public int cycle { get; set; }         // 间隔单位分钟
    public string url { get; set; }        // 活动跳转http链接
    public int sendType { get; set; }     // 0 - 全局、1-新玩家、2-老玩家
    public int priority { get; set; }     // 公告优先级，值越大优先级越高
    public int time_start { get; set; }
    public int time_end { get; set; }
    public string title { get; set; }
    public string content { get; set; }
}
