/*
 * Places six effect objects from building config. For each of six fixed building ids it reads the
 * stored level and looks up the BuildingConfigItem keyed "id_level". It then parses that item's
 * Pos_buildTexiao as "x,y" and sets Eff[i]'s local position, with a fixed z per slot. Slot order
 * follows the id order of the lookups.
 */
using System;
using UnityEngine;

public class Effect : MonoBehaviour
{

    public GameObject[] Eff;

    /// <summary>
    /// 显示相应 的技能效果位置偏移
    /// </summary>
    public void ShowEffPos()
    {
        // Levels come from LocalStoreData, looked up by the id as text.
        var buildingLv0 = LocalStoreData.SBuilding.GetBuildingLevel(105001.ToString());
        var buildingLv1 = LocalStoreData.SBuilding.GetBuildingLevel(990004.ToString());
        var buildingLv2 = LocalStoreData.SBuilding.GetBuildingLevel(106001.ToString());
        var buildingLv3 = LocalStoreData.SBuilding.GetBuildingLevel(104001.ToString());
        var buildingLv4 = LocalStoreData.SBuilding.GetBuildingLevel(110001.ToString());
        var buildingLv5 = LocalStoreData.SBuilding.GetBuildingLevel(113001.ToString());

        // The key joins id and level with an underscore. For example, id 105001 at level 3 gives
        // "105001_3".
        var buildinginfo0 = ConfigManager.GetConfig<BuildingConfigItem>(105001 + "_" + buildingLv0);
        var buildinginfo1 = ConfigManager.GetConfig<BuildingConfigItem>(990004 + "_" + buildingLv1);
        var buildinginfo2 = ConfigManager.GetConfig<BuildingConfigItem>(106001 + "_" + buildingLv2);
        var buildinginfo3 = ConfigManager.GetConfig<BuildingConfigItem>(104001 + "_" + buildingLv3);
        var buildinginfo4 = ConfigManager.GetConfig<BuildingConfigItem>(110001 + "_" + buildingLv4);
        var buildinginfo5 = ConfigManager.GetConfig<BuildingConfigItem>(113001 + "_" + buildingLv5);

        // With fewer than six entries in Eff nothing moves, though the config lookups above still
        // run.
        if (Eff != null && Eff.Length >= 6)
        {
            // Each Pos_buildTexiao needs at least two comma-separated numbers: float.Parse throws
            // on bad text, and a null config item throws before any effect is moved.
            var pos = buildinginfo0.Pos_buildTexiao.Split(',');
            var posX0 = float.Parse(pos[0]);
            var posY0 = float.Parse(pos[1]);
            var pos1 = buildinginfo1.Pos_buildTexiao.Split(',');
            var posX1 = float.Parse(pos1[0]);
            var posY1 = float.Parse(pos1[1]);
            var pos2 = buildinginfo2.Pos_buildTexiao.Split(',');
            var posX2 = float.Parse(pos2[0]);
            var posY2 = float.Parse(pos2[1]);
            var pos3 = buildinginfo3.Pos_buildTexiao.Split(',');
            var posX3 = float.Parse(pos3[0]);
            var posY3 = float.Parse(pos3[1]);
            var pos4 = buildinginfo4.Pos_buildTexiao.Split(',');
            var posX4 = float.Parse(pos4[0]);
            var posY4 = float.Parse(pos4[1]);
            var pos5 = buildinginfo5.Pos_buildTexiao.Split(',');
            var posX5 = float.Parse(pos5[0]);
            var posZ5 = float.Parse(pos5[1]);

            if (Eff != null && Eff.Length >= 6)
            {
                // Only x and y come from config, and z per slot is -100, 0, -5, -5, 0, 0.
                Eff[0].transform.localPosition = new Vector3(posX0, posY0, -100);
                Eff[1].transform.localPosition = new Vector3(posX1, posY1, 0);
                Eff[2].transform.localPosition = new Vector3(posX2, posY2, -5);
                Eff[3].transform.localPosition = new Vector3(posX3, posY3, -5);
                Eff[4].transform.localPosition = new Vector3(posX4, posY4, 0);
                Eff[5].transform.localPosition = new Vector3(posX5, posZ5, 0);
            }
        }
    }

}
