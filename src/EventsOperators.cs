/*
 * Shows a pop-up of operator events with up to four tabs: level rewards, server-opening login-day
 * rewards, activity missions, and timed energy claims. Which tabs appear is read from flags in
 * LocalStoreData. The first time a tab is opened, its config JSON and the shared "type1_4"
 * progress JSON are read from the same store and turned into reward rows. Claim buttons in those
 * rows send a network request. On a reply the handler records the claim in "type1_4", credits the
 * player and swaps the button for its claimed marker. Red-point sprites are refreshed from
 * RedPointManager after every claim and when the panel opens.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using LitJson;
using GameData;
using LingKingLib;

public class EventsOperators : PopUIPanel
{
    /// <summary>
    /// Tab identity. The numeric value is the index into IsClick. The value plus one is the suffix
    /// of the "BussinessData" store key and the type sent with a reward request. For example, ItemB
    /// is 1, so it reads "BussinessData2" and requests type 2.
    /// </summary>
    internal enum ItemType
    {
        ItemA = 0,
        ItemB = 1,
        ItemC = 2,
        ItemD = 3
    }
    //红点提醒寻找的标志
    public UISprite[] Spr_redPoints;

    //奖励预制体
    public GameObject Perfab1;         //1 2 体力
    /// <summary>
    /// Perfab1 rows carry OperatorControll1 and fill RowGrid1 and RowGrid2. Perfab2 rows carry
    /// OperatorControll2 and fill RowGrid3.
    /// </summary>
    public GameObject Perfab2;         //3 活动

    //领取体力后界面点击
    public bool[] IsClick;

    //4个左侧按钮
    public Transform[] M_LeftBtn;

    /// <summary>
    /// Set to a different title sprite for each tab in OnOperationSelect.
    /// </summary>
    public UISprite Spr_title;

    //时间
    public UILabel Lab_time;

    /// <summary>
    /// Header shown for the three reward tabs and hidden for the energy tab.
    /// </summary>
    public GameObject Top;

    //领取体力按钮
    public GameObject[] Btn_energy;

    //时段
    public UILabel lab_energyDes1;

    //领取按钮的精灵
    public UISprite Spr_energy;

    //网络
    private NetworkManager m_net;

    //Grid
    public UIGrid RowGrid1;
    /// <summary>
    /// The grids hold the built rows for ItemA, ItemB and ItemC in that order. The energy tab
    /// builds no rows, so RowGrid4 is not repositioned.
    /// </summary>
    public UIGrid RowGrid2;
    public UIGrid RowGrid3;
    public UIGrid RowGrid4;


    /// <summary>
    /// Exactly one of these four tab bodies is active at a time. OnOperationSelect switches them.
    /// </summary>
    public GameObject TabBar_item1;
    public GameObject TabBar_item2;
    public GameObject TabBar_item3;
    public GameObject TabBar_item4;

    /// <summary>
    /// The reward tabs hide entry 0 and show entry 1. The energy tab leaves these untouched and
    /// hides their parent, Top.
    /// </summary>
    public GameObject[] Top_Child;


    //状态
    ItemType m_ftype = ItemType.ItemA;

    //记录领取体力按钮选中
    private GameObject Last_sender;

    /// <summary>
    /// Config of the row whose claim request is in flight. OnClickBtnLingqu sets it and
    /// OnGetBussinessRewardRes reads it, so it always refers to the latest click.
    /// </summary>
    private BussinessInfoConfig Last_BsInfo;

    /// <summary>
    /// Name of the energy button last pressed. "0" means the first daily window; any other name
    /// means the second. The reply handler uses it to know which button pair to swap.
    /// </summary>
    private string Energy_name;

    #region Mono

    /// <summary>
    /// The network manager is fetched once here because both claim paths start coroutines on it.
    /// </summary>
    internal override void Awake()
    {
        base.Awake();
        m_net = AppRoot.GetInstance<NetworkManager>();
    }

    //打开界面
    public override void OnUIShow(object[] args)
    {
        // Reset before the base show so that any selection handling during SetShow starts from the
        // first tab type.
        m_ftype = ItemType.ItemA;
        base.OnUIShow(args);
        // Red points are refreshed after the tabs are enabled, so the sprites reflect the current
        // RedPointManager state.
        SetShow();

        ShuaxinRedPoint();
    }

    //显示4个选中按钮  0开服  1冲击  2活动  3体力
    void SetShow()
    {
        //向LocalStoreData请求数据 
        for (int i = 1; i < 5; i++)
        {
            // The stored flag index and the button index differ for the first two entries. Flag 2
            // enables button 0, flag 1 enables button 1, and flags 3 and 4 enable buttons 2 and 3.
            // This method only turns buttons on and never hides a button that is already active.
            if (LocalStoreData.SOperator.GetInt("type" + i) == 1)
            {
                if (i == 2)
                {
                    M_LeftBtn[0].gameObject.SetActive(true);
                }
                else if (i == 1)
                {
                    M_LeftBtn[1].gameObject.SetActive(true);
                }
                else
                {
                    M_LeftBtn[i - 1].gameObject.SetActive(true);
                }
                        
            }
        }


        // Checks the first visible button in left-to-right order, so the panel opens on a tab that
        // actually exists.
        for (int i = 0; i < 4; i++)
        {
            if (M_LeftBtn[i].gameObject.activeSelf)
            {
                M_LeftBtn[i].GetComponent<UICheckbox>().isChecked = true;
                break;
            }
        }    
       
    }


    //界面关闭响应
    protected override void OnClose()
    {
        // Red points are recomputed before the panel closes, so the main UI shows up-to-date
        // flags.
        RedPointManager redM = AppRoot.GetInstance<RedPointManager>();
        redM.CheckOperatorRed();
        base.OnClose();
        Gui.ShowMainUI();
        Debug.Log("关闭运营活动界面");
    }

    #endregion


    #region 状态

    //选择菜单
    internal void OnOperationSelect(UICheckbox sender)
    {
        // Checkbox groups also report the button being unchecked. Only the newly checked one
        // rebuilds state.
        if (sender.isChecked)
        {
            switch (sender.name)
            {
                // The checkbox name does not match the enum order. "1" selects ItemA, "0" selects
                // ItemB, and "2" and "3" select ItemC and ItemD. m_ftype must be set before
                // ShowLab_time, because that method reads it.
                case "1":
                    Debug.Log("冲击奖励");
                    m_ftype = ItemType.ItemA;
                    ShowLab_time("1");
                    Top.SetActive(true);
                    Top_Child[0].SetActive(false);
                    Top_Child[1].SetActive(true);

                    Spr_title.enabled = true;
                    Spr_title.spriteName = "title02";

                    TabBar_item1.SetActive(true);
                    TabBar_item2.SetActive(false);
                    TabBar_item3.SetActive(false);
                    TabBar_item4.SetActive(false);
                    break;
                case "0":
                    Debug.Log("开服奖励");
                    m_ftype = ItemType.ItemB;
                    ShowLab_time("2");
                    Top.SetActive(true);
                    Top_Child[0].SetActive(false);
                    Top_Child[1].SetActive(true);

                    Spr_title.enabled = true;
                    Spr_title.spriteName = "title04";

                    TabBar_item1.SetActive(false);
                    TabBar_item2.SetActive(true);
                    TabBar_item3.SetActive(false);
                    TabBar_item4.SetActive(false);
                    break;
                case "2":
                    Debug.Log("活动奖励");
                    m_ftype = ItemType.ItemC;
                    ShowLab_time("3");
                    Top.SetActive(true);
                    Top_Child[0].SetActive(false);
                    Top_Child[1].SetActive(true);

                    Spr_title.enabled = true;
                    Spr_title.spriteName = "title01";

                    TabBar_item1.SetActive(false);
                    TabBar_item2.SetActive(false);
                    TabBar_item3.SetActive(true);
                    TabBar_item4.SetActive(false);
                    break;
                // The energy tab has no end time or header, so Top is hidden, but ShowLab_time
                // still builds its claim buttons on first entry.
                case "3":
                    Debug.Log("领取体力");
                    m_ftype = ItemType.ItemD;
                    ShowLab_time("4");
                    Top.SetActive(false);

                    Spr_title.enabled = true;
                    Spr_title.spriteName = "title03";

                    TabBar_item1.SetActive(false);
                    TabBar_item2.SetActive(false);
                    TabBar_item3.SetActive(false);
                    TabBar_item4.SetActive(true);
                    break;
                default:
                    break;
            }

        }


    }

    //当点击第一次时显示时间
    void ShowLab_time(string str)
    {
        // This method is both the first-build trigger and the end-time refresher. It runs only
        // when a tab is selected.
        int tag = (int)m_ftype;
        Debug.Log((int)m_ftype);
        // On the first visit both stored JSON blobs must be present. If either key is missing,
        // nothing is built and IsClick stays false, so the next visit tries again.
        if (!IsClick[tag])
        {
            //基本信息
            if (LocalStoreData.SOperator.HasKey("BussinessData" + (tag + 1)))
            {
                string str2 = LocalStoreData.SOperator.GetString("BussinessData" + (tag + 1));
                ConfigBussinessDataRes obj = JsonMapper.ToObject<ConfigBussinessDataRes>(str2, true);
                //完成信息
                if (LocalStoreData.SOperator.HasKey("type1_4"))
                {
                    string str3 = LocalStoreData.SOperator.GetString("type1_4");
                    BussinessInfoRes obj2 = JsonMapper.ToObject<BussinessInfoRes>(str3, true);
                    OnGetBussinessDataRes(obj, obj2);
                }
            }

        }
        else if (LocalStoreData.SOperator.HasKey("BussinessData" + (tag + 1)))
        {
            // On later visits only the end-time label is refreshed. The rows built earlier stay in
            // their grids.
            ConfigBussinessDataRes obj = JsonMapper.ToObject<ConfigBussinessDataRes>(LocalStoreData.SOperator.GetString("BussinessData" + (tag + 1)), true);
            if (obj.infos != null)
            {
                Lab_time.text = obj.infos.endTime != null ? "结束时间:" + obj.infos.endTime.Split(' ')[0] : "永久开放";
            }
        }

    }

    /// <summary>
    /// Yielding a plain value waits one frame. Rows instantiated this frame are then laid out
    /// together by each grid.
    /// </summary>
    IEnumerator Reposition()
    {
        // The one-frame wait means Reposition must be started after all rows of the build are
        // parented.
        yield return 1;
        RowGrid1.Reposition();
        RowGrid2.Reposition();
        RowGrid3.Reposition();
    }

    #endregion

    #region 数据显示

    //显示物品
    void OnGetBussinessDataRes(ConfigBussinessDataRes obj, BussinessInfoRes obj2)
    {
        //按照数据对ui进行赋值
        if (obj.infos != null)
        {
            if (obj.infos.endTime != null)
            {
                string[] times = obj.infos.endTime.Split(' ');
                Lab_time.text = "结束时间:" + times[0];
            }
            else
            {
                Lab_time.text = "永久开放";
            }
        }
        // Marking the tab as built here stops ShowLab_time from instantiating the rows a second
        // time.
        IsClick[(int)m_ftype] = true;

        int tag = (int)m_ftype;
      
        // Cases 0 and 1 build the same kind of row and differ only in the target grid. Case 2 uses
        // the single-reward prefab. Case 3 builds no rows and only sets the energy buttons.
        switch (tag)
        {
            case 0:               //冲击
                if (obj.config != null)
                {
                    //加预制
                    foreach (KeyValuePair<string, BussinessInfoConfig> tmp in obj.config)
                    {
                        // The grid's parent is the scroll container. Forwarding row events to it
                        // lets dragging on a row scroll the list.
                        GameObject forScroll = RowGrid1.transform.parent.gameObject;
                        GameObject itemObj = (GameObject)GameObject.Instantiate(Perfab1);
                        itemObj.transform.parent = RowGrid1.transform;
                        itemObj.transform.localScale = Vector3.one;
                        itemObj.transform.localPosition = new Vector3(0, 0, 0);


                        // The row is named with its bussiness_id before Show is called.
                        // OperatorControll1 looks up claimed level rewards by this name, and
                        // OnClickBtnLingqu sends it as the reward id.
                        itemObj.name = tmp.Value.bussiness_id.ToString();
                        OperatorControll1 oprl1 = itemObj.GetComponent<OperatorControll1>();
                        // The reward is looked up by reward_id converted to a string, so each
                        // config entry needs a matching entry in obj.rewards.
                        oprl1.Show(tmp.Value, obj.rewards[tmp.Value.reward_id.ToString()], obj2);

                        //事物传递
                        oprl1.M_ufe.target = forScroll;
                        UIButtonMessage btnMessage = oprl1.M_ufe.GetComponent<UIButtonMessage>();
                        btnMessage.target = gameObject;
                        btnMessage.functionName = "OnClickBtnLingqu";
                        // Reward icons inside the row forward their events too, so dragging on an
                        // icon also scrolls.
                        foreach (OperatorItem child in oprl1.M_Items)
                        {
                            child.transform.GetComponent<UIForwardEvents>().target = forScroll;
                        }

                    }

                }
                break;
            case 1:
                if (obj.config != null)
                {
                    foreach (KeyValuePair<string, BussinessInfoConfig> tmp in obj.config)
                    {
                        GameObject forScroll = RowGrid2.transform.parent.gameObject;
                        GameObject itemObj = (GameObject)GameObject.Instantiate(Perfab1);
                        itemObj.transform.parent = RowGrid2.transform;
                        itemObj.transform.localScale = Vector3.one;
                        itemObj.transform.localPosition = new Vector3(0, 0, 0);

                        itemObj.name = tmp.Value.bussiness_id.ToString();
                        OperatorControll1 oprl1 = itemObj.GetComponent<OperatorControll1>();
                        oprl1.Show(tmp.Value, obj.rewards[tmp.Value.reward_id.ToString()], obj2);

                        //事物传递
                        oprl1.M_ufe.target = forScroll;
                        UIButtonMessage btnMessage = oprl1.M_ufe.GetComponent<UIButtonMessage>();
                        btnMessage.target = gameObject;
                        btnMessage.functionName = "OnClickBtnLingqu";
                        foreach (OperatorItem child in oprl1.M_Items)
                        {
                            child.transform.GetComponent<UIForwardEvents>().target = forScroll;
                        }
                    }
                }
                break;

            case 2 :
                if (obj.config != null)
                {
                    foreach (KeyValuePair<string, BussinessInfoConfig> tmp in obj.config)
                    {
                        // Activity rows use Perfab2 with a single reward icon, so only the claim
                        // button needs event forwarding.
                        GameObject itemObj = (GameObject)GameObject.Instantiate(Perfab2);
                        itemObj.transform.parent = RowGrid3.transform;
                        itemObj.transform.localScale = Vector3.one;
                        itemObj.transform.localPosition = new Vector3(0, 0, 0);

                        itemObj.name = tmp.Value.bussiness_id.ToString();
                        OperatorControll2 oprl2 = itemObj.GetComponent<OperatorControll2>();
                        oprl2.Show(tmp.Value, obj.rewards[tmp.Value.reward_id.ToString()], obj2);

                        //事物传递
                        oprl2.M_ufe.target = RowGrid3.transform.parent.gameObject;
                        UIButtonMessage btnMessage = oprl2.M_ufe.GetComponent<UIButtonMessage>();
                        btnMessage.target = gameObject;
                        btnMessage.functionName = "OnClickBtnLingqu";

                    }
                }
                
            
                break;

            case 3 :
                // The device's local clock decides the claim window. Before 15:00 the first window
                // applies, and from 15:00 the second.
                System.DateTime sysTime = System.DateTime.Now;
                int timeHour = sysTime.Hour;
                // First window: if Bo_energy1 is set, the sprite shows the already-claimed look
                // with clicks off. Otherwise the button is clickable from 11:00 to 14:59 and
                // greyed before 11:00.
                if (timeHour < 15)
                {
                    RedPointManager redM = AppRoot.GetInstance<RedPointManager>();
                  
                    if (redM.Bo_energy1)
                    {
                        Spr_energy.spriteName = "Get";
                        Spr_energy.Greyed = false;
                        Spr_energy.GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        // Example: at 09:00 the button is greyed and its collider is off; at 12:00
                        // it is live.
                        if (timeHour >= 11)
                        {
                            Spr_energy.spriteName = "getbutton";
                            Spr_energy.Greyed = false;
                            Spr_energy.GetComponent<BoxCollider>().enabled = true;
                        }
                        else
                        {
                            Spr_energy.spriteName = "getbutton";
                            Spr_energy.Greyed = true;
                            Spr_energy.GetComponent<BoxCollider>().enabled = false;
                        }
                    }
                    
                }
                else
                {
                    RedPointManager redM = AppRoot.GetInstance<RedPointManager>();
                  
                    // Second window: the button is clickable from 16:00 to 19:59. Between 15:00
                    // and 15:59 and from 20:00 it is greyed, so at 15:30 neither window is open.
                    if (redM.Bo_energy2)
                    {
                        Spr_energy.spriteName = "Get";
                        Spr_energy.Greyed = false;
                        Spr_energy.GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        if (timeHour < 20 && timeHour >= 16)
                        {
                            Spr_energy.spriteName = "getbutton";
                            Spr_energy.Greyed = false;
                            Spr_energy.GetComponent<BoxCollider>().enabled = true;
                        }
                        else
                        {
                            Spr_energy.spriteName = "getbutton";
                            Spr_energy.Greyed = true;
                            Spr_energy.GetComponent<BoxCollider>().enabled = false;
                        }
                    }
                  
                }
                // The sprite name may have changed, so the sprite is resized to match its new
                // image.
                Spr_energy.MakePixelPerfect();

                // Btn_energy holds two pairs. Entries 0 and 1 are the unclaimed and claimed forms
                // of the first window; entries 2 and 3 are the same for the second.
                if (obj2.energy_info != null)
                {
                    bool claimed1 = false, claimed2 = false;
                    foreach (var claim in obj2.energy_info)
                    {
                        // Keys are the hours at which OnGetBussinessEnergyRes recorded a claim.
                        // For example, keys {"12","17"} mark both windows claimed, and {"21"}
                        // marks neither. A non-numeric key makes int.Parse throw.
                        int hour = int.Parse(claim.Key);
                        claimed1 |= hour < 15;
                        claimed2 |= hour >= 15 && hour < 20;
                    }
                    if (claimed1)
                    {
                        Btn_energy[0].SetActive(false);
                        Btn_energy[1].SetActive(true);
                    }
                    else
                    {
                        Btn_energy[0].SetActive(true);
                        Btn_energy[1].SetActive(false);
                    }

                    if (claimed2)
                    {
                        Btn_energy[2].SetActive(false);
                        Btn_energy[3].SetActive(true);
                    }
                    else
                    {
                        Btn_energy[2].SetActive(true);
                        Btn_energy[3].SetActive(false);
                    }
                }
                else
                {
                    // With no recorded claims, both windows show their unclaimed buttons.
                    Btn_energy[0].SetActive(true);
                    Btn_energy[1].SetActive(false);
                    Btn_energy[2].SetActive(true);
                    Btn_energy[3].SetActive(false);
                }

                break;

            default :
                break;
        }


        // Started after every build path, including the energy tab, whose grids are unchanged.
        StartCoroutine(Reposition());
    }

    #endregion

    #region  领取奖品响应
    public void OnClickBtnLingqu(GameObject sender)
    {
        //获得什么类型的
        OperatorControll1 tmp1 = sender.transform.parent.parent.GetComponent<OperatorControll1>();
        // The claim button sits two levels below the row root, which holds either controller. The
        // row type is found by trying OperatorControll1 first, and OperatorControll2 is assumed
        // otherwise.
        if (tmp1 != null)
        {
            Last_BsInfo = tmp1.M_bs_config;
        }
        else
        {
            OperatorControll2 tmp2 = sender.transform.parent.parent.GetComponent<OperatorControll2>();
            Last_BsInfo = tmp2.M_bs_config;
        }
        //领取
        Last_sender = sender;
        // The row root's name is the bussiness_id set when the row was built. The type is the tab
        // index plus one, so it is 1 to 3 for the reward tabs.
        StartCoroutine(m_net.GetBussinessReward(sender.transform.parent.parent.name, (int)m_ftype + 1,
            OnGetBussinessRewardRes));

    }

    void OnGetBussinessRewardRes(GetBussinessRewardRes obj)
    {
        //本地存储
        int tag = (int)m_ftype;
        // The local progress cache is updated so that a rebuilt row shows the claimed state
        // without a fresh server download. Each branch adds a key only if it is absent, so
        // repeated claims do not throw on a duplicate key.
        if (tag == 0)
        {
            // Level rewards are keyed by row name, which is the same key OperatorControll1 checks
            // for type 3.
            if (Last_BsInfo.type == 3)                   //按照等级领取
            {
                if (LocalStoreData.SOperator.HasKey("type1_4"))
                {
                    // The sender's grandparent is the row root, so this is the claimed row's
                    // bussiness_id.
                    string bsNum_id = Last_sender.transform.parent.parent.name;

                    string str = LocalStoreData.SOperator.GetString("type1_4");
                    BussinessInfoRes obj2 = JsonMapper.ToObject<BussinessInfoRes>(str, true);
                    if (obj2 != null)
                    {
                        if (obj2.level_info == null)
                        {
                            obj2.level_info = new Dictionary<string, string>();
                            obj2.level_info.Add(bsNum_id, "time");
                        }
                        else
                        {
                            if (!obj2.level_info.ContainsKey(bsNum_id))
                            {
                                obj2.level_info.Add(bsNum_id, "time");
                            }
                        }
                        // The whole progress object is written back as JSON. Only a key's presence
                        // is read by the Show methods; the value is a fixed marker.
                        string new_json = JsonMapper.ToJson(obj2);
                        LocalStoreData.SOperator.SetString("type1_4", new_json);
                    }
                }

                
            }
            
        }
        else if (tag == 1)
        {
            // Login-day rewards are keyed by the required day, done_value, as a string.
            // OperatorControll1 checks that same key for type 4.
            if (Last_BsInfo.type == 4)                   //按照天数登录
            {
                if (LocalStoreData.SOperator.HasKey("type1_4"))
                {
                    int num = Last_BsInfo.done_value;
                    string bsNum_id = num.ToString();

                    string str = LocalStoreData.SOperator.GetString("type1_4");
                    BussinessInfoRes obj2 = JsonMapper.ToObject<BussinessInfoRes>(str, true);
                    if (obj2 != null)
                    {
                        if (obj2.server_info == null)
                        {
                            obj2.server_info = new Dictionary<string, string>();
                            obj2.server_info.Add(bsNum_id, "time");
                        }
                        else
                        {
                            if (!obj2.server_info.ContainsKey(bsNum_id))
                            {
                                obj2.server_info.Add(bsNum_id, "time");
                            }
                        }
                        string new_json = JsonMapper.ToJson(obj2);
                        LocalStoreData.SOperator.SetString("type1_4", new_json);
                    }
                }
                
            }
        }
        else if (tag == 2)
        {
            // Activity type 1 is keyed by row name and type 2 by bussiness_id. Both match the keys
            // OperatorControll2 checks.
            string bussinessNumId = string.Empty;
            if (Last_BsInfo.type == 1)
            {
                bussinessNumId = Last_sender.transform.parent.parent.name;
            }
            else if (Last_BsInfo.type == 2)
            {
                int bussinessNum = Last_BsInfo.bussiness_id;
                bussinessNumId = bussinessNum.ToString();
            }
              
            // If "type1_4" is missing, no cache is written, but the player is still credited
            // below.
            if (LocalStoreData.SOperator.HasKey("type1_4"))
            {
                string str = LocalStoreData.SOperator.GetString("type1_4");
                BussinessInfoRes obj2 = JsonMapper.ToObject<BussinessInfoRes>(str, true);
                if (obj2 != null)
                {
                    if (obj2.mission_info == null)
                    {
                        obj2.mission_info = new Dictionary<string, string>();
                        obj2.mission_info.Add(bussinessNumId, "time");
                    }
                    else
                    {
                        if (!obj2.mission_info.ContainsKey(bussinessNumId))
                        {
                            obj2.mission_info.Add(bussinessNumId, "time");
                        }
                    }
                        
                    string new_json = JsonMapper.ToJson(obj2);
                    LocalStoreData.SOperator.SetString("type1_4", new_json);
                }
            }
          

        }

        //扣除成本

        PlayerCost pc = new PlayerCost();
        // Wine maps to Food and gold2 maps to Ingot. The amounts are negated before being passed
        // to PlayerData.Cost.
        pc.Gold = -obj.reward.gold;
        pc.Food = -obj.reward.wine;
        pc.Ingot = -obj.reward.gold2;
        PlayerData.Cost(pc);

        //增加
        if (obj.reward.items != null)
        {
            // For a bag index the player already holds, the server's item_count is applied as the
            // new count. Otherwise the item is added as a new prop.
            foreach (SerData.SerBagPropData tmp in obj.reward.items)
            {
                BagPropData prop = PlayerData.GetPropByIndex(tmp.b_index);
                if (prop != null)
                {
                    PlayerData.PropCountChangeTo(prop, tmp.item_count);
                }
                else
                {
                    PlayerData.AddProp(new SerData.SerBagPropData[] { tmp });
                }
            }
        }

        // Claiming a login-day reward clears the day red point. Other types leave it to
        // ShuaxinRedPoint.
        if (Last_BsInfo.type == 4)       //天数
        {
            //此时改变天数按钮的红点
            RedPointManager redM = AppRoot.GetInstance<RedPointManager>();
            redM.BoolDay = false;       
            

        }

        //UI获得
        Last_sender.transform.parent.FindChild("1").gameObject.SetActive(true);
        // The sibling named "1" under the button's parent is the claimed marker shown in place of
        // the hidden button.
        Last_sender.SetActive(false);

        // The popup shows the full reward object, including currencies and items.
        GameUIManager gUIm = AppRoot.GetInstance<GameUIManager>();
        gUIm.ShowManyItem(obj.reward);

        this.ShuaxinRedPoint();
    }
    #endregion

    #region 领取体力响应

    public void OnClickBtnEnergy(GameObject sender)
    {
        // Remembered for the reply, because the callback does not receive the button.
        Energy_name = sender.name;
        // Button "0" requests window 1, and any other name requests window 2.
        if (sender.name == "0")
        {
            StartCoroutine(m_net.GetBussinessEnergy(1, this.OnGetBussinessEnergyRes));
        }
        else
        {
            StartCoroutine(m_net.GetBussinessEnergy(2, this.OnGetBussinessEnergyRes));
        }
    }

    void OnGetBussinessEnergyRes(BusinessEnergyRes obj)
    {
        //本地存储
        int tag = (int)m_ftype;
        // The claim hour is cached only while the energy tab is selected, which is the only place
        // these buttons appear.
        if (tag == 3)
        {
            System.DateTime sysTime = System.DateTime.Now;
            // The current hour is the key, so a claim at 17:xx stores "17". The builder later
            // counts that as the second window.
            string timeHour = sysTime.Hour.ToString();

            if (LocalStoreData.SOperator.HasKey("type1_4"))
            {
                string str = LocalStoreData.SOperator.GetString("type1_4");
                BussinessInfoRes obj2 = JsonMapper.ToObject<BussinessInfoRes>(str, true);
                if (obj2 != null)
                {
                    if (obj2.energy_info == null)
                    {
                        obj2.energy_info = new Dictionary<string, string>();
                        obj2.energy_info.Add(timeHour, "1");
                    }
                    else
                    {
                        if (!obj2.energy_info.ContainsKey(timeHour))
                        {
                            obj2.energy_info.Add(timeHour, "1");
                        }
                    }

                    string new_json = JsonMapper.ToJson(obj2);
                    LocalStoreData.SOperator.SetString("type1_4", new_json);
                }
            }
        }

        RedPointManager redM1 = AppRoot.GetInstance<RedPointManager>();
        // The counter is bumped on every successful claim, whether or not the cache was written.
        redM1.IntTili++;

        GameUIManager gUIm = AppRoot.GetInstance<GameUIManager>();
        gUIm.ShowWord("获得体力" + obj.energy);

        // Only the pair for the pressed window is swapped to its claimed form.
        if (Energy_name == "0")
        {
            Btn_energy[0].SetActive(false);
            Btn_energy[1].SetActive(true);
        }
        else
        {
            Btn_energy[2].SetActive(false);
            Btn_energy[3].SetActive(true);
        }

        // The energy amount from the reply is applied to the player.
        PlayerData.EnergyChange(obj.energy);


        ShuaxinRedPoint();
    }
    #endregion

    //刷新红点
    public void ShuaxinRedPoint()
    {
        // Flags are recomputed first, so the sprites mirror the latest state.
        RedPointManager redM = AppRoot.GetInstance<RedPointManager>();
        redM.CheckOperatorRed();

        // Sprite indices 0 to 3 take bool_operator1 to bool_operator4 in order.
        Spr_redPoints[0].enabled = redM.bool_operator1;
        Spr_redPoints[1].enabled = redM.bool_operator2;
        Spr_redPoints[2].enabled = redM.bool_operator3;
        Spr_redPoints[3].enabled = redM.bool_operator4;
    }
}
