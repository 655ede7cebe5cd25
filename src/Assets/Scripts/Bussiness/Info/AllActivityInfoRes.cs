/*
 * Activity status response: a string-keyed map of integer values.
 */
using System.Collections.Generic;

/// <summary>
/// 所有活动的搜索结果:status是是否开通活动
/// </summary>
public class AllActivityInfoRes : GameResponseBase
{
    public AllActivityInfoRes()
    {

    }
    public Dictionary<string, int> infos { get; set; }
}
