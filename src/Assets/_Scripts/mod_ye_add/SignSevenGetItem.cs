/*
 * Shows a single reward from a sign-in claim. When the resource dictionary has entries, it shows
 * the first positive one in a fixed key order. Otherwise it shows only the first entry of the item
 * dictionary, with its name, grade and frame looked up in PropConfigItem.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
///七天签到地一下物品展示
/// </summary>
public class SignSevenGetItem : MonoBehaviour
{
    public UISprite Icon;
    public UISprite Frame;
    public UILabel Name;

    public void Show(Dictionary<string, int> items, Dictionary<string, int> ziyuan)
    {
        if (ziyuan.Count > 0)
        {
            // Keys are checked in the order 5500003, 5500002, 5500001, the same keys SignForAWeek
            // adds for gold, wine and gold_bond; the first positive one wins.
            if (ziyuan.ContainsKey("5500003") && ziyuan["5500003"] > 0)
            {
                Icon.spriteName = "5500003";
                Name.text = "金币 x" + ziyuan["5500003"].ToString();
            }
            else if (ziyuan.ContainsKey("5500002") && ziyuan["5500002"] > 0)
            {
                Icon.spriteName = "5500002";
                Name.text = "酒 x" + ziyuan["5500002"].ToString();
            }
            else if (ziyuan.ContainsKey("5500001") && ziyuan["5500001"] > 0)
            {
                Icon.spriteName = "5500001";
                Name.text = "元宝 x" + ziyuan["5500001"].ToString();
            }

        }
        else
        {

            // The loop breaks after the first entry, so only one item is shown; an empty
            // dictionary leaves the previous icon and text unchanged.
            foreach (var item in items)
            {
                Icon.spriteName = item.Key;
                var prop = ConfigManager.GetConfig<PropConfigItem>(item.Key);
                Name.text = prop.Name + " x" + item.Value.ToString();
                // Uses the same 42000 prefix rule as the day cells: those items get a fixed frame,
                // and others get frame plus Grade.
                if (prop.ID.Substring(0, 5) == "42000")
                {

                    Frame.spriteName = "framepis";

                }
                else
                    Frame.spriteName = "frame" + prop.Grade;
                break;

            }

        }


    }
}
