/*
 * Shows one unlockable-unit entry. From the player's camp level and a hero-open config row, it
 * either hides its own GameObject or fills in an icon, a name, and either a "new" badge or a
 * level-cap label. The level it compares against is campLv, or campLv + 1 when infoUp is non-zero,
 * so the same widget can preview what the next level unlocks. Icon and name come from the
 * ModelConfigItem with the same ID. The cap comes from the SoliderLevelLimitConfigItem row keyed
 * by that effective level.
 */
using UnityEngine;
using SerData;
using GameData;

public class Building_info_controll : MonoBehaviour
{
    public UISprite Spr_new;
    public UISprite Spr_icon;
    public UILabel Lab_name;
    public UILabel Lab_lv;

    /// <summary>
    /// Let L be campLv when infoUp is 0, otherwise campLv + 1. A row with OpenLevelNeed above L
    /// hides the widget. A row unlocked exactly at L shows the new badge. An older unlock shows
    /// "Lv" plus the cap. Example: campLv 9, infoUp 1, OpenLevelNeed 10 gives L = 10, so the badge
    /// shows. The black-hero lookup only chooses between two branch sets that perform the same
    /// steps.
    /// </summary>
    public void Show(int campLv, HeroOpenConfigItem cfgData,int infoUp)
    {
        //campLv: 角色等级
        //cfgData: 来自HeroOp...的item
        BlackHeroData blackData = PlayerData.GetBlackHero(cfgData.ID);
        if (blackData == null)
        {
            // The conditional expression folds both infoUp cases into one test, so a row that
            // needs more than L hides the widget on either path.
            if (cfgData.OpenLevelNeed > (infoUp == 0 ? campLv : campLv + 1))
            {
                gameObject.SetActive(false);
            }
            else if (infoUp == 0)
            {
                // The cap is computed up front, but only the non-badge branch shows it.
                int LvMax_1 = GetSoliderCanMaxLv(cfgData.ID, campLv);
                // Equality means the unit unlocks at exactly this level, so the badge replaces the
                // level label.
                if (cfgData.OpenLevelNeed == campLv)
                {
                    Spr_new.enabled = true;
                    Lab_lv.enabled = false;
                }
                else
                {
                    Spr_new.enabled = false;
                    Lab_lv.enabled = true;
                    Lab_lv.text = "Lv" + LvMax_1;
                }

                // The model row is looked up by the same ID as the hero-open row, and its
                // DefaultModel is used directly as the sprite name.
                ModelConfigItem item = ConfigManager.GetConfig<ModelConfigItem>(cfgData.ID);
                Spr_icon.spriteName = item.DefaultModel;
                Lab_name.text = item.Name;
                // The widget is activated only after every field has been filled.
                gameObject.SetActive(true);
            }
            else
            {
                // Same steps as the branch above, evaluated at the next camp level.
                int LvMax_1 = GetSoliderCanMaxLv(cfgData.ID, campLv + 1);
                if (cfgData.OpenLevelNeed == campLv + 1)
                {
                    Spr_new.enabled = true;
                    Lab_lv.enabled = false;
                }
                else
                {
                    Spr_new.enabled = false;
                    Lab_lv.enabled = true;
                    Lab_lv.text = "Lv" + LvMax_1;
                }
                ModelConfigItem item = ConfigManager.GetConfig<ModelConfigItem>(cfgData.ID);
                Spr_icon.spriteName = item.DefaultModel;
                Lab_name.text = item.Name;
                gameObject.SetActive(true);
            }
        }
        else
        {
            // Applies the same visibility and badge rules as the branch above, written as separate
            // tests for infoUp 0 and non-zero.
            if (infoUp == 0)
            {
                if (cfgData.OpenLevelNeed > campLv)
                {
                    gameObject.SetActive(false);
                }
                else if (cfgData.OpenLevelNeed <= campLv)
                {
                    int LvMax_1 = GetSoliderCanMaxLv(cfgData.ID, campLv);
                    if (cfgData.OpenLevelNeed == campLv)
                    {
                        Spr_new.enabled = true;
                        Lab_lv.enabled = false;
                    }
                    else
                    {
                        Spr_new.enabled = false;
                        Lab_lv.enabled = true;
                        Lab_lv.text = "Lv" + LvMax_1;
                    }
                    ModelConfigItem item = ConfigManager.GetConfig<ModelConfigItem>(cfgData.ID);
                    Spr_icon.spriteName = item.DefaultModel;
                    Lab_name.text = item.Name;
                    gameObject.SetActive(true);
                }
            }
            else
            {
                if (cfgData.OpenLevelNeed > campLv + 1)
                {
                    gameObject.SetActive(false);
                }
                else if (cfgData.OpenLevelNeed <= campLv + 1)
                {
                    int LvMax_1 = GetSoliderCanMaxLv(cfgData.ID, campLv + 1);
                    if (cfgData.OpenLevelNeed == campLv + 1)
                    {
                        Spr_new.enabled = true;
                        Lab_lv.enabled = false;
                    }
                    else
                    {
                        Spr_new.enabled = false;
                        Lab_lv.enabled = true;
                        Lab_lv.text = "Lv" + LvMax_1;
                    }
                    ModelConfigItem item = ConfigManager.GetConfig<ModelConfigItem>(cfgData.ID);
                    Spr_icon.spriteName = item.DefaultModel;
                    Lab_name.text = item.Name;
                    gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Reads the level-limit row keyed by the camp level and picks one of six per-unit columns by
    /// matching the soldier id string. Any other id returns 0, and the label then reads "Lv0".
    /// </summary>
    private int GetSoliderCanMaxLv(string soliderId, int camplv)
    {
            SoliderLevelLimitConfigItem item = ConfigManager.GetConfig<SoliderLevelLimitConfigItem>(camplv);

            switch (soliderId)
            {
                case "4100001":
                    return item.lvMax_1;
                case "4100002":
                    return item.lvMax_2;
                case "4100003":
                    return item.lvMax_3;
                case "4100004":
                    return item.lvMax_4;
                case "4100005":
                    return item.lvMax_5;
                case "4100006":
                    return item.lvMax_6;
                default:
                    return 0;
            }
    }
}
