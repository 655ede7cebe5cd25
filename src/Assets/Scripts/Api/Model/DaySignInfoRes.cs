/*
 * Daily sign-in status: a string-keyed message map and the isSign flag.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class DaySignInfoRes:GameResponseBase
{
    public DaySignInfoRes()
    {

    }
    public Dictionary<string, string> signMsg { get; set; }
    public bool isSign { get; set; }
}
