/*
 * Runs the seven-day sign-in popup. Show hands each day config to the SignAweekControll at index
 * days_num minus 1 and remembers the cell for the current day. BrtGetItem requests the check-in
 * from the server. The reply handler applies the rewards to PlayerData, fills SignSevenGetItem,
 * switches the remembered cell to its claimed state and shows OneFa half a second later. Closing
 * restores the main UI and sets PlayerData.PopCompleted.
 */
using UnityEngine;
/// <summary>
/// 七天签到弹窗
/// </summary>
public class SignForAWeek : PopUIPanel
{
    /// <summary>
    /// Set in Show to the cell whose day equals the current day; OnGetAddCheckinRes calls
    /// ChaneScene on it, so Show must have run first.
    /// </summary>
    SignAweekControll m_signAweekControll;
    public GameObject OneFa;
    SevenSignCfg m_day;
    public SignSevenGetItem SignSevenGetItem;
    public SignAweekControll[] M_signControlls;
    NetworkManager m_net;
    int m_count = 0;
    internal override void Awake()
    {
        m_net = AppRoot.GetInstance<NetworkManager>();
        base.Awake();
    }

    public void Show(SevenSignRes obj)
    {
        // Without checkin data no cell is filled, and the current-day cell stays unset.
        if (obj.checkin != null)
        {
            int nowDay = obj.checkin.days_num;
            foreach (var sevenCfg in obj.cfg)
            {
                
                // days_num is 1-based, so day 1 uses index 0; a day outside 1 to the array length
                // throws.
                var t = M_signControlls[sevenCfg.Value.days_num - 1];
                t.Show(sevenCfg.Value, nowDay);   
                
                if (sevenCfg.Value.days_num == nowDay)
                {
                    m_signAweekControll = t;
                }
            }
        }
    }

    protected override void OnClose()
    {
        ShowMainUI();
        PlayerData.PopCompleted = true;
        base.OnClose();
    }

    public void BrtGetItem()
    {
        StartCoroutine(m_net.GetAddCheckin(OnGetAddCheckinRes));
    }

    private void OnGetAddCheckinRes(AddCheckinRes obj)
    {
        var showMap = new System.Collections.Generic.Dictionary<string, int>();
        System.Collections.Generic.Dictionary<string, int> ziyuan = new System.Collections.Generic.Dictionary<string, int>();
        int gold = obj.receve.gold;
        int food = obj.receve.wine;
        int ingot = obj.receve.gold_bond;

        if (gold > 0)
            ziyuan.Add("5500003", gold);

        if (food > 0)
            ziyuan.Add("5500002", food);

        if (ingot > 0)
            ziyuan.Add("5500001", ingot);

        // Each reward amount is negated before it is passed to PlayerData.Cost, e.g. 100 gold
        // gives Gold = -100.
        PlayerCost cost;
        cost = new PlayerCost()
        {
            Gold = -gold,
            Food = -food,
            Ingot = -ingot,
        };

        PlayerData.Cost(cost);

        SignSevenItem item = obj.receve.item;
        // An owned item has its count changed through PropCountChangeTo with the received count,
        // and an item not yet owned is added to the bag.
        if (item != null)
        {
            var prop = PlayerData.GetOnePropByCfgID(item.item_id);
            if (prop != null)
            {
                m_count = item.count;
                PlayerData.PropCountChangeTo(prop, m_count);
            }
            else
            {
                m_count = item.count;
                PlayerData.AddProp(new SerData.SerBagPropData[] { item });

            }

            showMap.Add(item.item_id, m_count);
        }



        // SignSevenGetItem shows a resource ahead of any item whenever ziyuan has entries.
        SignSevenGetItem.Show(showMap, ziyuan);

        m_signAweekControll.ChaneScene();

        // Invoke finds ShowGetItem by name, so renaming that method silently breaks the 0.5 second
        // delayed reveal.
        Invoke("ShowGetItem", 0.5f);

    }

    private void ShowGetItem()
    {
        OneFa.SetActive(true);
    }

    /// <summary>
    /// Button handler that runs the same close path as OnClose.
    /// </summary>
    public void BrtClose()
    {
        OnClose();
    }
}
