/*
 * Runs the daily sign-in popup. On first show the month's rewards are fetched into
 * PlayerData.AppDaySignData; Init then binds them to 20 day slots and asks the server how many
 * days are signed. OnGetDaySignSuccess masks those days and starts DoSign, which sends the sign
 * request after half a second unless a sign is already recorded. OnDaySignSuccess credits the
 * award, masks the next slot and plays an effect and a sound. m_count, the number of signed days,
 * doubles as the index of the next slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//签到
public class DailyMaster : PopUIPanel
{
    public GameObject GridGo;
    /// <summary>
    /// The cached slot components day01 to day20 under GridGo, built on the first Init and reused
    /// on later shows.
    /// </summary>
    private List<DailyDay> m_days;
    private UILabel m_iconNumber;
    public AudioSource Sound;

    public UILabel dayCount;
    public GameObject dailyEft;
    public GameObject eft;

    private List<SignAwardInfo> m_rewards;

    //签到过的次数
    private int m_count;
    private bool m_isSigned;

    private void Init()
    {
        // Rewards are indexed by slot, so the list needs at least 20 entries or ShowData throws.
        m_rewards = PlayerData.AppDaySignData.Rewards;
        if (m_days == null)
        {
            m_days = new List<DailyDay>();
            for (int i = 0; i < 20; i++)
            {
                // Names are zero-padded to two digits: i = 8 gives "day09", and i = 9 gives
                // "day10".
                string child = i < 9 ? "day0" + (i + 1) : "day" + (i + 1);
                m_days.Add(GridGo.GetChildComponent<DailyDay>(child));
            }
        }
        for (int i = 0; i < m_days.Count; i++)
        {
            m_days[i].ShowData(m_rewards[i]);
        }

        var net = AppRoot.GetInstance<NetworkManager>();
        StartCoroutine(net.GetDaySignInfo(OnGetDaySignSuccess));
    }

    private IEnumerator DoSign()
    {
        var rpm = AppRoot.GetInstance<RedPointManager>();
        // A SignRes of 1 shows the already-signed notice and sends no request.
        if (rpm.SignRes == 1)
        {
            var gui = AppRoot.GetInstance<GameUIManager>();
            gui.ShowWord("已经签到");
            yield break;
        }
        yield return new WaitForSeconds(0.5f);
        var net = AppRoot.GetInstance<NetworkManager>();
        StartCoroutine(net.DaySign(OnDaySignSuccess));
    }

    public override void OnUIShow(object[] args)
    {
        base.OnUIShow(args);

        // Rewards are fetched only when AppDaySignData is missing. Init then runs from
        // GetDaySignMonthInfoSuccess, and later shows reuse the cached rewards.
        if (PlayerData.AppDaySignData == null)
        {
            PlayerData.AppDaySignData = new AppDaySignData();
            var net = AppRoot.GetInstance<NetworkManager>();
            StartCoroutine(net.GetDaySignMonthInfo(GetDaySignMonthInfoSuccess));
        }
        else
        {
            Init();
        }
    }

    private void OnGetDaySignSuccess(DaySignInfoRes obj)
    {
        // When signMsg is null, m_count keeps its previous value, which is 0 on a new panel. It
        // must not exceed the 20 slots, or m_days[i] throws.
        if (obj.signMsg != null)
            m_count = obj.signMsg.Count;
        PlayerData.AppDaySignData.Count = m_count;
        UpdateDaysCountDes();

        for (int i = 0; i < m_count; i++)
        {
            m_days[i].ShowMask();
        }
        StartCoroutine(DoSign());
    }

    private void UpdateDaysCountDes()
    {
        dayCount.text = m_count.ToString();
    }

    //获取本月签到奖励信息
    private void GetDaySignMonthInfoSuccess(DaySignAllRewardsRes obj)
    {
        PlayerData.AppDaySignData.Rewards = obj.awards;
        Init();
    }

    protected override void OnClose()
    {
        base.OnClose();
        Gui.ShowMainUI();
        Destroy(eft);
    }

    private void OnDaySignSuccess(DaySignRes obj)
    {
        var rpm = AppRoot.GetInstance<RedPointManager>();
        rpm.BoolSignRed = false;
        PlayerCost cost;
        // Award amounts are negated before being passed to PlayerData.Cost, so an award of 100
        // gold is passed as Gold -100. gold_bond2 feeds Ingot.
        cost = new PlayerCost {Food = -obj.award.food, Gold = -obj.award.gold, Ingot = -obj.award.gold_bond2};
        PlayerData.Cost(cost);
        SerData.SerBagPropData bagitem = obj.award.bagItem;
        int includecount = obj.award.count;
        // A bag item is added and shown only when the award contains one, and its count goes to
        // the prop panel.
        if (bagitem != null)
        {
            GameData.BagPropData propdata = new GameData.BagPropData(bagitem);
            PlayerData.AddProp(new[] { bagitem });
            StartCoroutine(ShowGetPropPanel(propdata, includecount));
        }

        var gui = AppRoot.GetInstance<GameUIManager>();
        string successWord = Local.Get("DailyUI_SignSuccess");
        gui.ShowWord(successWord);
        // m_count is read before it is increased. After 3 earlier signs, slot index 3 (the fourth
        // day) is masked and m_count becomes 4.
        m_days[m_count].ShowMask();
        // The effect clone replaces the eft reference and is destroyed in OnClose.
        eft = Instantiate(dailyEft);
        eft.SetActive(true);
        eft.transform.position = m_days[m_count].transform.position;
        Sound.Play();
        m_count++;
        UpdateDaysCountDes();
        PlayerData.AppDaySignData.IsSign = true;
    }

    private IEnumerator ShowGetPropPanel(GameData.BagPropData item, int count = 0)
    {
        // The prop panel opens 1.5 seconds after the sign result is shown.
        yield return new WaitForSeconds(1.5f);
        var gui = AppRoot.GetInstance<GameUIManager>();
        gui.ShowGetPropPanel(item, null,null, string.Empty, string.Empty, count);
    }

    /// <summary>
    /// Returns today's day of the month as two digits; for example, 7 becomes "07".
    /// </summary>
    private string GetCurDay()
    {
        int day = DateTime.Now.Day;
        string dayStr = day.ToString();
        if (day < 10)
        {
            dayStr = "0" + dayStr;
        }
        return dayStr;
    }

    internal void OnSigniconClick(GameObject sender)
    {
        //点击
        var daydialye = sender.transform.parent.GetComponent<DailyDay>();
        // The clicked object's parent must be one of the cached slots. Otherwise IndexOf returns
        // -1 and m_rewards[-1] throws.
        int index = m_days.IndexOf(daydialye);
        var reward = m_rewards[index];
        // Type "3" is an item looked up in PropConfigItem. Types "0", "1" and "2" map to gold,
        // ingot and food, and any other type stays EmResPropType.None.
        if (reward.type == "3")
        {
            var itemdata = ConfigManager.GetConfig<PropConfigItem>(reward.item_id);
            GameData.ModelPropData data = new GameData.ModelPropData(reward.item_id, Convert.ToInt32(reward.num), 1);
            // Items with PropType 1 open the equipment tip; others open the sign mask with the
            // one-based day number, index + 1.
            if (itemdata.PropType == 1)
                Gui.ShowEquipTip(data, null,null, 0);
            else
                Gui.ShowDailymask(data,index + 1, this);//拿物品
        }
        else
        {
            EmResPropType type = EmResPropType.None;
            switch (reward.type)
            {
                case "0":
                    type = EmResPropType.Gold;
                    break;
                case "1":
                    type = EmResPropType.Ingot;
                    break;
                case "2":
                    type = EmResPropType.Food;
                    break;
            }
           GameData.ResPropData data = GameData.ResPropData.GenResProp(type, Convert.ToInt32(reward.num));
            Gui.ShowDailymask(data,index + 1,this);
        }
    }

    internal void OnDailuinfoClick(GameObject sender)
    {
        var praser = AppRoot.GetInstance<GameUIManager>();
        var localdes = string.Format(Local.Get("DailyUI_DesContent"), 24);
        praser.ShowConfirm(localdes, null, null);
    }
}


//签到弹出框
public class DialyMaskPanel : SUIMaskPanel
{
    public UISprite SpIcon;
    public UISprite SpFrame;
    public UILabel LbName;
    public UILabel GoldValue;
    public UILabel LbLimitLv;
    public UILabel LbLimitLvDes;
    public UILabel LbDes;
    public UILabel LbtypeDes;

    public void ShowInfo(GameData.IProp data, int index)
    {
        ShowData(data,index);
    }

    private void ShowData(GameData.IProp data, int index)
    {
        InitControls();
        var id = data.RealID;
        var itemdata = ConfigManager.GetConfig<PropConfigItem>(id);
        // IDs starting with "42000" get a fixed frame, and the rest get a frame named by grade. An
        // ID shorter than five characters makes Substring throw.
        if (itemdata.ID.Substring(0,5) == "42000")
            SpFrame.spriteName = "framepis";
        else
            SpFrame.spriteName = "frame" + itemdata.Grade;
        LbName.color = GameManager.GetPropColor(data.Grade);
        // Only prop "4999000" gets the player's sex appended to its icon name.
        if (itemdata.ID == "4999000")
            SpIcon.spriteName = itemdata.Icon + PlayerData.Sex;
        else
            SpIcon.spriteName = itemdata.Icon;
        LbtypeDes.text = itemdata.TypeDes;
        LbName.text = itemdata.Name;
        GoldValue.text = string.Format(Local.Get("Dialy_SignItemDes"), index);
        LbDes.text = itemdata.Des;
        LbLimitLv.text = itemdata.Level.ToString();
        // The level label turns green when the player's level meets the item's level and red
        // otherwise, and its description label takes the same color.
        LbLimitLv.color = PlayerData.Lv >= itemdata.Level ? Color.green : Color.red;
        LbLimitLvDes.color = LbLimitLv.color;
    }

    private void InitControls()
    {
        LbName.text = string.Empty;
        LbDes.text = string.Empty;
        GoldValue.text = string.Empty;
    }
}
