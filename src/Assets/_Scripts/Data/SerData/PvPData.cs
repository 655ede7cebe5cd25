/*
 * Carries a PvP target's building levels, its encrypted formation string, maps of red and black
 * heroes, and role search data. Formation exposes targetFormation through IFormation for
 * DataHelp.GetFormationData. RoleSearchData adds food and gold to RoleBasicData.
 */
using System.Collections.Generic;
using GameData;

namespace SerData
{
  [System.Serializable]
  public class PvPData :IFormation
  {
    public Dictionary<string, int> build_levels { get; set; }

    public string targetFormation { get; set; }
    public Dictionary<string, SerRedHeroData> targetGenerals { get; set; }
    public Dictionary<string, SerBlackHeroData> targetBlackGenerals { get; set; }

    public RoleSearchData role;

    public string Formation
    {
      get { return targetFormation; }
    }
  }

  public class RoleSearchData : RoleBasicData
  {
    public int food;
    public int gold;
  }
}
