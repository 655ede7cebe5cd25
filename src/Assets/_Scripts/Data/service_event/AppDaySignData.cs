/*
 * Holds a sign count, an IsSign flag and a list of SignAwardInfo rewards.
 */
using System.Collections.Generic;

public class AppDaySignData
{
  public int Count { get; set; }
  public bool IsSign { get; set; }
  public List<SignAwardInfo> Rewards { get; set; }
}
