/*
 * Shows a before-and-after view of a hero's star upgrade. Show sets the frame and portrait
 * sprites, turns on the effect object for the new star level, then fills two rows of six growth
 * labels. ShuXingDateOld scales the model's growth values by the previous star's multiplier and
 * ShuXingDateNew by the current one. Both rows read the same ModelConfigItem, so only the
 * multiplier differs between them.
 */
using UnityEngine;
using SerData;

public class HeroUpStarPanel : SUIMaskPanel {
    public UISprite SprIcon;
    public UISprite SprIcon1;
    public UISprite frameIcon;
    public UISprite frameIcon1;
    public GameObject[] Scene;

    public UILabel Lab_atk_o; //角色基础属性栏                     改造前
    public UILabel Lab_def_o;
    public UILabel Lab_crt_o;
    public UILabel Lab_hit_o;
    public UILabel Lab_dge_o;
    public UILabel Lab_hp_o;


    public UILabel Lab_atk; //角色基础属性栏                     改造后
    public UILabel Lab_def;
    public UILabel Lab_crt;
    public UILabel Lab_hit;
    public UILabel Lab_dge;
    public UILabel Lab_hp;


    public void Show(HeroRes obj) {
        // Both frames show the current quality; only the stats and the effect differ between the
        // two sides.
        frameIcon.spriteName = "frame" + obj.general.quality;
        frameIcon1.spriteName = "frame" + obj.general.quality;
        // The player's own hero uses its id as the sprite when Sex is 0 and a fixed sprite id
        // otherwise; every other hero uses its own id.
        if (obj.general.general_id == PlayerData.PlayerHeroID) {
            if (PlayerData.Sex == 0) {
                SprIcon.spriteName = obj.general.general_id.ToString();
                SprIcon1.spriteName = obj.general.general_id.ToString();
            }
            else {
                SprIcon.spriteName = (4999001).ToString();
                SprIcon1.spriteName = (4999001).ToString();
            }
        }
        else {
            SprIcon1.spriteName = obj.general.general_id.ToString();
            SprIcon.spriteName = obj.general.general_id.ToString();
        }
        // Stars 2 to 5 activate Scene[star - 2] and hide the other three, so Scene needs at least
        // four entries; any other star level leaves all four as they were.
        switch (obj.general.star_level) {
            case 2:
                Scene[0].SetActive(true);
                Scene[1].SetActive(false);
                Scene[2].SetActive(false);
                Scene[3].SetActive(false);
                break;
            case 3:
                Scene[0].SetActive(false);
                Scene[1].SetActive(true);
                Scene[2].SetActive(false);
                Scene[3].SetActive(false);
                break;
                
            case 4:
                Scene[0].SetActive(false);
                Scene[1].SetActive(false);
                Scene[2].SetActive(true);
                Scene[3].SetActive(false);
                break;
                
            case 5:
                Scene[0].SetActive(false);
                Scene[1].SetActive(false);
                Scene[2].SetActive(false);
                Scene[3].SetActive(true);
                break;
                
            default:
                break;
        }
      ShuXingDateOld(obj);
      ShuXingDateNew(obj);
    }
    void ShuXingDateOld(HeroRes obj)
    {
        // Uses the star before the upgrade: at star 3 the old row uses 1.5 and the new row 2, so a
        // GrowHp of 40 shows "60.0" and then "80.0". At star 1 the lookup gets 0, which falls back
        // to 1, so both rows are equal.
        var xishu = GetStarXishu(obj.general.star_level-1);
        ModelConfigItem modelCfg = ConfigManager.GetConfig<ModelConfigItem>(obj.general.general_id);
        Lab_atk_o.text = (modelCfg.GrowAtk*xishu).ToString("0.0");
        Lab_def_o.text = (modelCfg.GrowDef*xishu).ToString("0.0");
        Lab_crt_o.text = (modelCfg.GrowCrt*xishu).ToString("0.0");
        Lab_hit_o.text = (modelCfg.GrowHit*xishu).ToString("0.0");
        Lab_dge_o.text = (modelCfg.GrowDge*xishu).ToString("0.0");
        Lab_hp_o.text = (modelCfg.GrowHp*xishu).ToString("0.0");
    }
    void ShuXingDateNew(HeroRes obj)
    {
        var xishu = GetStarXishu(obj.general.star_level);
        ModelConfigItem modelCfg = ConfigManager.GetConfig<ModelConfigItem>(obj.general.general_id);
        Lab_atk.text = (modelCfg.GrowAtk*xishu).ToString("0.0");
        Lab_def.text = (modelCfg.GrowDef*xishu).ToString("0.0");
        Lab_crt.text = (modelCfg.GrowCrt*xishu).ToString("0.0");
        Lab_hit.text = (modelCfg.GrowHit*xishu).ToString("0.0");
        Lab_dge.text = (modelCfg.GrowDge*xishu).ToString("0.0");
        Lab_hp.text = (modelCfg.GrowHp*xishu).ToString("0.0");
    }
    /// <summary>
    /// Stars 1 to 5 map to 1, 1.5, 2, 2.5 and 3; any other level, including 0, maps to 1.
    /// </summary>
    float GetStarXishu(int lv)
    {
        switch (lv) {
            case 1:
                return 1;
                
            case 2:
                return 1.5f;
                
            case 3:
                return 2;
                
            case 4:
                return 2.5f;
                
            case 5:
                return 3;
                
            default:
                return 1;
        }
    }
}
