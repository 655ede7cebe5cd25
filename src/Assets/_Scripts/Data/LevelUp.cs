/*
 * Carries the gold, food, bag items and role state that come with a level-up.
 */
using System.Collections.Generic;
using SerData;

[System.Serializable]
public class LevelUpData
{
  public int gold { get; set; }
  public int gold_bond2 { get; set; }
  public int food { get; set; }
  public List<SerBagPropData> bagItems { get; set; }
  public RoleData role;
}
