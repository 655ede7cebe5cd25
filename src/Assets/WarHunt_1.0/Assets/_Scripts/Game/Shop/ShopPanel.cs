/*
 * Runs the shop popup. A column of checkbox buttons on the left picks one of five item lists, and
 * each list is backed by a server tag. The matching list panel is then shown. A list's items come
 * from PlayerData.AppShopData if that tag was fetched before; otherwise a NetworkManager coroutine
 * fetches them, caches the reply there, and the reply is turned into ShopControl rows in the
 * list's grid. While a request is pending the panel's BoxCollider is enabled, and a three-second
 * Invoke of OpenBox switches it off as a fallback. Buying goes through yijianBuy, which hands the
 * chosen quantity back to YjTure; the purchase reply adds the bag item and deducts unit prices
 * times that quantity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// /商城面板
/// </summary>
public class ShopPanel : PopUIPanel
{
    /// <summary>
    /// Enabled only while a list request is outstanding; Awake switches it off, and both OpenBox
    /// and a list reply switch it off again.
    /// </summary>
    public BoxCollider M_box;
    public UILabel Lab_gold;
    /// <summary>
    /// Index 0..4 of the list being filled; it selects the isClicked slot and the grid in
    /// InitEquipItems, and is one less than the server tag id requested for it.
    /// </summary>
    private int m_nowChooseList = 0;//现在缓存的物品列表
    /// <summary>
    /// Indexed like m_nowChooseList and set once a list has been built from a successful reply; a
    /// set flag stops SetNowCheckGetShopList from requesting or rebuilding that list. Needs at
    /// least five entries.
    /// </summary>
    public bool[] isClicked;//选择过了（缓存）
    //控制左侧标签图片
    public UISprite[] LeftBtn_tags;
    //控制列表种类
    //推荐=0，道具，商城=1，礼包=3，时装=2，资源=4。
    //资源时装礼包都不显示的时候 只显示材料
    //材料是否有效，通过时间起止话定
    //资源默认为空    
    public GameObject shopControl;
    public UIPanel m_listOnePanel;
    public UIPanel m_listTwoPanel;
    public UIPanel m_listThreePanel;
    public UIPanel m_listFourPanel;
    public UIPanel m_listFivePanel;//列表 0~5
    /// <summary>
    /// Five labels indexed by the PanelType value; SetVisible recolours them to mark the selected
    /// one.
    /// </summary>
    public UILabel[] Lab_leftBtns;
    //材料
    public UIPanel m_szPanel;
    public GameObject m_szDescribePanel;

    #region Member
    UIGrid m_gridOne;
    UIGrid m_gridTwo;
    UIGrid m_gridThree;
    UIGrid m_gridFour;
    UIGrid m_gridFive;
    NetworkManager m_net = null;

    PanelType m_oldType;//老的类型 刷新用
    PanelType m_ftype;//最终用 正在选中的类型

    /// <summary>
    /// Holds a tag 1..5; reply callbacks compare against it so a reply for a tag the user has since
    /// left is dropped.
    /// </summary>
    int m_oldTagId;//最后一次缓存操作的的

    public ShopControl oldSp;//老的  加入背包时间  刷新UI用
    /// <summary>
    /// Row whose ids and prices the purchase request and its reply read.
    /// </summary>
    public ShopControl nowSp;//现在的 加入背包时间  刷新UI用

    public YijianViewPanel yijianBuy;//一键购买
    private int m_nowBuyCount = 0;

    #endregion

    #region properties
    public NetworkManager Network
    {
        // Fetched from AppRoot on first use and kept in m_net afterwards.
        get
        {
            if (m_net == null) m_net = AppRoot.GetInstance<NetworkManager>();
            return m_net;
        }
    }
    #endregion

    #region Unity/NGUI

    internal override void Awake()
    {
        base.Awake();
        M_box = GetComponent<BoxCollider>();
        M_box.enabled = false;
        m_oldType = PanelType.Daoju;
        // Each list panel needs a child named "grid" with a UIGrid; these grids parent the
        // instantiated item rows.
        m_gridOne = ObjectHelp.GetChildComponent<UIGrid>(m_listOnePanel.transform, "grid");
        m_gridTwo = ObjectHelp.GetChildComponent<UIGrid>(m_listTwoPanel.transform, "grid");
        m_gridThree = ObjectHelp.GetChildComponent<UIGrid>(m_listThreePanel.transform, "grid");
        m_gridFour = ObjectHelp.GetChildComponent<UIGrid>(m_listFourPanel.transform, "grid");
        m_gridFive = ObjectHelp.GetChildComponent<UIGrid>(m_listFivePanel.transform, "grid");
    }

    public override void OnUIShow(object[] args)
    {
        base.OnUIShow(args);
        // Refreshes the ingot balance every time the popup opens, and clears FromShop, which
        // OnClickCz sets before leaving for the VIP screen.
        Lab_gold.text = PlayerData.Ingot.ToString();
        FromShop = false;
    }
    #endregion



    #region Logic
    protected override void OnClose()
    {
        ShowMainUI();
        base.OnClose();
    }
    /// <summary>
    /// 商城面板种类，调用此函数产生的ui也要重把选择缓存传过来
    /// </summary>

    private void SetNowCheckGetShopList(int i)
    {
        // List index i maps to server tag i + 1, e.g. list 3 requests tag 4. A list already built
        // is left alone, since its rows are still in its grid.
        m_nowChooseList = i;
        if (!isClicked[i])
            GetShopListInfo(i + 1);//以前没点过=请求，以前点过了直接显示
    }

    private void SetVisible(PanelType childType)
    {
        // The order here fixes which panel each PanelType value shows: Libao (2) shows
        // m_listThreePanel and Shizhuang (3) shows m_listFourPanel.
        var children = new List<UIPanel>
        {
            m_listOnePanel,
            m_listTwoPanel,
            m_listThreePanel,
            m_listFourPanel,
            m_listFivePanel,
        };

        for (var i = 0; i < children.Count; i++)
        {
            children[i].gameObject.SetActive(i == (int)childType);
        }
        // Assumes five labels in Lab_leftBtns; the selected one turns white with a dark outline,
        // and the rest turn brown without an outline.
        for (int i = 0; i < 5; i++)
        {
            if (i == (int)childType)
            {
                Lab_leftBtns[i].color = new Color(1, 1, 1, 1);
                Lab_leftBtns[i].EftOutline = true;
                Lab_leftBtns[i].OutLineColor = new Color(0.36f, 0.2f, 0.17f);
            }
            else
            {
                Lab_leftBtns[i].color = new Color(0.55f, 0.33f, 0.18f, 1);
                Lab_leftBtns[i].EftOutline = false;
            }
        }
    }
    private void ShowPanel(PanelType type)
    {
        SetVisible(type);
        // Panel index and list index differ for two types. Libao shows panel 2 but fills list 3,
        // and Shizhuang shows panel 3 but fills list 2; InitEquipItems swaps the grids back so
        // each list lands in the visible panel.
        switch (type)
        {
            case PanelType.Tuijian:
                SetNowCheckGetShopList(0);
                break;
            case PanelType.Daoju:
                SetNowCheckGetShopList(1);
                break;
            case PanelType.Libao:
                SetNowCheckGetShopList(3);
                break;
            case PanelType.Shizhuang:
                SetNowCheckGetShopList(2);
                break;
            case PanelType.Ziyuan:
                SetNowCheckGetShopList(4);
                break;
            default:
                break;
        }
    }

    internal void OnOperationSelect(UICheckbox sender)
    {
        // Only the newly checked button is handled; an unchecked event does nothing.
        if (sender.isChecked)
        {
            // A name not listed here leaves m_ftype at its previous value, so the previous panel
            // is shown again.
            switch (sender.name)
            {
                case "btn_0":
                    m_ftype = PanelType.Tuijian;
                    break;
                case "btn_1":
                    m_ftype = PanelType.Daoju;
                    break;
                case "btn_2":
                    m_ftype = PanelType.Shizhuang;
                    break;
                case "btn_3":
                    m_ftype = PanelType.Libao;
                    break;
                case "btn_4":
                    m_ftype = PanelType.Shizhuang;
                    break;
                case "btn_5":
                    m_ftype = PanelType.Ziyuan;
                    break;
            }
            if (m_oldType != m_ftype)
            {
                m_oldType = m_ftype;
            }
            ShowPanel(m_ftype);
        }
    }
    #endregion

    #region Req
    /// <summary>
    /// Only fetches the tag badges; lists are loaded per tab through ShowPanel.
    /// </summary>
    void InitShopAllList()
    {
        GetShopTag();
    }
    void GetShopTag()
    {
        StartCoroutine(Network.GetShopTag(OnGetShopTagOneRes));
    }

    void OnGetShopTagOneRes(ShopTagsRes obj)
    {
        // Badges change only when state is 0; otherwise the left buttons keep their current
        // sprites.
        if (obj.state == 0)
        {
            SetShopTags(obj);
        }
    }

    void SetShopTags(ShopTagsRes obj)
    {
        if (obj.tags != null)
        {
            int length = obj.tags.Count;
            // Tag i drives LeftBtn_tags[i], so the reply must not carry more tags than there are
            // sprites.
            for (int i = 0; i < length; i++)
            {
                SetShopTagsPic(i, obj.tags[i].state);
            }
        }
    }

    void SetShopTagsPic(int i, string state)
    {
        // The sprite is re-enabled first so that only state "0" ends hidden; a state outside
        // "0".."4" keeps the previous sprite name visible.
        LeftBtn_tags[i].enabled = true;
        switch (state)
        {
            case "0":
                LeftBtn_tags[i].enabled = false;//无效 隐藏
                break;
            case "1":
                LeftBtn_tags[i].spriteName = "ts0";
                break;
            case "2":
                LeftBtn_tags[i].spriteName = "ts3";
                break;
            case "3":
                LeftBtn_tags[i].spriteName = "ts1";
                break;
            case "4":
                LeftBtn_tags[i].spriteName = "ts2";
                break;
        }
    }

    private void GetShopListInfo(int tag_id)
    {
        m_oldTagId = tag_id;//最后一次缓存操作的的
        // A cache hit is handled synchronously, with no collider lock or timer.
        if (PlayerData.AppShopData != null && PlayerData.AppShopData.ContainsKey(tag_id))
        {
            OnGetShopListOneRes(PlayerData.AppShopData[tag_id]);
        }
        else
        {
            switch (tag_id)
            {
                case 1: //装备
                    // Each branch locks input with the collider, starts the three-second fallback
                    // and requests its tag. The callback checks m_oldTagId so that a late reply is
                    // ignored if another tag was requested meanwhile. A tag outside 1..5 does
                    // nothing.
                    M_box.enabled = true;
                    Invoke("OpenBox", 3);
                    StartCoroutine(Network.GetShopEquipList(res => { if (m_oldTagId == 1) OnGetShopListOneRes(res); }, 1));
                    break;
                case 2: //技能
                    M_box.enabled = true;
                    Invoke("OpenBox", 3);
                    StartCoroutine(Network.GetShopEquipList(res => { if (m_oldTagId == 2) OnGetShopListOneRes(res); }, 2));
                    break;
                case 3: //材料
                    M_box.enabled = true;
                    Invoke("OpenBox", 3);
                    StartCoroutine(Network.GetShopEquipList(res => { if (m_oldTagId == 3) OnGetShopListOneRes(res); }, 3));
                    break;
                case 4: //礼包
                    M_box.enabled = true;
                    Invoke("OpenBox", 3);
                    StartCoroutine(Network.GetShopEquipList(res => { if (m_oldTagId == 4) OnGetShopListOneRes(res); }, 4));
                    break;
                case 5: //资源
                    M_box.enabled = true;
                    Invoke("OpenBox", 3);
                    StartCoroutine(Network.GetShopEquipList(res => { if (m_oldTagId == 5) OnGetShopListOneRes(res); }, 5));
                    break;
            }
        }
    }

    void OpenBox()
    {
        M_box.enabled = false;
    }

    private void OnGetShopListOneRes(ShopEquipRes obj)
    {
        // Stores the reply under m_oldTagId before checking its state and keeps only the first
        // reply per tag. Later visits to that tag, even from a new panel instance, read this cache
        // instead of the network.
        if (PlayerData.AppShopData == null)
        {
            PlayerData.AppShopData = new Dictionary<int, ShopEquipRes>();
            PlayerData.AppShopData.Add(m_oldTagId, obj);
        }
        else if (!PlayerData.AppShopData.ContainsKey(m_oldTagId))
        {
            PlayerData.AppShopData.Add(m_oldTagId, obj);
        }
        // Cancels the fallback timer so it can't fire after a later request has locked the
        // collider again.
        if (IsInvoking("OpenBox"))
            CancelInvoke("OpenBox");
        M_box.enabled = false;
        Debug.Log("OnGetShopListRes");
        if (obj.state == 0)
        {
            // Marked only on success, so after a failed reply the next visit to this tab goes
            // through GetShopListInfo again.
            isClicked[m_nowChooseList] = true;
            InitEquipItems(obj);
        }
    }

    private void InitEquipItems(ShopEquipRes obj)
    {
        if (obj.shopItems == null) { return; }
        UIGrid grid;
        // List 2 fills m_gridFour and list 3 fills m_gridThree, matching the panels SetVisible
        // shows for Shizhuang and Libao.
        switch (m_nowChooseList)
        {
            case 0:
                grid = m_gridOne;
                break;
            case 1:
                grid = m_gridTwo;
                break;
            case 2:
                grid = m_gridFour;
                break;
            case 3:
                grid = m_gridThree;
                break;
            case 4:
                grid = m_gridFive;
                break;
            default:
                return;
        }
        int listCount = obj.shopItems.Count;
        foreach (var pair in obj.shopItems)
        {
            var itemObject = (GameObject)Instantiate(shopControl);
            itemObject.transform.parent = grid.transform;
            itemObject.transform.localScale = Vector3.one;
            itemObject.transform.localPosition = Vector3.zero;
            // Reposition runs after each row is added; the new row is then moved -1 on its local
            // z.
            grid.Reposition();
            itemObject.transform.localPosition += new Vector3(0, 0, -1);
            // Rooting the checkbox at the grid makes all rows of one list act as one radio group.
            itemObject.GetComponent<UICheckbox>().radioButtonRoot = grid.transform;
            var itemControl = itemObject.GetComponent<ShopControl>();
            var shopItem = pair.Value;

            itemControl.SetShopEquipInfo(shopItem.shop_id, shopItem.tag_id, shopItem.name, shopItem.info, shopItem.des, shopItem.start_year, shopItem.start_month, shopItem.start_day, shopItem.start_hour, shopItem.end_year, shopItem.end_month, shopItem.end_day, shopItem.end_hour, shopItem.gold_bond, shopItem.tokens, shopItem.gold, shopItem.type, shopItem.item_id, shopItem.item_count, shopItem.state);
            
            itemControl.updateUiInfo(false);
            var forwardEvents = itemObject.GetComponent<UIForwardEvents>();
            // The row, its buy button and its icon all forward their events to the grid's parent
            // object.
            forwardEvents.target = grid.transform.parent.gameObject;

            UIForwardEvents tsicon = ObjectHelp.GetChildComponent<UIForwardEvents>(itemObject, "btn_buy");
            tsicon.target = grid.transform.parent.gameObject;

            UIForwardEvents tsicon2 = ObjectHelp.GetChildComponent<UIForwardEvents>(itemObject, "spr_icon");
            tsicon2.target = grid.transform.parent.gameObject;
          
            //接收ui事件
            UIButtonMessage uibutton = ObjectHelp.GetChildComponent<UIButtonMessage>(itemObject, "btn_buy");
             // Button messages from the buy button and the icon go to this panel. The handlers
             // here treat the sender as a direct child of the row and read the ShopControl from
             // its parent.
             uibutton.target = gameObject;

             UIButtonMessage uiicon = ObjectHelp.GetChildComponent<UIButtonMessage>(itemObject, "spr_icon");
             uiicon.target = gameObject;
        }
    }
    #endregion

    #region UI事件
    public void OnClickItem(ShopControl temp_sp)
    {
     
        nowSp = temp_sp;
    }
    //查看大图
    public void OnClickIcon(GameObject sender)
    {
        Debug.Log("icon");
        var temp_sp = sender.GetComponent<UISprite>();
        // The icon's sprite name must parse as an integer prop config id; Int32.Parse throws
        // otherwise.
        var cfg = ConfigManager.GetConfig<PropConfigItem>(System.Int32.Parse(temp_sp.spriteName));
        var tempshop = sender.transform.parent.GetComponent<ShopControl>();
        GameData.ModelPropData model = new GameData.ModelPropData(tempshop.m_item_id, Convert.ToInt32(tempshop.m_item_count), cfg.Grade);
        Gui.ShowPropTip(model, null, null, false, string.Empty);
        // Also checks the row, so viewing an icon makes it the selected item.
        sender.transform.parent.GetComponent<UICheckbox>().OnClick();
    }
    //一键购买
    public void OnClickBuy(GameObject sender)
    {
        nowSp = sender.transform.parent.GetComponent<ShopControl>();


        // m_item_id is parsed to look up the prop config, whose Overlayable value caps the
        // quantity yijianBuy offers.
        var cfg = ConfigManager.GetConfig<PropConfigItem>(System.Int32.Parse(nowSp.m_item_id));


        yijianBuy.gameObject.SetActive(true);
        yijianBuy.Show(nowSp, cfg.Overlayable);//最大堆叠数
        sender.transform.parent.GetComponent<UICheckbox>().OnClick();
    }
    //立即购买

    void ConfirmBuy()
    {
        Debug.Log("ConfirmBuy");
        StartCoroutine(Network.GetbuyShopItem(OnGetbuyShopItemRes, int.Parse(nowSp.m_shop_id),int.Parse(nowSp.m_tag_id), m_nowBuyCount));//服务器消耗
    }

    //一键购买
    public void YjTure(Dictionary<string,string> dic, int nowbuycount)
    {
      
        // The quantity must be stored before ConfirmBuy, which sends it; the reply handler reads
        // it again for the cost.
        m_nowBuyCount = nowbuycount;
        ConfirmBuy();
    }

    private void OnGetbuyShopItemRes(BuyShopRes obj)
    {
        GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
        gm.ShowWord("购买成功", new Vector3(0f, 140, 0), new Vector3(0, 200, 0), Color.green);
        //加入背包
        #region 加入背包
        if (obj.bagItem != null)
        {
            PlayerData.AddProp(new[] { obj.bagItem });
        }
        #endregion
        #region 扣钱

        // Each cost is the row's unit price times the bought quantity, e.g. m_gold_bond "30" with
        // 5 bought gives Ingot 150. nowSp and m_nowBuyCount are read when the reply arrives, not
        // when the request was sent.
        var consume = new PlayerCost();
        {
            consume.Gold = System.Convert.ToInt32(nowSp.m_gold) * m_nowBuyCount;
            consume.Ingot = System.Convert.ToInt32(nowSp.m_gold_bond) * m_nowBuyCount;
            consume.Honor = System.Convert.ToInt32(nowSp.m_tokens) * m_nowBuyCount;
        }
        PlayerData.Cost(consume);
        Lab_gold.text = PlayerData.Ingot.ToString();
        #endregion
    }

    //查看充值
    public static bool FromShop = false;
    public void OnClickCz()
    {
        Debug.Log("OnClickCz");
        FromShop = true;
        GameUIManager.Show(EmMainUIBtnFuncType.VipUi);
    }

    
    #endregion

    #region Nested Types

    /// <summary>
    /// Values double as panel indexes in SetVisible; Cailiao and Kong share the values 3 and 4 with
    /// Shizhuang and Ziyuan.
    /// </summary>
    private enum PanelType
    {
        Tuijian = 0,
        Daoju = 1,
        Libao = 2,
        Shizhuang = 3,
        Ziyuan = 4,
        Cailiao = 3,
        Kong = 4,
    }

    #endregion
}
