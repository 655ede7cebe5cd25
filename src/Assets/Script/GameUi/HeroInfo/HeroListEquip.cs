/*
 * Drives the equipment-slot indicator on one hero list entry. The GameObject's name, "0" to "5",
 * chooses which recipe slot and body part this indicator stands for. Show checks whether the hero
 * has gear equipped in that part: if so, it shows the gear's icon; if not, chazhao tests whether
 * the slot's item is owned or can be built from bag materials, and CheckState then picks the state
 * sprite and may turn on the hero's red point.
 */
using UnityEngine;

public class HeroListEquip : MonoBehaviour
{
    public HeroListControl Hlc;
    public UISprite Spr_equip;
    public UISprite Spr_state;

    /// <summary>
    /// 0表示不能合成装备，1表示 可以合成装备，2表示，可以合成其他的装备，3表示，有这个材料
    /// </summary>
    /// <param name="id">装备Id</param>
    /// <returns> 0表示不能合成装备，1表示 可以合成装备，2表示，可以合成其他的装备，3表示，有这个材料 </returns>
    public int chazhao(int id, string propId = "")
    {
        // If propId is set and the player already owns that item, the result is 3 at once, without
        // looking at the recipe.
        if (propId != string.Empty)
        {
            var prop = PlayerData.GetOnePropByCfgID(propId);
            if (prop != null)
            {
                return 3;
            }
        }
        var h = 0;
        var equip = ConfigManager.GetConfig<EquipCompoundConfigItem>(id);
        // No recipe for this ID means 0.
        if (equip == null) { return 0; }
        // h counts recipe slots that are satisfied, and empty slots add their share, so 3 means
        // every slot is covered.
        if (equip.Equip1 == 0)
        {
            // The lookup uses Equip1 itself here, which is 0 in this branch.
            var prop = PlayerData.GetOnePropByCfgID(equip.Equip1);
            if (prop != null)
            {
                if (prop.Count >= equip.Equip1_count)
                {
                    h++;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }
        else
        {
            var prop = PlayerData.GetOnePropByCfgID(equip.Equip1);
            if (prop == null)
            {
                EquipmentConfigItem e_1 = ConfigManager.GetConfig<EquipmentConfigItem>(equip.Equip1);
                // If the first ingredient is missing or short, it still counts when its own recipe
                // fully resolves to 3, checked through a recursive call without propId.
                if (chazhao(e_1.CompoundId) == 3)
                {
                    h++;

                }
            }
            else if (prop.Count < equip.Equip1_count)
            {
                EquipmentConfigItem e_1 = ConfigManager.GetConfig<EquipmentConfigItem>(equip.Equip1);
                if (chazhao(e_1.CompoundId) == 3)
                {
                    h++;

                }

            }
            else
            {
                h++;
            }
        }

        // With no second ingredient, both remaining slots count at once: Equip1 satisfied gives 1
        // + 2 = 3.
        if (equip.Equip2 == 0)
        {
            h = h + 2;
            return h;
        }

        // A missing or short second ingredient adds nothing but does not stop the check.
        var prop2 = PlayerData.GetOnePropByCfgID(equip.Equip2);
        if (prop2 == null)
        {

        }
        else
        {
            if (prop2.Count < equip.Equip2_count)
            {

            }
            else
            {
                h++;
            }
        }

        // With no third ingredient, that slot counts: Equip1 and Equip2 satisfied gives 2 + 1 = 3.
        if (equip.Equip3 == 0)
        {
            h++;
            return h;
        }

        var prop3 = PlayerData.GetOnePropByCfgID(equip.Equip3);
        if (prop3 == null)
        {

        }
        else
        {
            if (prop3.Count < equip.Equip3_count)
            {

            }
            else
            {
                h++;
            }
        }


        // The result can be 0, 1 or 2 when some ingredients are short, and 3 when all of them are
        // available.
        return h;

    }
    private void CheckState(int equipId)
    {


        // The same level check runs whether the item is owned or not; only an owned item that
        // meets the level also turns on the entry's red point.
        GameData.BagPropData prop = PlayerData.GetOnePropByCfgID(equipId);
        if (prop == null)
        {
            PropConfigItem e = ConfigManager.GetConfig<PropConfigItem>(equipId);
            // The item's PropConfigItem level is compared with the hero's level: below it gives
            // sprite "7", and equal or above gives "8".
            if (Hlc.Data.BattleData.Level < e.Level)
            {
                Spr_state.spriteName = "7";
            }
            else
            {

                Spr_state.spriteName = "8";

            }


        }
        else
        {
            PropConfigItem e = ConfigManager.GetConfig<PropConfigItem>(equipId);
            if (Hlc.Data.BattleData.Level < e.Level)
            {
                Spr_state.spriteName = "7";
            }
            else
            {
                Spr_state.spriteName = "8";
                Hlc.Spr_redPoint.enabled = true;
            }
        }
    }

    private int GetEquipId(HeroListConfigItem cfg)
    {
        // Names "0" to "4" map to Equip1 to Equip5, and any other name falls through to Equip6.
        switch (name)
        {
            case  "0":
                return cfg.Equip1;
            case  "1":
                return cfg.Equip2;
            case  "2":
                return cfg.Equip3;
            case  "3":
                return cfg.Equip4;
            case  "4":
                return cfg.Equip5;
            default:
                return cfg.Equip6;

        }

    }

    private int GetPartId()
    {
        // Uses the same name-to-slot order as GetEquipId, and any other name means leggings.
        if (name == "0")
        {
            return (int)EmEquipPart.weapon;
        }
        if (name == "1")
        {
            return (int)EmEquipPart.helmet;
        }
        if (name == "2")
        {
            return (int)EmEquipPart.armor;
        }
        if (name == "3")
        {
            return (int)EmEquipPart.book;
        }
        if (name == "4")
        {
            return (int)EmEquipPart.boot;
        }
        return (int)EmEquipPart.leggings;
    }
    /// <summary>
    /// 根据情况显示不同的状态显示
    /// </summary>
    public void Show()
    {
        // With no equipment data at all, this treats the slot the same as an empty one.
        if (Hlc.Data.EquipmentDatas == null)
        {
            // The hero-list config key is model ID, underscore and quality; for example, ID "1001"
            // with quality 2 gives "1001_2".
            HeroListConfigItem hero = ConfigManager.GetConfig<HeroListConfigItem>(Hlc.Data.ModelData.ID +
                "_" + Hlc.Data.BattleData.Quality);
            EquipmentConfigItem equip = ConfigManager.GetConfig<EquipmentConfigItem>(GetEquipId(hero));
            // The item's own ID is passed as propId, so owning the item already gives 3.
            if (chazhao(equip.CompoundId, GetEquipId(hero).ToString()) == 3)
            {
                Spr_state.enabled = true;
                Spr_equip.enabled = false;
                CheckState(GetEquipId(hero));
            }
            else
            {
                Spr_state.enabled = false;
                Spr_equip.enabled = false;
            }
        }
        else if (Hlc.Data.EquipmentDatas.ContainsKey(GetPartId()))
        {
            Spr_state.enabled = false;
            Spr_equip.enabled = true;
            PropConfigItem equipCfg = ConfigManager.GetConfig<PropConfigItem>(Hlc.Data.EquipmentDatas[GetPartId()].RealID);
            Spr_equip.spriteName = equipCfg.Icon;
            //显示装备
        }
        else
        {
            HeroListConfigItem hero = ConfigManager.GetConfig<HeroListConfigItem>(Hlc.Data.ModelData.ID +
                "_" + Hlc.Data.BattleData.Quality);


            EquipmentConfigItem equip = ConfigManager.GetConfig<EquipmentConfigItem>(GetEquipId(hero));

            if (chazhao(equip.CompoundId, GetEquipId(hero).ToString()) == 3)
            {
                Spr_state.enabled = true;
                Spr_equip.enabled = false;
                CheckState(GetEquipId(hero));
            }
            else
            {
                Spr_state.enabled = false;
                Spr_equip.enabled = false;
            }
        }

    }
}
