/*
 * Header section of the prop detail panel. Init blanks the name, power, level and type text and
 * the icon sprite, but leaves the frame and the level caption untouched.
 */
using UnityEngine;

public class PropChildPanelM1: PropChildPanelTablePart
{
    public UILabel Name;

    public UILabel Power;

    public UILabel LimitLv;

    public UISprite Icon;

    public UISprite Frame;

    public UILabel LbType;

    public UILabel LimitLvDes;    

    public override void Init()
    {
        Name.text = string.Empty;
        Power.text = string.Empty;
        LimitLv.text = string.Empty;
        Icon.spriteName = string.Empty;
        LbType.text = string.Empty;

    }
}
