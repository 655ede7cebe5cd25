/*
 * Fills one reward slot with an icon, a grade frame and a count. The three IDs that LineReward
 * passes for gold, wine and gold2 get the fixed frame "frame1" and a shortened count. Any other ID
 * takes its frame from its config grade.
 */
using UnityEngine;
using GameData;
public class LineRewardItem : MonoBehaviour 
{
    public UISprite Spr_icon;
    public UISprite Spr_frame;
    public UILabel Lab_count;

    public void Show(string itemId,int count)
    {
        if(itemId == "5500003" || itemId == "5500002" || itemId == "5500001")
        {
            Spr_icon.spriteName = itemId;
            if(count >= 10000)
            {
                // Float division, so 25000 shows as "2.5W" and 10000 as "1W".
                Lab_count.text = (count/ 10000f) + "W";
            }
            else
            {
                Lab_count.text = count.ToString();
            }
            Spr_frame.spriteName = "frame1";
        }
        else
        {
            Spr_icon.spriteName = itemId;
            PropConfigItem pci = ConfigManager.GetConfig<PropConfigItem>(itemId);
            Spr_frame.spriteName = "frame" + pci.Grade;
            Lab_count.text = count.ToString();
        }
    }
}
