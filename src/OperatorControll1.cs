/*
 * Fills one reward row for a level goal (type 3) or a login-day goal (type 4). It picks one of
 * three state objects and lays out up to four reward icons. EventsOperators calls Show after
 * naming the row with its bussiness_id. The stored config lets the claim handler read the row's
 * type and target, and OnClickEquip shows a tooltip for item icons.
 */
using UnityEngine;
using GameData;

public class OperatorControll1 : MonoBehaviour 
{
    public UIForwardEvents M_ufe;
    public OperatorItem[] M_Items;
    public GameObject[] M_State;
    public UILabel Lab_des;

    /// <summary>
    /// Kept so that EventsOperators can read the row's type and done_value when its claim button is
    /// pressed.
    /// </summary>
    public BussinessInfoConfig M_bs_config;

    public UISprite Spr_bg;

    /// <summary>
    /// The state objects are M_State[1] for a recorded claim, M_State[0] for a goal reached but
    /// unclaimed, and M_State[2] for a goal not reached. Show only activates one and never
    /// deactivates the others, so it expects a fresh row.
    /// </summary>
    public void Show(BussinessInfoConfig bs_config, BussinessReward bs_reward, BussinessInfoRes bs_infos)
    {
        M_bs_config = bs_config;
        // Level goal: a claim is recognised by the row's GameObject name in level_info, so the
        // name must be set before Show. The goal counts as reached once the player level is at
        // least done_value.
        if (bs_config.type == 3)
        {
           

            if (bs_infos.level_info != null)
            {
                if (bs_infos.level_info.ContainsKey(name))
                {
                    M_State[1].SetActive(true);
                }
                else
                {
                    if (PlayerData.Lv >= bs_config.done_value)
                    {
                        M_State[0].SetActive(true);
                    }
                    else
                    {
                        M_State[2].SetActive(true);
                    }
                }
            }
            else
            {
                if (PlayerData.Lv >= bs_config.done_value)
                {
                    M_State[0].SetActive(true);
                }
                else
                {
                    M_State[2].SetActive(true);
                }
            }

            Lab_des.text = "等级达到" + bs_config.done_value + "级";
        }
        else if (bs_config.type == 4)
        {

            Spr_bg.spriteName = "ab2";
            Spr_bg.MakePixelPerfect();
            RedPointManager redM = AppRoot.GetInstance<RedPointManager>();
            // Login-day goal: the claim key is done_value as a string. The reward is claimable
            // only when day equals done_value exactly, so a later day shows the not-reached state.
            if (bs_infos.server_info != null)
            {
                if (bs_infos.server_info.ContainsKey(bs_config.done_value.ToString()))
                {
                    M_State[1].SetActive(true);
                    //红点

                    redM.BoolDay = false;

                }
                else
                {
                    // Each row that is claimed or claimable writes BoolDay. The last such row in
                    // build order decides the final value.
                    if (bs_infos.day == bs_config.done_value)
                    {
                        M_State[0].SetActive(true);

                        //红点

                        redM.BoolDay = true;
                    }
                    else
                    {
                        M_State[2].SetActive(true);
                    }
                }
            }
            else if (bs_infos.day == bs_config.done_value)
            {
                M_State[0].SetActive(true);

                //红点

                redM.BoolDay = true;
            }
            else
            {
                M_State[2].SetActive(true);
            }

            Lab_des.text = "第" + bs_config.done_value + "天";

        }

        // tag counts the filled slots. Gold, wine and gold2 take slots in that order, then the
        // items follow.
        int tag = 0;
        if (bs_reward.gold > 0)              //金币
        {
            M_Items[tag].gameObject.SetActive(true);
            // Amounts of 10000 or more are shown in units of ten thousand with a "W" suffix. For
            // example, 25000 becomes "2.5W" and 9000 stays "9000".
            if (bs_reward.gold >= 10000)
            {
                M_Items[tag].Show("5500003", (float)bs_reward.gold / 10000 + "W");
            }
            else
            {
                M_Items[tag].Show("5500003", bs_reward.gold.ToString());

            }
            
            tag++;
        }

        if (bs_reward.wine > 0)                                  //酒
        {

            M_Items[tag].gameObject.SetActive(true);
            if (bs_reward.wine >= 10000)
            {
                M_Items[tag].Show("5500002", (float)bs_reward.wine / 10000 + "W");
            }
            else
            {
                M_Items[tag].Show("5500002", bs_reward.wine.ToString());
            }
            
            tag++;
        }

        if (bs_reward.gold2 > 0)                              //元宝
        {
            M_Items[tag].gameObject.SetActive(true);
            if (bs_reward.gold2 >= 10000)
            {
                M_Items[tag].Show("5500001", (float)bs_reward.gold2 / 10000 + "W");

            }
            else
            {
                M_Items[tag].Show("5500001", bs_reward.gold2.ToString());
            }
            
            tag++;
        }

        //物品
        if (bs_reward.item_ids != null)
        {
            // Items continue from the next free slot. With gold plus two items, num is 3 and items
            // go into slots 1 and 2. M_Items must have at least num slots.
            int num = bs_reward.item_ids.Count + tag;
            for (int i = tag; i < num; i++)
            {
                M_Items[i].gameObject.SetActive(true);
                M_Items[i].Show(bs_reward.item_ids[i-tag], bs_reward.counts[i-tag].ToString());
            }
            // Unused slots are hidden only when the reward has an item list. Without one, slots
            // after tag keep the prefab's state.
            CloseNextItem(num);
        }
    }

    
    //除去之后的没用的
    void CloseNextItem(int num)
    {
        // Hides slots from num up to index 3, so the row is treated as having four slots. When num
        // is 4 or more, nothing is hidden.
        for (int i = 0; i < 4; i++)
        {
            if (num <= 3)
            {
                M_Items[num].gameObject.SetActive(false);
                num++;
            }
            else
            {
                break;
            }
        }
    }

    //道具的显示界面
    public void OnClickEquip(GameObject sender)
    {
        // The icon sprite name is the item id, as set by OperatorItem.Show for this row.
        string spr = ObjectHelp.GetChildComponent<UISprite>(sender.transform, "spicon").spriteName;
        
        // The three sprite names used for gold, wine and gold2 have no tooltip. Returning here
        // also skips parsing their count labels, which may end in "W".
        if (spr == "5500003" || spr == "5500002" || spr == "5500001")
        {
            
            return;
        }
        else
        {
            PropConfigItem cfg = ConfigManager.GetConfig<PropConfigItem>(spr);
            // Item counts are plain integers because Show formats them with ToString without
            // scaling.
            int count = int.Parse(ObjectHelp.GetChildComponent<UILabel>(sender.transform, "lbcount").text);
            if (cfg != null)
            {
                GameData.ModelPropData data = new GameData.ModelPropData(spr, count, cfg.Grade);
                GameUIManager gUIm = AppRoot.GetInstance<GameUIManager>();
                gUIm.ShowPropTip(data);
            }
        }
    }
}
