/*
 * Daily activity info keyed by type; IsOpen reads slot 0 of each list as an open flag equal to 1
 * and GetCount reads slot 1, returning 0 when the type, list or slot is missing, so [1,5] is open
 * with count 5.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// 获取日常任务信息
/// </summary>
[Serializable]
public class GetDailyActivityInfoRes : GameResponseBase
{
    public GetDailyActivityInfoRes()
    {

    }
    public Dictionary<string, List<int>> info { get; set; }
    public bool IsOpen(string type)
    {
        return info.ContainsKey(type) && info[type] != null && info[type].Count > 0 && info[type][0] == 1;
    }
    public int GetCount(string type)
        {
            if (!info.ContainsKey(type) || info[type] == null)
                return 0;
            
            if (info[type].Count < 2)
                return 0;
            
            return info[type][1];
    }
}
