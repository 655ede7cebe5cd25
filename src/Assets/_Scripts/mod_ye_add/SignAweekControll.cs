/*
 * Draws one day cell of the seven-day sign-in panel. Show activates one of three state objects in
 * Scene by comparing the configured day with the current day. It then fills the icon, label and
 * frame from the first reward that is set, checking gold, wine, gold_bond and then the first item.
 * ChaneScene switches the cell to its claimed state after a claim.
 */
using UnityEngine;

public class SignAweekControll : MonoBehaviour
{
    /// <summary>
    /// Show keeps exactly one entry active: 0 for the current day, 1 for a past day, 2 for a future
    /// day.
    /// </summary>
    public GameObject[] Scene;
    //0<可点击
    //1<ok过的
    //2<未达到的
    public UILabel Text;
    public UISprite Spr_icon;
    public UISprite Frame;
    /// <summary>
    /// Count of the first item reward; it is set only when the item branch of Show runs.
    /// </summary>
    public int Count;

    public BussinessReward Temp;
    public string name;

    public void Show(SevenSignCfg sevenCfg ,int nowDay)
    {

        // Example: with nowDay 3, day 3 gets state 0, days 1 and 2 get state 1, and days 4 to 7
        // get state 2.
        if (sevenCfg.days_num == nowDay)
        {
            Scene[0].SetActive(true);
            Scene[1].SetActive(false);
            Scene[2].SetActive(false);
        }
        else if (sevenCfg.days_num < nowDay)
        {
            Scene[0].SetActive(false);
            Scene[1].SetActive(true);
            Scene[2].SetActive(false);
        }
        else
        {
            Scene[0].SetActive(false);
            Scene[1].SetActive(false);
            Scene[2].SetActive(true);
        }

        // Only the first nonzero reward type is shown, so a day with both gold and wine displays
        // only the gold.
        if (sevenCfg.gold != 0)
        {

            Spr_icon.spriteName = "5500003";
            Text.text = "金币 x" + sevenCfg.gold.ToString();
        }
        else if (sevenCfg.wine != 0)
        {

            Spr_icon.spriteName = "5500002";
            Text.text = "酒 x" + sevenCfg.wine.ToString();
        }
        else if (sevenCfg.gold_bond != 0)
        {
            Spr_icon.spriteName = "5500001";
            Text.text = "元宝 x" + sevenCfg.gold_bond.ToString();
        }
        else if (sevenCfg.item != null && sevenCfg.item.Count > 0)
        {
            Count = sevenCfg.item[0].count;
            Spr_icon.spriteName = sevenCfg.item[0].item_id.ToString();
            var prop = ConfigManager.GetConfig<PropConfigItem>(sevenCfg.item[0].item_id);
            Text.text = prop.Name + " x" + sevenCfg.item[0].count;

            // Items whose id starts with 42000 get a fixed frame, and other items get a frame
            // named by their Grade. Substring(0, 5) throws for ids shorter than five characters.
            if (sevenCfg.item[0].item_id.ToString().Substring(0, 5) == "42000")
            {

                Frame.spriteName = "framepis";

            }
            else
                Frame.spriteName = "frame" + prop.Grade.ToString();
        }
        
    }

    /// <summary>
    /// Sets the same states as the past-day branch of Show.
    /// </summary>
    public void ChaneScene()
    {
        Scene[0].SetActive(false);
        Scene[1].SetActive(true);
        Scene[2].SetActive(false);
    }
}
