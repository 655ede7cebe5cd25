/*
 * Daily sign-in models: DaySignAllRewardsRes lists each day's award as SignAwardInfo rows whose
 * fields all arrive as strings, and DaySignRes wraps a single DaySignReward with gold, gold_bond2,
 * food, one bag item and its count.
 */
using System.Collections.Generic;
using System;
using SerData;

[Serializable]
public class DaySignAllRewardsRes : GameResponseBase
{
    public DaySignAllRewardsRes()
    {

    }
    public List<SignAwardInfo> awards { get; set; }
}

[Serializable]
public class SignAwardInfo
{
    public SignAwardInfo()
    {

    }
    public string day { get; set; }
    public string type { get; set; }
    public string num { get; set; }
    public string item_id { get; set; }
}

[Serializable]
public class DaySignRes:GameResponseBase
{
    public DaySignRes()
    {

    }
    public DaySignReward award { get; set; }
}

[Serializable]
public class DaySignReward
{
    public DaySignReward()
    {

    }
    public int gold { get; set; }
    public int gold_bond2 { get; set; }
     public int food { get; set; }
    public SerBagPropData bagItem { get; set; }
    public int count { get; set; }
}
