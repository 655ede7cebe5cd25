/*
 * Shows the seven-day sign-in panel. Show marks each day's Brt state from the fetch info and the
 * red-point sign flag, then gives each cell its config and rewards. Pressing a cell's claim button
 * requests that cell's reward. The reply credits currencies and items to the player, clears the
 * sign flag, shows what was received and closes the panel.
 */
using System;
using System.Collections.Generic;
using GameData;
using SerData;
using UnityEngine;

public class SignAccumulateManager : PopUIPanel {

    private NetworkManager m_net;
    /// <summary>
    /// Day cells in order. ShowBrt needs at least seven of them.
    /// </summary>
    public SignAccumulateConctroll[] SevenDays;

    /// <summary>
    /// 开始加载
    /// </summary>
    /// <param name="obj">BussinessInfoRes</param>
    public void Show(BussinessInfoRes obj)
    {
        // Cells are filled in the dictionary's iteration order, so SevenDays must hold at least as
        // many cells as there are config entries.
        int i = 0;
        ShowBrt(obj);
        foreach (KeyValuePair<string, BussinessInfoConfig> item in obj.config)
        {
            SevenDays[i].Show(item.Value, obj.rewards);
            i++;
        }
    }

    //打开的是第几天的
    private void ShowBrt(BussinessInfoRes buss) {
        // Brt[0] marks the day to claim, Brt[2] the days before it and Brt[1] the days after. With
        // no fetch info, day one is the day to claim. Otherwise the lowest value k from 1 to 6
        // found in fetch_info marks days 1 to k as done and day k + 1 as the one to claim. For
        // example, 3 gives days 1 to 3 done, day 4 to claim and days 5 to 7 after. This only
        // happens while IsCanSign is set; otherwise nothing is switched on, and states are never
        // switched off here.
        RedPointManager redPoint = AppRoot.GetInstance<RedPointManager>();
        SignAccumulateConctroll one = SevenDays[0];
        SignAccumulateConctroll two = SevenDays[1];
        SignAccumulateConctroll three = SevenDays[2];
        SignAccumulateConctroll four = SevenDays[3];
        SignAccumulateConctroll five = SevenDays[4];
        SignAccumulateConctroll six = SevenDays[5];
        SignAccumulateConctroll seven = SevenDays[6];
        if (buss.fetch_info == null) {
            one.Brt[0].SetActive(true);
            two.Brt[1].SetActive(true);
            three.Brt[1].SetActive(true);
            four.Brt[1].SetActive(true);
            five.Brt[1].SetActive(true);
            six.Brt[1].SetActive(true);
            seven.Brt[1].SetActive(true);
            return;
        }

        Dictionary<string, int> dic = buss.fetch_info;
        if (dic.ContainsValue(1) && redPoint.IsCanSign) {
            //已经签到到第二天
            one.Brt[2].SetActive(true);
            two.Brt[0].SetActive(true);
            three.Brt[1].SetActive(true);
            four.Brt[1].SetActive(true);
            five.Brt[1].SetActive(true);
            six.Brt[1].SetActive(true);
            seven.Brt[1].SetActive(true);
            return;
        } else if (dic.ContainsValue(2) && redPoint.IsCanSign) {
            //已经签到到第三天
            one.Brt[2].SetActive(true);
            two.Brt[2].SetActive(true);
            three.Brt[0].SetActive(true);
            four.Brt[1].SetActive(true);
            five.Brt[1].SetActive(true);
            six.Brt[1].SetActive(true);
            seven.Brt[1].SetActive(true);
            return;
        } else if (dic.ContainsValue(3) && redPoint.IsCanSign) {
            //已经签到到第四天
            one.Brt[2].SetActive(true);
            two.Brt[2].SetActive(true);
            three.Brt[2].SetActive(true);
            four.Brt[0].SetActive(true);
            five.Brt[1].SetActive(true);
            six.Brt[1].SetActive(true);
            seven.Brt[1].SetActive(true);
            return;
        } else if (dic.ContainsValue(4) && redPoint.IsCanSign) {
            //已经签到到第五天
            one.Brt[2].SetActive(true);
            two.Brt[2].SetActive(true);
            three.Brt[2].SetActive(true);
            four.Brt[2].SetActive(true);
            five.Brt[0].SetActive(true);
            six.Brt[1].SetActive(true);
            seven.Brt[1].SetActive(true);
            return;
        } else if (dic.ContainsValue(5) && redPoint.IsCanSign) {
            //已经签到到第六天
            one.Brt[2].SetActive(true);
            two.Brt[2].SetActive(true);
            three.Brt[2].SetActive(true);
            four.Brt[2].SetActive(true);
            five.Brt[2].SetActive(true);
            six.Brt[0].SetActive(true);
            seven.Brt[1].SetActive(true);
            return;
        } else if (dic.ContainsValue(6) && redPoint.IsCanSign) {
            //已经签到到第七天
            one.Brt[2].SetActive(true);
            two.Brt[2].SetActive(true);
            three.Brt[2].SetActive(true);
            four.Brt[2].SetActive(true);
            five.Brt[2].SetActive(true);
            six.Brt[2].SetActive(true);
            seven.Brt[0].SetActive(true);
            return;
        }
    }

    internal override void Awake()
    {
        // The network manager is cached before the base Awake runs, and OnClickLingqu uses it.
        m_net = AppRoot.GetInstance<NetworkManager>();
        base.Awake();
    }

    protected override void OnClose()
    {
        ShowMainUI();
        base.OnClose();
    }

    public void BrtClose()
    {
        OnClose();
    }
    //签到给奖励用到的
    public void OnClickLingqu(GameObject sender) {
        Debug.Log("OnClickLingqu");
        // The button's grandparent must carry the day cell, whose stored config supplies the
        // business ID. The reply goes to OnGetBussinessRewardRes.
        string bussiness_id = sender.transform.parent.parent.GetComponent<SignAccumulateConctroll>().M_BussinessInfoConfig.bussiness_id.ToString();
        StartCoroutine(m_net.GetBussinessReward(bussiness_id, 8, OnGetBussinessRewardRes));
    }

    private void OnGetBussinessRewardRes(GetBussinessRewardRes obj)
    {
        // The keys are the same sprite IDs the cells use for gold, wine and gold2. Only its count
        // is read, to decide whether to show the reward popup.
        Dictionary<String, int> dic = new Dictionary<string, int>();
        int reward_gold = 0;
        int reward_wine = 0;
        int reward_gold2 = 0;
        if (obj.reward.gold > 0) {
            reward_gold = obj.reward.gold;
            dic.Add("5500003", reward_gold);
        }
        if (obj.reward.wine > 0) {
            reward_wine = obj.reward.wine;
            dic.Add("5500002", reward_wine);
        }
        if (obj.reward.gold2 > 0) {
            reward_gold2 = obj.reward.gold2;
            dic.Add("5500001", reward_gold2);
        }
        PlayerCost cost = new PlayerCost();
        // Reward amounts are passed negated, the opposite sign of the food charged when a hero is
        // bought. This way the same Cost call that charges prices credits them instead.
        cost.Gold = -reward_gold;
        cost.Food = -reward_wine;
        cost.Ingot=-reward_gold2;
        PlayerData.Cost(cost);
        if (obj.reward.items != null)
        {
            foreach (SerBagPropData item in obj.reward.items)
            {
                // If an item's bag index already exists, its count is set to the reply's
                // item_count; otherwise the item is added.
                BagPropData DataProp = PlayerData.GetPropByIndex(item.b_index);
                if (DataProp == null)
                {
                    PlayerData.AddProp(new SerBagPropData[] { item });
                }
                else
                {
                    PlayerData.PropCountChangeTo(DataProp, item.item_count);
                }
            }
        }
        
        RedPointManager redPoint = AppRoot.GetInstance<RedPointManager>();
        // Clearing IsCanSign stops ShowBrt from moving the highlight on until the flag is set
        // again.
        redPoint.IsCanSign=false;
        GameUIManager uiManager = AppRoot.GetInstance<GameUIManager>();
        // The popup appears when any currency or any item was received.
        if (dic.Count > 0)
        {
            uiManager.ShowManyItem(obj.reward);
        }
        else if (obj.reward.items != null && obj.reward.items.Count > 0)
        {
            uiManager.ShowManyItem(obj.reward);
        }
        OnClose();

    }
}
