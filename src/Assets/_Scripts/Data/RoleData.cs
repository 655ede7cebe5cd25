/*
 * Holds a role's food, gold and other resources, its energy, friend and protection counters and
 * its league name. It also holds identity and level in the last four members, which are public
 * fields rather than properties.
 */
using System;
using SerData;

[System.Serializable]
public class RoleData
{
  public int food { get; set; }
  public int gold { get; set; }

  public int tokens { get; set; }
  public int gold_bond { get; set; }
  public int friends { get; set; }
  public int friends_max { get; set; }
  public int protected_time { get; set; }
  public int energy { get; set; }
  public int energy_max { get; set; }
  public string league_name { get; set; }

  public string r_name;

  public int sex;

  public string uid;

  public int level;
}
