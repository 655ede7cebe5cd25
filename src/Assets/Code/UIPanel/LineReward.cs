/*
 * Shows the current line reward task's rewards and lets the player claim them. OnUIShow rebuilds
 * state from locally stored JSON. OnGetBussinessInfoRes picks the config entry for the stored
 * next_id, fills the reward slots and sets m_bussinessId, and OnClickLingqu sends that ID to the
 * server. The response handler grants the rewards and advances the stored task to the config entry
 * whose target_id matches the claimed ID. It then writes the task back under "type1_4" and closes
 * the panel.
 */
using System.Collections.Generic;
using System.Text;
using GameData;
using LitJson;
using UnityEngine;
public class LineReward : PopUIPanel 
{
    /// <summary>
    /// Two buttons, shown one at a time. Index 0 shows when RedPointManager.BoolLineReward is set
    /// or the next task's done_value is not positive, and index 1 otherwise. Only index 0's
    /// collider is locked after a click.
    /// </summary>
    public GameObject[] M_btns;

    /// <summary>
    /// Slots are filled in the order gold, wine, gold2, then items. Hiding of trailing slots
    /// reaches index 3, so at least four slots are expected.
    /// </summary>
    public LineRewardItem[] M_items;

    private NetworkManager m_net;

    private BussinessInfoRes m_BussinessInfoRes;
    private ConfigBussinessDataRes m_bussinessDataRes;
    /// <summary>
    /// ID sent when claiming; empty means there is nothing to claim.
    /// </summary>
    private string m_bussinessId;

    private BoxCollider Btn1_box;

    internal override void Awake()
    {
        Btn1_box = M_btns[0].GetComponent<BoxCollider>();
        m_net = AppRoot.GetInstance<NetworkManager>();
        base.Awake();
    }

    public override void OnUIShow(object[] args)
    {
        // Cleared first so a claim cannot go out with an ID from an earlier showing when the
        // stored data is missing or has no matching entry.
        m_bussinessId = string.Empty;
        base.OnUIShow(args);
        // Loads only when the store holds "type9". Both cached JSON values must parse to non-null
        // objects before the panel is filled.
        if (LocalStoreData.SOperator.HasKey("type9"))
        {
            BussinessInfoRes obj = JsonMapper.ToObject<BussinessInfoRes>(LocalStoreData.SOperator.GetString("type1_4"), true);

            if (obj != null)
            {
                ConfigBussinessDataRes objNext = JsonMapper.ToObject<ConfigBussinessDataRes>(LocalStoreData.SOperator.GetString("BussinessData9"), true);
                if (objNext != null)
                {
                    OnGetBussinessInfoRes(objNext, obj);
                }
            }
        }
    }
    private void OnGetBussinessInfoRes(ConfigBussinessDataRes obj, BussinessInfoRes obj2)
    {
        m_bussinessDataRes = obj;
        m_BussinessInfoRes = obj2;
        RedPointManager m_rpm = AppRoot.GetInstance<RedPointManager>();
        // BoolLineReward decides which of the two buttons is visible.
        if (m_rpm.BoolLineReward)
        {
            M_btns[0].SetActive(true);
            M_btns[1].SetActive(false);
        }
        else
        {
            M_btns[0].SetActive(false);
            M_btns[1].SetActive(true);
        }


        string next_id = obj2.next_id.ToString();
        // The config table is keyed by task ID as a string. If next_id has no entry, m_bussinessId
        // stays empty and clicking claim does nothing.
        if (obj.config != null && obj.config.ContainsKey(next_id))
        {
            m_bussinessId = obj.config[next_id].bussiness_id.ToString();
            string reward_id = obj.config[next_id].reward_id.ToString();
            if (obj.rewards.ContainsKey(reward_id))
            {
                BussinessReward lbr = obj.rewards[reward_id];
                // i is the next free slot. Example: gold and wine are positive, gold2 is zero and
                // there is one item. Slots 0 and 1 take gold and wine, the item goes to slot 2, j
                // becomes 3, and slot 3 is hidden.
                int i = 0;
                if (lbr.gold > 0)
                {
                    M_items[i].gameObject.SetActive(true);
                    M_items[i].Show("5500003", obj.rewards[reward_id].gold);
                    i++;
                }

                if (lbr.wine > 0)
                {
                    M_items[i].gameObject.SetActive(true);
                    M_items[i].Show("5500002", obj.rewards[reward_id].wine);
                    i++;
                }

                if (lbr.gold2 > 0)
                {
                    M_items[i].gameObject.SetActive(true);
                    M_items[i].Show("5500001", obj.rewards[reward_id].gold2);
                    i++;
                }

                if (lbr.item_ids != null)
                {
                    int start = i;
                    int j = lbr.item_ids.Count + i;
                    for (; i < j; i++)
                    {
                        M_items[i].gameObject.SetActive(true);
                        // counts is read in parallel with item_ids and parsed with int.Parse, so
                        // each entry must be a numeric string.
                        M_items[i].Show(lbr.item_ids[i - start], int.Parse(lbr.counts[i - start]));
                    }
                    // Trailing slots are hidden only when item_ids is present; with no item list,
                    // later slots keep whatever state they had.
                    if (j <= 3)
                    {
                        for (int n = j; n <= 3; n++)
                        {

                            M_items[n].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    protected override void OnClose()
    {
        ShowMainUI();
        base.OnClose();
    }

    void btn1boxControll()
    {
        Btn1_box.enabled = true;
    }

    public void OnClickLingqu(GameObject sender)
    {
        if (m_bussinessId != string.Empty)
        {
            // Blocks repeat clicks on the claim button for two seconds; btn1boxControll turns the
            // collider back on.
            Btn1_box.enabled = false;
            Invoke("btn1boxControll", 2f);
            //lingqu
            StartCoroutine(m_net.GetBussinessReward(m_bussinessId, 9, OnGetBussinessRewardRes));
        }
    }

    private void OnGetBussinessRewardRes(GetBussinessRewardRes obj)
    {
        GameUIManager m_ui = AppRoot.GetInstance<GameUIManager>();
        m_ui.ShowManyItem(obj.reward);

        int gold = 0;
        int food = 0;
        int ingot = 0;
        gold = obj.reward.gold;
        food = obj.reward.wine;
        ingot = obj.reward.gold2;
        // Reward amounts are passed to PlayerData.Cost negated; LotteryPanel calls the same method
        // with positive prices to charge the player.
        PlayerCost cost = new PlayerCost
        {
            Gold = -gold,
            Food = -food,
            Ingot = -ingot
        };
        PlayerData.Cost(cost);
        if (obj.reward.items != null)
        {
            foreach (SerData.SerBagPropData prop in obj.reward.items)
            {
                // An existing bag slot has its count set to the server's item_count; otherwise the
                // item is added as a new prop.
                BagPropData bag = PlayerData.GetPropByIndex(prop.b_index);
                if (bag != null)
                {
                    PlayerData.PropCountChangeTo(bag, prop.item_count);
                }
                else
                {
                    PlayerData.AddProp(prop);
                }
            }
        }
        RedPointManager m_rpm = AppRoot.GetInstance<RedPointManager>();

        // Looks for the task that follows the claimed one: the entry whose target_id equals the
        // claimed ID becomes the new stored task.
        foreach (KeyValuePair<string, BussinessInfoConfig> item in m_bussinessDataRes.config)
        {
            string k = item.Key;
            BussinessInfoConfig bic = item.Value;
            if (bic.target_id.ToString() == m_bussinessId)
            {
                //更新下一个任务
                m_BussinessInfoRes.seconds = bic.done_value;
                m_BussinessInfoRes.next_id = bic.bussiness_id;
                string su = JsonMapper.ToJson(m_BussinessInfoRes);

                // Persisting under "type1_4" lets the next OnUIShow resume at the new task.
                LocalStoreData.SOperator.SetString("type1_4", su);

                // The next task's done_value becomes the red point wait, and the reward is no
                // longer marked ready.
                m_rpm.SecondLineReward = bic.done_value;
                m_rpm.BoolLineReward = false;

                //显示奖励
                string reward_id = bic.reward_id.ToString();
                if (m_bussinessDataRes.rewards.ContainsKey(reward_id))
                {
                    BussinessReward lbr = m_bussinessDataRes.rewards[bic.reward_id.ToString()];
                    int i = 0;
                    if (lbr.gold > 0)
                    {
                        M_items[i].gameObject.SetActive(true);
                        M_items[i].Show("5500003", m_bussinessDataRes.rewards[reward_id].gold);
                        i++;
                    }

                    if (lbr.wine > 0)
                    {
                        M_items[i].gameObject.SetActive(true);
                        M_items[i].Show("5500002", m_bussinessDataRes.rewards[reward_id].wine);
                        i++;
                    }

                    if (lbr.gold2 > 0)
                    {
                        M_items[i].gameObject.SetActive(true);
                        M_items[i].Show("5500001", m_bussinessDataRes.rewards[reward_id].gold2);
                        i++;
                    }

                    if (lbr.item_ids != null)
                    {
                        int start = i;
                        int j = lbr.item_ids.Count + i;
                        for (; i < j; i++)
                        {
                            M_items[i].gameObject.SetActive(true);
                            M_items[i].Show(lbr.item_ids[i - start], int.Parse(lbr.counts[i - start]));
                        }
                        if (j <= 3)
                        {
                            for (int n = j; n <= 3; n++)
                            {

                                M_items[n].gameObject.SetActive(false);
                            }
                        }
                    }
                }

                // A positive done_value switches to button 1; zero or less shows the claim button
                // again.
                if (bic.done_value > 0)
                {
                    M_btns[0].SetActive(false);
                    M_btns[1].SetActive(true);
                }
                else
                {
                    M_btns[0].SetActive(true);
                    M_btns[1].SetActive(false);
                }
                m_bussinessId = bic.bussiness_id.ToString();
                OnClose();
                // Returns after the first match, so only one following task is taken.
                return;
            }
        }

        // With no following task, -999 marks the chain as finished in the stored data, and the
        // line reward red point flag is cleared.
        m_BussinessInfoRes.seconds = -999;
        m_BussinessInfoRes.next_id = -999;
        string s = JsonMapper.ToJson(m_BussinessInfoRes);

        LocalStoreData.SOperator.SetString("type1_4", s);
        m_rpm.BoolHaveLineReward = false;
        OnClose();
    }
}
