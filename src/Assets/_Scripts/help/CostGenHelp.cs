/*
 * Turns config rows and levels into PlayerCost values. Each method fills only the currencies that
 * cost uses and leaves the rest zero.
 */
using GameData;
using UnityEngine;

public static class CostGenHelp
{
  public static PlayerCost GetUpgradeBuildingCost(BuildingConfigItem cfg)
  {
    return new PlayerCost { Gold = cfg.CostMoney };
  }

  public static PlayerCost GetRefineCost(int level, bool advance)
  {
    PlayerCost cost = new PlayerCost();
    // An advanced refine costs a flat 1000 ingot at any level, while a normal refine costs level ×
    // 1000 gold, e.g. level 3 costs 3000.
    if (advance)
    {
      cost.Ingot = 1000;
    }
    else
    {
      cost.Gold = level * 1000;
    }
    return cost;
  }

  public static PlayerCost GetPvPSearchCost()
  {
    // For example, a player at level 10 pays 150 gold per search.
    return new PlayerCost() { Gold = PlayerData.Lv * 15 };
  }

  public static PlayerCost GetUpgradeUnitCost(int level)
  {
    // Level 2 gives 150·4 + 200 = 800 gold, and level 0 still costs 200.
    return new PlayerCost() { Gold = (int)(150 * Mathf.Pow(level, 2) + 200) };
  }

  public static PlayerCost GetRecruitCost(HeroOpenConfigItem item)
  {
    return new PlayerCost()
    {
      Food = item.RecruitFoodNeed,
      Gold = item.RecruitGoldNeed
    };
  }

  public static PlayerCost GetUnlockCost(HeroOpenConfigItem item)
  {
    return new PlayerCost()
    {
      Food = item.UnlockFoodNeed,
      Gold = item.UnlockGoldNeed,
      Ingot = item.UnlockIngotNeed
    };
  }
}
