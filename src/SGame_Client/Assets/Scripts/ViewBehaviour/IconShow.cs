/*
 * Fills an icon, a grade-based frame and a name label from the prop's config entry, keeps the id
 * and equip flag, and passes the return action on to the linked PropChildCompound.
 */
using UnityEngine;

public class IconShow : MonoBehaviour 
{
    public string PropID { get; private set; }
    public bool IsEquip { get; private set; }


    public PropChildCompound Pcc;
    public UISprite Spr_icon;
    public UISprite Spr_kuang;
    public UILabel Name;

    public void Show(string propId, bool isEquip)
    {
        this.PropID = propId;
        this.IsEquip = isEquip;

        PropConfigItem config = ConfigManager.GetConfig<PropConfigItem>(propId);
        this.Spr_icon.spriteName = config.Icon;
        this.Spr_kuang.spriteName = "frame"+config.Grade;
        this.Name.text = config.Name;
    }
    public void BrtRetrun()
    {
        this.Pcc.BrtRetrun();
    }
}
