/*
 * Popup that lists the player's heroes in five tabs: all, plus four filtered by kingdom. It runs
 * in two modes: plain browsing, where a click opens the hero view, and experience mode, set
 * through ShowInfo, where rows use ControlPrefab2 to feed a bag item to a hero. OnUIShow starts
 * InitData, which waits for game and bag data, stores the hero list and builds the current tab.
 * Tab clicks go through OnOperationSelect, ShowPanel and ShowHeros, and each tab's rows are
 * created only once and tracked in isClick. HeroAddExp removes items locally, sends the request,
 * and closes the panel once the bag stack is used up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SerData;
using UnityEngine;

public class HeroListPanel : PopUIPanel
{
    public Transform M_list;
    public GameObject ControlPrefab;
    public GameObject ControlPrefab2;

    /// <summary>
    /// Indexed by PanelType value: 0 all, 1 shu, 2 wei, 3 wu, 4 qunxiong.
    /// </summary>
    public UIGrid[] Grid_list;

    /// <summary>
    /// One flag per tab that records whether its rows are already built, so it needs five entries.
    /// </summary>
    public bool[] isClick;
    internal enum PanelType
    {
        all,
        shu,
        wei,
        wu,
        qunxiong,
    }

    public enum HeroList_exp
    {
        herolist,
        heroExp
    }
    /// <summary>
    /// Starts as herolist in Awake and becomes heroExp only through ShowInfo.
    /// </summary>
    HeroList_exp m_mPanelType;
    NetworkManager m_net = null;

    /// <summary>
    /// Tab code passed to the hero view, always equal to (int)m_ftype for the chosen tab.
    /// </summary>
    private int m_save;
    internal PanelType m_ftype;
    public UILabel[] Lab_top;


    internal override void Awake()
    {
        base.Awake();
        m_mPanelType = HeroList_exp.herolist;
        m_net = AppRoot.GetInstance<NetworkManager>();
    }

    /// <summary>
    /// Switches to experience mode and stores the bag slot and experience amount that are used
    /// later.
    /// </summary>
    public void ShowInfo(int bindex, int addexp)
    {
        m_mPanelType = HeroList_exp.heroExp;
        M_bindex = bindex;
        M_addExp = addexp;

    }

    protected override void OnClose()
    {
        var red = AppRoot.GetInstance<RedPointManager>();
        red.CheckHeroRed();
        // Browsing returns to the main UI, and experience mode returns to the bag.
        if (m_mPanelType == HeroList_exp.herolist)
        {
            ShowMainUI();
        }
        else
        {
            GameUIManager.Show(EmMainUIBtnFuncType.BagUI);
        }
        base.OnClose();
    }

    void ClearChild(Transform trs)
    {
        var count = trs.childCount;
        // Destroys the children from last to first.
        for (int i = count - 1; i >= 0; i--)
        {
            Destroy(trs.GetChild(i).gameObject);
        }

    }
    internal void OnOperationSelect(UICheckbox sender)
    {
        // Only reacts to the checkbox being checked, not to it being unchecked.
        if (sender.isChecked)
        {
            switch (sender.name)
            {
                case "0":
                    m_ftype = PanelType.all;
                    m_save = 0;
                    break;
                // Checkbox "1" is wei and "2" is shu, the reverse of their enum order, so m_save
                // and m_ftype both take the enum value.
                case "1":
                    m_ftype = PanelType.wei;
                    m_save = 2;
                    break;
                case "2":
                    m_ftype = PanelType.shu;
                    m_save = 1;
                    break;
                case "3":
                    m_ftype = PanelType.wu;
                    m_save = 3;
                    break;
                case "4":
                    m_ftype = PanelType.qunxiong;
                    m_save = 4;
                    break;
            }
            ShowPanel();
        }
    }

    public void Show(int num)
    {
        // Clears the start check on the all tab's checkbox before checking the requested one.
        Lab_top[0].transform.parent.GetComponent<UICheckbox>().startsChecked = false;
        // Lab_top is indexed by PanelType, so swapping 1 and 2 makes num use the same numbering as
        // the checkbox names: 1 starts wei and 2 starts shu.
        if (num == 1)
        {
            num = 2;
        }
        else if (num == 2)
        {
            num = 1;
        }
        Lab_top[num].transform.parent.GetComponent<UICheckbox>().startsChecked = true;

    }

    public void ShowPanel()
    {
        SetVisible(m_ftype);
        // No case does any work here; the default only rejects values outside the five tabs.
        switch (m_ftype)
        {
            case PanelType.all:
                break;
            case PanelType.wei:
                break;
            case PanelType.shu:
                break;
            case PanelType.wu:
                break;
            case PanelType.qunxiong:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        // Before InitData has loaded the heroes, only visibility changes, and the rows are built
        // when loading ends.
        if (m_heros != null)
            ShowHeros(m_heros);
    }

    void SetVisible(PanelType childType)
    {
        Transform trs = null;
        UIPanel t = null;
        // M_list needs at least five children and Lab_top at least five labels, in PanelType
        // order.
        for (int i = 0; i < 5; i++)
        {
            trs = M_list.GetChild(i);
            if ((PanelType)i == childType)
            {
                t = trs.GetComponent<UIPanel>();
                trs.gameObject.SetActive(true);
                Lab_top[i].color = Color.white;
                Lab_top[i].EftOutline = true;
                Lab_top[i].OutLineSize = 2;
                Lab_top[i].OutLineColor = new Color(0.26f, 0.15f, 0.036f);

            }
            else
            {
                trs.gameObject.SetActive(false);
                Lab_top[i].color = new Color(0.55f, 0.33f, 0.07f);
                Lab_top[i].EftOutline = false;
            }

        }
        // t is the panel of the selected child; m_ftype always comes from the five enum values.
        t.alpha = 1;
    }

    public override void OnUIShow(object[] args)
    {
        base.OnUIShow(args);

        StartCoroutine(InitData());
    }

    private IEnumerator InitData()
    {
        while (!GameManager.GameReady)
        {
            yield return 1;
        }
        // Hero data and bag data must both be loaded before the list is read.
        yield return StartCoroutine(PlayerData.WaitGetHero());
        yield return StartCoroutine(PlayerData.WaitGetBagProps());
        yield return 1; //等ShowInfo交来经验模式
        m_heros = PlayerData.GetAllRedHeros();
        ShowHeros(m_heros);

    }
    /// <summary>
    /// Null until InitData runs, and ShowPanel checks for that.
    /// </summary>
    private List<GameData.RedHeroData> m_heros;
    void ShowHeros(IEnumerable<GameData.RedHeroData> heros)
    {

        // A tab that is already built is not filled again; in experience mode its existing rows
        // are rebound to fresh hero data instead.
        if (isClick[(int)m_ftype])
        {
            if (m_mPanelType == HeroList_exp.heroExp)
            {
                ShuaxinShowExp();
            }
            return;
        }
        isClick[(int)m_ftype] = true;
        foreach (var hero in heros)
        {
            AddHero(hero);
        }

        // The grid index equals (int)m_ftype, so the new rows are laid out in their own tab.
        switch (m_ftype)
        {
            case PanelType.all:
                Grid_list[0].Reposition();
                break;
            case PanelType.shu:
                Grid_list[1].Reposition();
                break;
            case PanelType.wei:
                Grid_list[2].Reposition();
                break;
            case PanelType.wu:
                Grid_list[3].Reposition();
                break;
            case PanelType.qunxiong:
                Grid_list[4].Reposition();
                break;
            default:
                throw new ArgumentOutOfRangeException();

        }
    }

    void AddHero(GameData.RedHeroData hero)
    {
        Debug.Log("AddHero");
        if (m_mPanelType == HeroList_exp.herolist)
        {
            //排序
            if (m_ftype == PanelType.all)
            {
                var child1 = (GameObject)Instantiate(ControlPrefab);
                child1.transform.parent = Grid_list[0].transform;
                child1.transform.localScale = Vector3.one;
                child1.transform.localPosition = new Vector3(0, 0, -1);
                // The two listed general IDs are named "0"; every other row is named 100 minus its
                // level, so level 35 gives "65".
                if (hero.Data.GeneralID == 4999001 || hero.Data.GeneralID == 4999000)
                {
                    child1.name = "0";
                }
                else
                {
                    child1.name = (100 - hero.BattleData.Level).ToString();
                }

                var control = child1.GetComponent<HeroListControl>();
                control.Data = hero;
                var messageBtn = child1.GetComponent<UIButtonMessage>();
                // Each row's click is routed to OnHeroSelectBtnClick on this panel, and drag
                // events go to the grid's parent.
                messageBtn.target = gameObject;
                messageBtn.functionName = "OnHeroSelectBtnClick";
                var forwardEvents = child1.GetComponent<UIForwardEvents>();
                forwardEvents.target = Grid_list[0].transform.parent.gameObject;
            }
            else if (hero.ModelData.Kingdom == (EmMasterJob)m_ftype)
            {
                var child1 = (GameObject)Instantiate(ControlPrefab);
                child1.transform.parent = Grid_list[(int)m_ftype].transform;
                child1.transform.localScale = Vector3.one;
                child1.transform.localPosition = new Vector3(0, 0, -1);
                var control = child1.GetComponent<HeroListControl>();
                control.Data = hero;
                var messageBtn = child1.GetComponent<UIButtonMessage>();
                messageBtn.target = gameObject;
                messageBtn.functionName = "OnHeroSelectBtnClick";
                var forwardEvents = child1.GetComponent<UIForwardEvents>();
                forwardEvents.target = Grid_list[(int)m_ftype].transform.parent.gameObject;
            }
        }
        else
        {
            if (m_ftype == PanelType.all)
            {
                // In experience mode the all tab leaves out these two IDs, while kingdom tabs do
                // not filter them.
                if (hero.Data.GeneralID == 4999001 || hero.Data.GeneralID == 4999000)
                {
                    return;
                }
                var child1 = (GameObject)Instantiate(ControlPrefab2);
                child1.transform.parent = Grid_list[0].transform;
                child1.transform.localScale = Vector3.one;
                child1.transform.localPosition = new Vector3(0, 0, -1);
                var control = child1.GetComponent<HeroExpControl>();
                control.Data = hero;
                // Gives the row a back reference so it can call HeroAddExp and read BIndex and
                // AddExp.
                control.HaePanel = this;
                child1.name = (100 - hero.BattleData.Level).ToString();

                var forwardEvents = child1.GetComponent<UIForwardEvents>();
                forwardEvents.target = Grid_list[0].transform.parent.gameObject;
            }
            else if (hero.ModelData.Kingdom == (EmMasterJob)m_ftype)
            {
                var child1 = (GameObject)Instantiate(ControlPrefab2);
                child1.transform.parent = Grid_list[(int)m_ftype].transform;
                child1.transform.localScale = Vector3.one;
                child1.transform.localPosition = new Vector3(0, 0, -1);
                var control = child1.GetComponent<HeroExpControl>();
                control.Data = hero;
                control.HaePanel = this;
                child1.name = (100 - hero.BattleData.Level).ToString();

                var forwardEvents = child1.GetComponent<UIForwardEvents>();
                forwardEvents.target = Grid_list[(int)m_ftype].transform.parent.gameObject;
            }
        }

    }

    internal void OnHeroSelectBtnClick(GameObject sender)
    {
        GameUIManager uiManager = AppRoot.GetInstance<GameUIManager>();
        uiManager.ShowHeroViewUi(sender.GetComponent<HeroListControl>().Data
            , EmMainUIBtnFuncType.HeroUI, 0, m_save);
    }
    void ShuaxinShowExp()
    {
        Transform trs = null;
        switch (m_ftype)
        {
            case PanelType.all:
                trs = Grid_list[0].transform;
                break;
            case PanelType.wei:
                trs = Grid_list[2].transform;
                break;
            case PanelType.shu:
                trs = Grid_list[1].transform;
                break;
            case PanelType.wu:
                trs = Grid_list[3].transform;
                break;
            case PanelType.qunxiong:
                trs = Grid_list[4].transform;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        // Walks heroes in the same order and with the same filters as AddHero, so child i matches
        // the i-th shown hero; this relies on the hero list not having grown since the tab was
        // built.
        var i = 0;
        Transform trans = null;
        foreach (var hero in m_heros)
        {
            if (m_ftype == PanelType.all)
            {
                if (hero.Data.GeneralID == 4999001 || hero.Data.GeneralID == 4999000)
                {
                    continue;
                }
                trans = trs.GetChild(i);
                trans.GetComponent<HeroExpControl>().Data = hero;
                // Renames each row from its new level so the grid reflects levels after experience
                // has been added.
                trans.name = (100 - hero.BattleData.Level).ToString();
                i++;
            }
            else if (hero.ModelData.Kingdom == (EmMasterJob)m_ftype)
            {
                trans = trs.GetChild(i);
                trans.GetComponent<HeroExpControl>().Data = hero;
                trans.name = (100 - hero.BattleData.Level).ToString();
                i++;
            }
        }
        trs.GetComponent<UIGrid>().Reposition();

    }

    public int M_bindex;
    public int M_addExp;
    public int BIndex { get { return M_bindex; } }
    public int AddExp { get { return M_addExp; } }
    /// <summary>
    /// A count of 0 closes the panel, and any other count feeds that many items to the given hero.
    /// </summary>
    public void OnUseNull(int jishu,int heroid)
    {   if (jishu == 0)
        {
            OnClose();
        }
        else
            HeroAddExp(jishu, heroid);

    }

    private int m_useCount;

    public void HeroAddExp(int count, int generalID)
    {

        var prop = PlayerData.GetPropByIndex(M_bindex);
        if (prop == null)
        {
            return;

        }
        // Caps the count at the stack size; for example, asking for 8 with 5 in the slot uses 5,
        // and the items are removed before the request is sent.
        if (prop.Count <= count)
        {
            count = prop.Count;
            PlayerData.DelPropByBindex(M_bindex, count);

        }
        else
        {

            PlayerData.DelPropByBindex(M_bindex, count);
        }


        m_useCount = count;
        // The response is handled in OnHeroAddExpRequireRes.
        StartCoroutine(m_net.HeroAddExpRequire(OnHeroAddExpRequireRes, M_bindex, count, generalID));

    }

    private void OnHeroAddExpRequireRes(HeroAddExpRes obj)
    {
        Debug.Log("OnHeroAddExpRequireRes");
        if (obj.general != null)
        {
            var h = PlayerData.GetRedHero(obj.general.general_id);
            if (h != null)
            {
                // Replaces the hero's battle data with the server's version, but only if the hero
                // exists locally.
                PlayerData.ChangeHero(h, new GameData.RedHeroBattleData(obj.general));
            }
        }

        var prop = PlayerData.GetPropByIndex(M_bindex);
        // When the bag stack is gone, the slot index is reset to -1 and the panel closes, which
        // leads back to the bag.
        if (prop == null || prop.Count <= 0)
        {
            M_bindex = -1;
            OnClose();
        }
    }
    /// <summary>
    ///     是否正在请求中
    /// </summary>
    public bool IsQingqiuIng;

}
