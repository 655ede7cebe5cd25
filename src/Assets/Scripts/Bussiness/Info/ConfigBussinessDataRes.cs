/*
 * Business config response carrying ActivityInfo, config rows and reward rows, plus ActivityInfo,
 * which holds type, start and end both as integers and strings, expiry, id and value.
 */
using System.Collections.Generic;

public class ConfigBussinessDataRes : GameResponseBase
{
    public ConfigBussinessDataRes()
    {

    }
    public ActivityInfo infos { get; set; }
    public Dictionary<string, BussinessInfoConfig> config { get; set;}
    public Dictionary<string, BussinessReward> rewards { get; set; }
}

public class ActivityInfo
{
    public int type;
    public int time_start;
    public int time_end;
	public string startTime;
	public string endTime;
    public int expire;
    public int activity_id;
    public int eft_value;

 
}
