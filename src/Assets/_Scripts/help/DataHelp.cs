/*
 * Extracts PvP target data: building HP keyed by building type, and the decrypted, JSON-parsed
 * defense formation.
 */
using System.Collections.Generic;
using SerData;
using LitJson;
using System;

public static class DataHelp
{
  public static Dictionary<EmBuildType, int> GetBuildingInfo(this PvPData data)
  {
    Dictionary<EmBuildType, int> buildings = new Dictionary<EmBuildType, int>();
    if (data.build_levels != null)
    {
      foreach (var kv in data.build_levels)
      {
        // Keys must be numeric building types, or Convert.ToInt32 throws. The config id is
        // type_level, so key "3" at level 5 looks up "3_5".
        int type = Convert.ToInt32(kv.Key);

        string id = kv.Key + "_" + (kv.Value);
        BuildingConfigItem cfg = ConfigManager.GetConfig<BuildingConfigItem>(id);
        // Buildings with no matching config are left out of the result.
        if (cfg != null)
        {
          buildings.Add((EmBuildType)type, cfg.Hp);
        }
      }
    }
    return buildings;
  }

  public static PvPDefData GetFormationData(IFormation data)
  {
    // A null or empty formation gives an empty PvPDefData, and decryption is never attempted.
    if (string.IsNullOrEmpty(data.Formation))
    {
      return new PvPDefData();
    }
    var buff = NetComponent.Decrypt(data.Formation);
    Debug.Log(buff);
    var formation = LitJson.JsonMapper.ToObject<PvPDefData>(buff, true);
    return formation;
  }
}
