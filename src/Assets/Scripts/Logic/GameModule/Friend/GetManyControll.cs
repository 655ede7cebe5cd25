/*
 * Fills an icon, frame and label for a reward item. Resource props use their own icon and name
 * with a fixed frame. Other props are looked up in PropConfigItem by RealID and labelled with name
 * and count.
 */
using UnityEngine;
using GameData;


public class GetManyControll : MonoBehaviour {

    public UISprite Spr_icon;
    public UISprite Spr_frame;
    public UILabel Lab_des;
    public void Show(GameData.IProp bpd, int count)
    {
         GameData.ResPropData rData = bpd as GameData.ResPropData;
         if (rData != null)
         {
             Spr_icon.spriteName = rData.Icon;
             Spr_frame.spriteName = "frame1";
             Lab_des.text = rData.Name;
         }
         else
         {
             PropConfigItem config = ConfigManager.GetConfig<PropConfigItem>(bpd.RealID);
             // ID 4999000 takes its sprite from the player's sex instead of from config.
             if (bpd.RealID == "4999000")
             {
                 Spr_icon.spriteName = PlayerData.Sex == 0 ? "4999000" : "4999001"; 
             }
             else if (config != null)
             {
                 Spr_icon.spriteName = config.Icon;    
             }
            
             if (config != null)
             {
                 // Substring needs an ID of at least five characters. Matching IDs get the
                 // "framepis" frame; others get a frame by Grade, for example grade 3 gives
                 // "frame3". The label then reads like "NameX5".
                 if (config.ID.Substring(0, 5) == "42000" || config.ID == "4999000" || config.ID == "4999001" )
                 {
                     Spr_frame.spriteName = "framepis";
                 }
                 else
                 {
                     Spr_frame.spriteName = "frame" + config.Grade;
                 }
               
                
                 Lab_des.text = config.Name + "X" + count;
             }
 
         }
    }
}
