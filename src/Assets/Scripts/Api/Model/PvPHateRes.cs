/*
 * Revenge log response: LogRevenge entries keyed by string, each recording an opponent's uid,
 * name, sex and level, a win flag, resource amounts, a time string and a done flag.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class PvPHateRes : GameResponseBase
{
    public PvPHateRes()
    {

    }
    public Dictionary<string,LogRevenge> logRevenge { get; set; }
}


public class LogRevenge
{
    public LogRevenge() { }
    public int id { get; set; }
    public string uid{get; set; }
    public string name{get; set;  }
    public int sex { get; set;}
    public int level { get; set; }
    public int is_win { get; set; }
    public int gold { get; set; }
    public int wine { get; set; }
    public int tokens { get; set; }
    public int l_tokens { get; set; }
    public string time { get; set; }
    public int is_done { get; set; }
}
