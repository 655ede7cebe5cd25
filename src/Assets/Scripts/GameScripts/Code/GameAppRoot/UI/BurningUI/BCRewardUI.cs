/*
 * Box-reward popup with three face-down cards. Show fills two currency labels from the reward row
 * of the stage before the current one. The first card click asks the server for the reward. The
 * reply adds the item to the bag, records the stage in fetch_info, flips the chosen card to the
 * real item, and fills the other cards with random items from the same row. Closing sends Init to
 * the map object so it repaints.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoxContrl : PopUIPanel
{
    public GameObject box1;
    public GameObject box2;
    public GameObject box3;
    public GameObject bx;
    public GameObject m_centerBg;
    public GameObject m_leftBg;
    public GameObject m_rightBg;
    public GameObject item1;
    public GameObject item2;
    public GameObject item3;
    public UILabel Lable1;
    public UILabel Lable2;
    public List<GameObject> Sprite;
    public BcPriceUI[] m_bcPrice;
    /// <summary>
    /// The card the player clicked, kept until the server reply so it can be animated then.
    /// </summary>
    private GameObject SelectObj;
    private SerData.BurningPriceData m_bcd;
    private GameObject SendObj;
    /// <summary>
    /// Set on the first click and never cleared in this class, so later clicks send no further
    /// requests.
    /// </summary>
    private bool IsClick;
    /// <summary>
    /// Decoy pool: InitPriceData appends two entries and SetOtherPrice removes each one it uses.
    /// </summary>
    private List<PriceData> prices = new List<PriceData>();

    /// <summary>
    /// Reads the row keyed by index - 1. Lable2 gets the row's Gold times PlayerData.Lv, and Lable1
    /// gets its Food. Onbtn later parses Lable2. Example: Gold 50 at level 20 gives "1000".
    /// </summary>
    public void Show(GameObject obj)
    {
        SendObj = obj;
        BattleManager mn = AppRoot.GetInstance<BattleManager>();
        RewardConfigItem item = ConfigManager.GetConfig<RewardConfigItem>(mn.BurningInfo.index - 1);
        string forage = (item.Gold * PlayerData.Lv).ToString();
        string gold = item.Food.ToString();
        InLable(gold, forage);
    }

    public class PriceData
    {
        public string IconId;
        public string Quality;
        public string Count;
        public string Name;
    }

    /// <summary>
    /// The Sprite objects are hidden and the fetch is started only on the first click.
    /// </summary>
    public void OnClick(GameObject sender)
    {
        if (!IsClick)
        {
            SelectObj = sender;
            NetworkManager net = AppRoot.GetInstance<NetworkManager>();
            BattleManager mn = AppRoot.GetInstance<BattleManager>();
            foreach(GameObject obj in Sprite)
            {
                obj.SetActive(false);
            }
            StartCoroutine(net.FetchReward(mn.BurningInfo.index - 1, OnGetRewardInfo));
        }
        IsClick = true;
    }
    /// <summary>
    /// Adds the first returned item to the bag and records key index-1 in fetch_info. The
    /// dictionary is created when missing, since a reset nulls it. Dictionary.Add throws if the key
    /// already exists.
    /// </summary>
    private void OnGetRewardInfo(SerData.BurningPriceData obj)
    {
        m_bcd = obj;

        PlayerData.AddProp(new SerData.SerBagPropData[] { obj.items[0] });
        BattleManager mn = AppRoot.GetInstance<BattleManager>();
        if (mn.BurningInfo.fetch_info == null)
        {
            mn.BurningInfo.fetch_info = new Dictionary<string, int>();
        }
        mn.BurningInfo.fetch_info.Add((mn.BurningInfo.index - 1).ToString(), 1);
        Rotate(SelectObj);
        StartCoroutine(WaitRotate());
    }
    /// <summary>
    /// Maps card names to slots: Left 0, Center 1, Right 2. The clicked card shrinks to 0 on x over
    /// 0.5s, its box is hidden, and its background sprite is swapped and grown back after 0.3s. The
    /// real reward goes in the chosen slot and decoys go in the others.
    /// </summary>
    public void Rotate(GameObject sender)
    {
        iTween.ScaleTo(sender, iTween.Hash("x", 0, "islocal", true, "time", 0.5));
        int idx = 0;
        switch (sender.name)
        {
            case "Center":
                box2.SetActive(false);
                idx = 1;
                UISprite bgCenter = ObjectHelp.GetChildComponent<UISprite>(m_centerBg,"CenterBg");
                bgCenter.spriteName = "1_0011_5";
                SetPriceData(idx);
                iTween.ScaleTo(m_centerBg, iTween.Hash("x", 1, "delay", 0.3f, "islocal", true, "time", 0.3));
                break;
            case "Left":
                box1.SetActive(false);
                UISprite bgLeft = ObjectHelp.GetChildComponent<UISprite>(m_leftBg, "LeftBg");
                bgLeft.spriteName = "1_0011_5";
                SetPriceData(idx);
                iTween.ScaleTo(m_leftBg, iTween.Hash("x", 1, "delay", 0.3f, "islocal", true, "time", 0.3));
                break;
            case "Right":
                box3.SetActive(false);
                idx = 2;
                UISprite bgRight = ObjectHelp.GetChildComponent<UISprite>(m_rightBg, "RightBg");
                bgRight.spriteName = "1_0011_5";
                SetPriceData(idx);
                iTween.ScaleTo(m_rightBg, iTween.Hash("x", 1, "delay", 0.3f, "islocal", true, "time", 0.3));
                break;
            default:
                break;
        }
        SetOtherPrice(idx);
    }

    /// <summary>
    /// Fills every slot except idx with a random pool entry and removes it, so no decoy repeats.
    /// Three slots need two entries, which InitPriceData supplies. Example: idx 1 fills slots 0 and
    /// 2.
    /// </summary>
    private void SetOtherPrice(int idx)
    {
        InitPriceData();
        for (int i = 0; i != m_bcPrice.Length; ++i)
        {
            if (i != idx)
            {
                int index = Random.Range(0, prices.Count);
                string itemId = prices[index].IconId;
                PropConfigItem pService = ConfigManager.GetConfig<PropConfigItem>(itemId);
                string name = pService.Name;
                m_bcPrice[i].SetData(name, pService.Icon, prices[index].Quality, prices[index].Count);
                print("Price Itme: " + prices[index].IconId);
                prices.RemoveAt(index);
            }
        }
    }

    private void InitPriceData()
    {
        BattleManager mn = AppRoot.GetInstance<BattleManager>();
        RewardConfigItem item = ConfigManager.GetConfig<RewardConfigItem>(mn.BurningInfo.index - 1);
        // Random.Range on ints excludes its upper bound, so this first decoy comes from items 1, 2
        // or 3.
        int idx = Random.Range(0, 3);
        PriceData p1 = new PriceData();
        PriceData p2 = new PriceData();
        switch (idx)
        {
            case 0:
                p1.IconId = item.ItemID1;
                p1.Quality = item.Quality1;
                p1.Count = item.Count1;
                break;
            case 1:
                p1.IconId = item.ItemID2;
                p1.Quality = item.Quality2;
                p1.Count = item.Count2;
                break;
            case 2:
                p1.IconId = item.ItemID3;
                p1.Quality = item.Quality3;
                p1.Count = item.Count3;
                break;
        }
        prices.Add(p1);

        // The second decoy is drawn from 3 through 9, so item 3 can appear in both picks.
        idx = Random.Range(3, 10);
        switch (idx)
        {
            case 3:
                p2.IconId = item.ItemID3;
                p2.Quality = item.Quality3;
                p2.Count = item.Count3;
                break;
            case 4:
                p2.IconId = item.ItemID4;
                p2.Quality = item.Quality4;
                p2.Count = item.Count4;
                break;
            case 5:
                p2.IconId = item.ItemID5;
                p2.Quality = item.Quality5;
                p2.Count = item.Count5;
                break;
            case 6:
                p2.IconId = item.ItemID6;
                p2.Quality = item.Quality6;
                p2.Count = item.Count6;
                break;
            case 7:
                p2.IconId = item.ItemID7;
                p2.Quality = item.Quality7;
                p2.Count = item.Count7;
                break;
            case 8:
                p2.IconId = item.ItemID8;
                p2.Quality = item.Quality8;
                p2.Count = item.Count8;
                break;
            case 9:
                p2.IconId = item.ItemID9;
                p2.Quality = item.Quality9;
                p2.Count = item.Count9;
                break;
            case 10:
                p2.IconId = item.ItemID10;
                p2.Quality = item.Quality10;
                p2.Count = item.Count10;
                break;
        }
        prices.Add(p2);
    }

    /// <summary>
    /// Real reward: the first returned item id is looked up in PropConfigItem. Quality comes from
    /// its Grade and the count from itemsCount[0].
    /// </summary>
    private void SetPriceData(int idx)
    {
        string id = m_bcd.items[0].item_id;
        PropConfigItem item = ConfigManager.GetConfig<PropConfigItem>(id);
        string qua = item.Grade.ToString();
        string name = item.Name;
        string count = m_bcd.itemsCount[0].ToString();
        m_bcPrice[idx].SetData(name, item.Icon, qua, count);
    }

    public void InLable(string m_forag, string m_gold)
    {
        Lable1.text = m_forag;
        Lable2.text = m_gold;
    }

    /// <summary>
    /// After 0.2s, each child of bx with non-zero x scale shrinks to 0, except the three
    /// backgrounds. Each child already at 0 grows back to 1 after a one-second delay. Finally all
    /// three boxes are hidden.
    /// </summary>
    public IEnumerator WaitRotate()
    {
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < bx.transform.childCount; i++)
        {
            GameObject go = bx.transform.GetChild(i).gameObject;
            if (go.transform.localScale.x != 0)
            {
                if (go.name != "CenterBg" && go.name != "LeftBg" & go.name != "RightBg")
                {
                    iTween.ScaleTo(go, iTween.Hash("x", 0, "delay", 0.3f, "islocal", true, "time", 0.1));
                }
            }
            else
            {
                iTween.ScaleTo(go, iTween.Hash("x", 1, "delay", 1, "islocal", true, "time", 0.2));
            }
        }
        box1.SetActive(false);
        box2.SetActive(false);
        box3.SetActive(false);
    }

    /// <summary>
    /// Sends Init to the object given to Show, so boxes and towns repaint with the new fetch_info.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();
        SendObj.SendMessage("Init");
    }

    /// <summary>
    /// Parses Lable2 as an int, which throws on non-numeric text. It then passes Gold = -value to
    /// PlayerData.Cost and closes.
    /// </summary>
    public void Onbtn()
    {
        int gold = int.Parse(Lable2.text);
        var cost = new PlayerCost
        {
            Gold = -gold,
        };
        PlayerData.Cost(cost);
        Close();
    }
}//end class
