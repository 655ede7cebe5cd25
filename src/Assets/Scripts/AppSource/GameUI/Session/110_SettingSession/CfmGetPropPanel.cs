/*
 * Confirmation popup that shows one prop. BindBtns attaches the yes and no actions. A non-empty
 * icon sets that sprite and description directly. Otherwise the prop's icon and count are drawn,
 * and its frame is chosen from its ID or its config grade.
 */
using GameData;


public class CfmGetPropPanel : ConfirmPanelBase
{
    public PropUIData Control;
    public UISprite frame;
    public UILabel Lab_des;

    public void Show(IProp prop, System.Action onYes = null, System.Action onNo = null, string icon = "", string des="", int count=0)
    {
        BindBtns(onYes, onNo);
        if (icon != string.Empty)
        {
            Control.GetComponent<UISprite>().spriteName = icon;
            Lab_des.text = des;
        }
        else
        {
            PropGridHelp.ShowIcon(Control, prop, count);
            var cfg = ConfigManager.GetConfig<PropConfigItem>(prop.RealID);
            // RealID needs at least five characters, or Substring throws. A 42000 prefix gets a
            // fixed frame; any other ID uses "frame" plus the config Grade, so grade 3 gives
            // "frame3".
            if (prop.RealID.Substring(0, 5) == "42000")
            {
                frame.spriteName = "framepis";
            }
            else
            {
                frame.spriteName = "frame" + cfg.Grade;
            }
        }
    }
    
}
