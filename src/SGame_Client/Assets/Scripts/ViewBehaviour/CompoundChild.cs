/*
 * Shows a prop's icon and a frame sprite chosen by its grade from the prop's config entry, and
 * keeps the id and equip flag so a click can pass both to the linked PropChildCompound.
 */
using UnityEngine;


public class CompoundChild : MonoBehaviour
{

    public string PropId { get; private set; }
    public bool IsEquip{get;private set;}

    public PropChildCompound Pcc;
    public UISprite Spr_icon;
    public UISprite Spr_frame;

    public void Show(string propId,bool isEquip)
    {
        this.PropId = propId;
        this.IsEquip = isEquip;

        PropConfigItem config = ConfigManager.GetConfig<PropConfigItem>(propId);
        this.Spr_icon.spriteName = config.Icon;
        this.Spr_frame.spriteName = "frame"+config.Grade;
    }

    public void OnClick()
    {
        this.Pcc.OnClickPf(PropId, IsEquip);
    }
}
