/*
 * Fills one day's cell of the seven-day sign-in panel with its reward icons. The manager switches
 * its Brt states on and reads M_BussinessInfoConfig back when the cell's button is pressed.
 */
using System.Collections.Generic;
using GameData;
using SerData;
using UnityEngine;

public class SignAccumulateConctroll : MonoBehaviour {

    public BussinessInfoConfig M_BussinessInfoConfig;
    public GameObject[] Items;
    public UISprite[] Icon1;
    public UISprite[] Frame1;
    public GameObject[] Brt;
    /// <summary>
    /// 每天奖励显示
    /// </summary>
    /// <param name="obj">BussinessInfoConfig信息</param>
    /// <param name="rewards">奖励信息</param>
	public void Show(BussinessInfoConfig obj, Dictionary<string, BussinessReward> rewards)
    {
        M_BussinessInfoConfig = obj;
        string reward_id = obj.reward_id.ToString();

        // With no matching reward entry the cell stays empty, though its config has already been
        // stored.
        if (!rewards.ContainsKey(reward_id))
            return;
        // bu is the next free slot. Gold, wine and gold2 take slots in that order, then the item
        // IDs follow. For example, gold and wine plus two items fill slots 0 to 3, so the arrays
        // must be long enough for every reward.
        int bu = 0;
        if (rewards[reward_id].gold > 0) {
            Icon1[bu].spriteName = "5500003";  Frame1[bu].spriteName = "Sign_A13"; Items[bu].SetActive(true); bu++;
        }
        if (rewards[reward_id].wine > 0) {
            Icon1[bu].spriteName = "5500002"; Frame1[bu].spriteName = "Sign_A13"; Items[bu].SetActive(true); bu++;
        }
        if (rewards[reward_id].gold2 > 0) {
            Icon1[bu].spriteName = "5500001"; Frame1[bu].spriteName = "Sign_A13"; Items[bu].SetActive(true); bu++;
        }
        if (rewards[reward_id].item_ids != null) {
            int num = rewards[reward_id].item_ids.Count + bu;
            for (int i = bu; i < num; i++)
            {
                Icon1[i].spriteName = rewards[reward_id].item_ids[i - bu];
                Frame1[i].spriteName = "Sign_A13"; 
                Items[i].SetActive(true); 
            }
        }
	}
}
