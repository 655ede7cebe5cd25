/*
 * One breadcrumb entry in the crafting trail, whose object name is its index. Show records the
 * item and hides the arrow on entry "0", and OnClick parses the name back to an index so the
 * owning panel trims the entries after it.
 */
using UnityEngine;
using GameData;
public class PropChildTop : MonoBehaviour {

    public PropChildCompound Pcc;
    public UISprite Spr_icon;
    public UISprite Spr_arrow;
    public UISprite Spr_kuang;
    public GameObject Spr;
    public UILabel ItemName;
    public string PropID { get; private set; }
    public bool IsEquip { get; private set; }
    public void Show(string propId ,bool isEquip)
    {
        PropID = propId;
        IsEquip = isEquip;
        PropConfigItem prop = ConfigManager.GetConfig<PropConfigItem>(propId);
        Spr_icon.spriteName = prop.Icon;
        ItemName.text = prop.Name;
        Spr_kuang.spriteName = "frame" + prop.Grade;
        Spr_arrow.enabled = name != "0";
    }
    public void OnClick()
    {
        Pcc.OnClickTop(int.Parse(name), PropID, IsEquip);
    }
    public void SprShow()
    {
        Spr.SetActive(true);
    }
}
