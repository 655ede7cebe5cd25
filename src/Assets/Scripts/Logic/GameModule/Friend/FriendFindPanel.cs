/*
 * Drives a popup friend screen with four tabs (friend list, random recommendations, name search
 * and hire slots) and an energy-gift overlay. A checkbox callback picks the tab, sets m_ftype and
 * its matching flag, refreshes that tab's data and then calls ShowPanel. Each refresh reads
 * CacheData first and asks NetworkManager only when the cached list is null. Every network
 * callback writes its result back into CacheData before building rows, so later refreshes reuse
 * it. Rows are prefab clones parented under a grid, and row scripts call back into this panel by
 * SendMessage with method names such as OnFriendClick, OnDelFriendBtnClick and OnChatClick.
 */
using System.Collections.Generic;
using GameData;
using UnityEngine;

public class FriendFindPanel : PopUIPanel
{
    private FriendUIGrid m_friendGrid;
    private UIGrid m_randFriendGrid;
    public GameObject FindControl;
    public GameObject ListControl;
    public GameObject EmployControl;
    public GameObject EnergyControl;
    private UIGrid m_employGrid;
    private UIGrid m_energyGrid;

    private GameObject m_friend;
    private GameObject m_randfriend;
    private GameObject m_searchpanel;
    private GameObject m_employpanel;
    private GameObject m_energypanel;

    private UILabel m_iptname;
    private RandFriendUI m_searchres;
    private ChatMessage panle = new ChatMessage();

    /// <summary>
    /// Uids this player has already sent energy to; AddFriendControl gives those rows the
    /// already-sent state. It stays null until OnGetSendEnergy runs.
    /// </summary>
    private List<string> sendEnergyList; 
    public UILabel GetEngryTip;
    private CacheData m_cacheData;
    private NetworkManager m_net;
    /// <summary>
    /// Current tab; OnFrushLstBtnClick acts only when it is Rand.
    /// </summary>
    private PanelType m_ftype;
    /// <summary>
    /// These flags mirror m_ftype; OnEnergyClick and OnBackClick read them to know which tab root
    /// to hide or restore around the energy overlay.
    /// </summary>
    private bool friend;
    private bool search;
    private bool employ;
    private static Dictionary<string, int> ys;
    /// <summary>
    /// Rows in creation order; OnFriendClick derives the grid's selection index from a row's
    /// position here.
    /// </summary>
    private List<FriendUI> friendUILst = new List<FriendUI>();
    private List<EmployUI> employUILst = new List<EmployUI>();
    private bool rand = true;
    enum PanelType
    {
        Friend,
        Rand,
        Search,
        Employ
    }
    #region  函数

    /// <summary>
    /// Fetched from AppRoot on first use and reused afterwards.
    /// </summary>
    public NetworkManager Network
    {
        get
        {
            if (m_net == null)
            {
                m_net = AppRoot.GetInstance<NetworkManager>();
            }
            return m_net;
        }
    }

    /// <summary>
    /// Returns to the main UI and rechecks the friend red point. It also drops the cached hire
    /// list, so FrushEmploylst fetches it again the next time the hire tab is refreshed.
    /// </summary>
    protected override void OnClose()
    {
        ShowMainUI();
		RedPointManager rpManager = AppRoot.GetInstance<RedPointManager>();
        rpManager.CheckFriendRed ();
        if (m_cacheData.EmployDatas.employs != null)
        {
            m_cacheData.EmployDatas.employs.Clear();
            m_cacheData.EmployDatas.employs = null;
        }
        base.OnClose();
    }
    /// <summary>
    /// Resolves the grids and tab roots by hierarchy path; these paths must match the prefab or the
    /// lookups fail before any tab can be shown.
    /// </summary>
    internal override void Awake()
    {
        base.Awake();
        m_cacheData = AppRoot.GetInstance<CacheData>();
        m_friendGrid = ObjectHelp.GetChildComponent<FriendUIGrid>(this.gameObject, "obj/anim/friendlist/panel/grid");
        m_randFriendGrid = ObjectHelp.GetChildComponent<UIGrid>(this.gameObject, "obj/anim/randfriendlist/panel/grid");
        m_employGrid = ObjectHelp.GetChildComponent<UIGrid>(this.gameObject, "obj/anim/employUI/panel/grid");
        m_energyGrid = ObjectHelp.GetChildComponent<UIGrid>(this.gameObject, "obj/anim/friendlist2/panel/grid");
        m_friend = this.gameObject.transform.FindChild("obj/anim/friendlist").gameObject;
        m_randfriend = this.gameObject.transform.FindChild("obj/anim/randfriendlist").gameObject;
        m_searchpanel = transform.Find("obj/anim/friendsearch").gameObject;
        m_employpanel = transform.Find("obj/anim/employUI").gameObject;
        m_energypanel = transform.Find("obj/anim/friendlist2").gameObject;
        m_iptname = ObjectHelp.GetChildComponent<UILabel>(m_searchpanel, "iptname");
        m_searchres = ObjectHelp.GetChildComponent<RandFriendUI>(m_searchpanel, "con");
    }


    /// <summary>
    /// Requests the incoming energy list only after the hero-data coroutine has finished.
    /// </summary>
    protected override System.Collections.IEnumerator OnWaitStart()
    {
        yield return StartCoroutine(PlayerData.WaitGetHero());
		FrushGetEnergyList ();
    }

    /// <summary>
    /// Caches the response and fills four hire slots: one row per entry, then empty rows for the
    /// rest. Example: two entries leave cou at 2, so two empty slots follow.
    /// </summary>
    void InitEmployGrid(EmployRes eRes)
    {
        m_cacheData.EmployDatas = eRes;
        var cou = 4;
        foreach (EmployData data in eRes.employs)
        {
            cou--;
            CreateEmployUI(data);
        }
        for (var i = 0; i != cou; i++)
            CreateEmployUI(null);
    }
	/// <summary>
	/// Clones EmployControl into the hire grid and registers it in employUILst. With null data, or
	/// when no owned RedHero has the entry's general_id, the slot stays empty and its image is not
	/// switched on.
	/// </summary>
	void CreateEmployUI(EmployData edata)
	{
		var obj = (GameObject)UnityEngine.Object.Instantiate(EmployControl);
		obj.transform.parent = m_employGrid.transform;
		obj.transform.localPosition = new Vector3(0f,0f,0f);
		obj.transform.localScale = Vector3.one;
		//给每个控件开放布局
		m_employGrid.Reposition();
		
		var er = obj.GetComponent<EmployUI>();
		er.SetEmployUI(this.gameObject);
        employUILst.Add(er);
        if (edata != null)
        {
            GameData.RedHeroData data = null;
            foreach (GameData.RedHeroData rd in PlayerData.RedHeros)
            {
                if (rd.BattleData.GeneralID == edata.general_id)
                {
                    data = rd;
                    break;
                }
            }
            if (data != null)
            {
                er.SetData(data.ModelData.ID.ToString(), edata.money, edata.count, data);
                er.SetImgActive(true);
            }
        }
	}

    public override void OnUIShow(object[] args)
    {
		RedPointManager rpManager = AppRoot.GetInstance<RedPointManager>();
        base.OnUIShow(args);
    }

    public void ClearLstData(FriendUIGrid grid)
    {
        // DestroyImmediate detaches each child at once, so index 0 is always the next child to
        // remove; the count is read before the loop because childCount shrinks on every pass.
        var childCount = grid.transform.childCount;
        for (var i = 0; i < childCount; i++)
        {
            var child = grid.transform.GetChild(0);
            DestroyImmediate(child.gameObject);
        }
    }

    public void ClearLstData(UIGrid grid)
    {
        // Same removal as the FriendUIGrid overload, here for an NGUI UIGrid.
        var childCount = grid.transform.childCount;
        for (var i = 0; i < childCount; i++)
        {
            var child = grid.transform.GetChild(0);
            DestroyImmediate(child.gameObject);
        }
    }

    /// <summary>
    /// Adds a recommendation row. Its labels are filled only when the uid is not already a friend;
    /// a null friend uid list counts as no friends.
    /// </summary>
    void		AddRandFriendControl(FriendBaseData	rfd)
    {
        var obj = (GameObject)UnityEngine.Object.Instantiate(FindControl);
        obj.transform.parent = m_randFriendGrid.transform;
        obj.transform.localPosition = new Vector3(0f,0f,0f);
        obj.transform.localScale = Vector3.one;
        var rc = obj.GetComponent<RandFriendUI>();
        if (m_cacheData.FriendUidDatas.list == null || !m_cacheData.FriendUidDatas.list.Contains(rfd.uid))
        {
            rc.SetRandFriend(rfd.r_name, rfd.level, rfd.fight_power, rfd.uid, rfd.sex);
        }
        m_randFriendGrid.Reposition();
    }

    /// <summary>
    /// Records the friend in CacheData.FriendDatas the first time it is seen, so OnGetFriendRes can
    /// build this row from cache later without asking the server.
    /// </summary>
    public void	AddFriendControl(FriendBaseData rfd)
    {
        if (!m_cacheData.FriendDatas.ContainsKey(rfd.uid))
        {
            m_cacheData.FriendDatas.Add(rfd.uid, rfd);
        }
        var obj = (GameObject)UnityEngine.Object.Instantiate(ListControl);
        obj.transform.parent = m_friendGrid.transform;
        obj.transform.localPosition = new Vector3(0f, 0f, 0f);
        obj.transform.localScale = Vector3.one;
        //给每个控件开放布局
        m_friendGrid.Reposition();

        var fr = obj.GetComponent<FriendUI>();
        var er = obj.GetComponent<EmployUI>();
        // isPass stays true unless the uid is in sendEnergyList; false makes the row show its
        // energy-already-sent state.
        bool isPass = true;
        if (sendEnergyList != null && sendEnergyList.Count > 0)
        {
            foreach (string uid in sendEnergyList)
            {
                if (uid == rfd.uid)
                {
                    isPass = false;
                }
            }
        }
        fr.SetFriendUI(rfd.r_name, rfd.level, rfd.uid, rfd.sex,isPass,this.gameObject);
        panle.uid = rfd.uid;
        panle.sex = rfd.sex;
        friendUILst.Add(fr);
    }
    #endregion

    #region  事件触发

    

   /// <summary>
   /// Sends the delete request and removes the uid from the cached friend uid list right away. The
   /// reply runs FrushFriendLst, which rebuilds from that cached list, so without this removal the
   /// deleted friend would be drawn again.
   /// </summary>
   void OnDelFriendBtnClick(GameObject sender)
    {
        FriendUIControl c = sender.GetComponent<FriendUIControl>();  
        StartCoroutine(Network.DeleteFriend(c.Uid, OnDeleteFrinendRes));
        for (var i = 0; i < m_cacheData.FriendUidDatas.list.Count; i++)
        {
            var str = m_cacheData.FriendUidDatas.list[i];
            if (str == c.Uid)
            {
                m_cacheData.FriendUidDatas.list.Remove(str);
            }
        }
        // Resetting index to 0 removes the selection gap from the grid layout.
        m_friendGrid.index = 0;
    }

    /// <summary>
    /// Unlike FrushRandFriendlst, this always asks the server for a fresh batch, and only while the
    /// random tab is active.
    /// </summary>
    void OnFrushLstBtnClick()
    {
        if (m_ftype == PanelType.Rand)
        {
            ClearLstData(m_randFriendGrid);
            StartCoroutine(Network.GetRandFriend(OnGetRandFriendRes));
        }
    }

    void FrushGetEnergyList()
    {
        StartCoroutine(Network.GetEnergyList(OnGetEnergy));
    }

    /// <summary>
    /// A cached send list is applied at once; otherwise sendEnergyList keeps its old value until
    /// the request returns.
    /// </summary>
    void FrushSendEnergyList()
    {
        if (m_cacheData.FriendSendEngrys == null)
            StartCoroutine(Network.GetSendEnergyList(OnGetSendEnergy));
        else
            OnGetSendEnergy(m_cacheData.FriendSendEngrys);
    }

    /// <summary>
    /// Clears the rows, then rebuilds them from the cached uid list, or fetches the list when none
    /// is cached.
    /// </summary>
    void FrushFriendLst()
    {
        ClearLstData(m_friendGrid);
        if (m_cacheData.FriendUidDatas.list == null)
            StartCoroutine(Network.GetFriendList(OnGetFriendRes));
        else
            OnGetFriendRes(m_cacheData.FriendUidDatas);
    }

    void FrushRandFriendlst()
    {
        ClearLstData(m_randFriendGrid);
        if (m_cacheData.RandFriendDatas.users == null)
            StartCoroutine(Network.GetRandFriend(OnGetRandFriendRes));
        else
            OnGetRandFriendRes(m_cacheData.RandFriendDatas);
    }

    void FrushEmploylst()
    {
        // employUILst is cleared together with the grid, so OnEmployClick walks only live rows.
        ClearLstData(m_employGrid);
        employUILst.Clear();
        if (m_cacheData.EmployDatas.employs == null)
            StartCoroutine(Network.GetRegisterEmploy(InitEmployGrid));
        else
            InitEmployGrid(m_cacheData.EmployDatas);
    }
    /// <summary>
    /// Shows exactly one tab root and hides the energy overlay and the search result. It also
    /// resets the friend grid's selection index. A value outside the four cases throws.
    /// </summary>
    void ShowPanel(PanelType type)
    {
        m_friendGrid.index = 0;
        switch (type)
        {
            case PanelType.Friend:
                m_searchpanel.gameObject.SetActive(false);
                m_friend.gameObject.SetActive(true);
                m_randfriend.gameObject.SetActive(false);
                m_employpanel.gameObject.SetActive(false);
                m_energypanel.gameObject.SetActive(false);
                break;
            case PanelType.Rand:
                m_searchpanel.gameObject.SetActive(false);
                m_friend.gameObject.SetActive(false);
                m_randfriend.gameObject.SetActive(true);
                m_employpanel.gameObject.SetActive(false);
                m_energypanel.gameObject.SetActive(false);
                break;
            case PanelType.Search:
                m_searchpanel.gameObject.SetActive(true);
                m_friend.gameObject.SetActive(false);
                m_randfriend.gameObject.SetActive(false);
                m_employpanel.gameObject.SetActive(false);
                m_energypanel.gameObject.SetActive(false);
                break;
            case PanelType.Employ:
                m_searchpanel.gameObject.SetActive(false);
                m_friend.gameObject.SetActive(false);
                m_randfriend.gameObject.SetActive(false);
                m_employpanel.gameObject.SetActive(true);
                m_energypanel.gameObject.SetActive(false);
                break;
            default:
                throw new System.ArgumentOutOfRangeException("type");
        }
        m_searchres.gameObject.SetActive(false);
    }
    #endregion

    #region  回调函数
    /// <summary>
    /// Caches the batch and adds rows only for users who are not already in the friend uid list.
    /// </summary>
    void OnGetRandFriendRes(RandFriendRes obj)
    {
        m_cacheData.RandFriendDatas = obj;
        foreach (FriendBaseData rfd in obj.users)
        {
            if (m_cacheData.FriendUidDatas.list == null || !m_cacheData.FriendUidDatas.list.Contains(rfd.uid))
            {
                AddRandFriendControl(rfd);
            }
        }
    }

    /// <summary>
    /// Caches the uid list and restores the scroll panel's alpha. When some friend details are
    /// cached, those rows are built at once and only the unknown uids are requested; with an empty
    /// cache every uid is requested. Example: uids A, B and C with only B cached builds B now and
    /// requests A and C.
    /// </summary>
    void OnGetFriendRes(FriendRes obj)
    {
        m_cacheData.FriendUidDatas = obj;
        ObjectHelp.GetChildComponent<UIPanel>(m_friend, "panel").alpha = 1;
        // The old rows were already destroyed by FrushFriendLst, so their references are dropped
        // here.
        friendUILst.Clear();
        if (m_cacheData.FriendDatas.Count > 0)
        {
            List<string> lst = new List<string>();
            foreach (var uid in obj.list)
            {
                if (m_cacheData.FriendDatas.ContainsKey(uid))
                {
                    AddFriendControl(m_cacheData.FriendDatas[uid]);
                }
                else
                {
                    lst.Add(uid);
                }
            }
            GetFriendData(lst);
        }
        else
        {
            GetFriendData(obj.list);
        }

    }

    /// <summary>
    /// Joins uids with commas into GetFriendMsg requests. count reaches 6 before the sixth uid is
    /// appended, so the first request holds five uids and later ones hold six; the remainder goes
    /// in a final request. Example: 12 uids give requests of 5, 6 and 1. An empty list sends
    /// nothing.
    /// </summary>
    void GetFriendData(List<string> uidLst)
    {
        string uids = string.Empty;
        int count = 0;
        foreach (var uidItem in uidLst)
        {
            count++;
            if (count >= 6)
            {
                StartCoroutine(Network.GetFriendMsg(uids, OnGetFriendInfo));
                count = 0;
                uids = string.Empty;
            }
            if (!string.IsNullOrEmpty(uids))
            {
                uids += ",";
            }
            uids += uidItem;
        }
        if (!string.IsNullOrEmpty(uids) && count < 6)
        {
            StartCoroutine(Network.GetFriendMsg(uids, OnGetFriendInfo));
        }
    }

    /// <summary>
    /// Each returned entry becomes a row through AddFriendControl, which also caches it.
    /// </summary>
    private void OnGetFriendInfo(FriendMsg obj)
    {
        foreach (var kvp in obj.msgs)
        {
            AddFriendControl(kvp.Value.role);
        }
    }
	/// <summary>
	/// A null list ends the call early. Otherwise the gifts are stored in PlayerData and the red
	/// point is rechecked. If there are any gifts, the badge shows their count and one EnergyListUI
	/// row is added per gift, each given this panel and the grid.
	/// </summary>
	void OnGetEnergy(EnergyList obj)
	{
        if (obj.list == null)
            return;
        PlayerData.AddFriendEnergy(obj);
        RedPointManager rm = AppRoot.GetInstance<RedPointManager>();
        rm.CheckFriendRed();
		if(obj.list.Count > 0)
		{
            GetEngryTip.text = obj.list.Count.ToString();
            GetEngryTip.transform.parent.gameObject.SetActive(true);
			foreach(KeyValuePair<string, EnergyInfo> kvp in obj.list)
			{
				GameObject node = (GameObject)GameObject.Instantiate(EnergyControl);
				node.transform.parent = m_energyGrid.transform;
				node.transform.localPosition = new Vector3(0f,0f,0f);
				node.transform.localScale = Vector3.one;
				//给每个控件开放布局
				m_energyGrid.Reposition();
				EnergyListUI energyUi= node.GetComponent<EnergyListUI>();		
				energyUi.SetEnergyData(kvp.Value.name, kvp.Value.uid, m_energyGrid, this);
			}
		}
	}
	
	/// <summary>
	/// Syncs the badge with PlayerData.FriendEnergyList. A null or empty list clears and hides the
	/// badge; otherwise the badge shows the count.
	/// </summary>
	public void Check_sprRedPoint()
    {
		if(PlayerData.FriendEnergyList == null || PlayerData.FriendEnergyList.Count == 0)
		{
		    GetEngryTip.text = string.Empty;
            GetEngryTip.transform.parent.gameObject.SetActive(false);
		}
		else
		{
            GetEngryTip.text = PlayerData.FriendEnergyList.Count.ToString();
            GetEngryTip.transform.parent.gameObject.SetActive(true);
		}
    }
    /// <summary>
    /// sendEnergyList refers to the cached list object itself, so while that list is non-null, uids
    /// that FriendUI appends to it are seen by rows built later.
    /// </summary>
    void OnGetSendEnergy(FriendRes obj)
    {
        m_cacheData.FriendSendEngrys = obj;
        sendEnergyList = obj.list;
    }

    void OnDeleteFrinendRes(GameResponseBase obj)
    {
        FrushFriendLst();
    }
    #endregion

    #region  事件触发

    /// <summary>
    /// Runs for both check and uncheck, and only the newly checked button acts. The button name
    /// picks the tab, clears the other flags and refreshes data; the search tab loads nothing until
    /// OnSearchClick runs. A name outside btn_1 to btn_4 reshows the current tab.
    /// </summary>
    void OnOperationSelect(UICheckbox sender)
    {

        if (sender.isChecked)
        {
            switch (sender.name)
            {
                case "btn_1":
                    m_ftype = PanelType.Friend;
                    friend = true;
                    rand = false;
                    search = false;
                    employ = false;
                    // The send-energy list is refreshed before the friend rows, so when it is
                    // cached, isPass is computed from it.
                    FrushSendEnergyList();
                    FrushFriendLst();
                    break;
                case "btn_2":
                    m_ftype = PanelType.Rand;
                    rand = true;
                    friend = false;
                    search = false;
                    employ = false;
                    FrushRandFriendlst();
                    break;
                case "btn_3":
                    m_ftype = PanelType.Search;
                    search = true;
                    rand = false;
                    friend = false;
                    employ = false;
                    break;
                
                case "btn_4":
                    employ = true;
                    search = false;
                    rand = false;
                    friend = false;
                    m_ftype = PanelType.Employ;
                    FrushEmploylst();
                    break;
            }
            ShowPanel(m_ftype);
        }
    }

    void OnSearchClick(GameObject sender)
    {
        string nameStr = m_iptname.text;
        StartCoroutine(Network.GetSearchFriendInfo(nameStr, OnGetSearchInfo));
    }

    /// <summary>
    /// Shows the result row with its add button enabled unless the user is already a friend; in
    /// that case a toast message is shown instead.
    /// </summary>
    void OnGetSearchInfo(FriendSearchRes obj)
    {
        FriendBaseData data = obj.role;
        if (m_cacheData.FriendUidDatas.list == null || !m_cacheData.FriendUidDatas.list.Contains(data.uid))
        {
            m_searchres.gameObject.SetActive(true);
            m_searchres.ShopAddFBtn();
            m_searchres.SetRandFriend(data.r_name, data.level, data.fight_power, data.uid, data.sex);
        }
        else
        {
            AppRoot.GetInstance<GameUIManager>().ShowWord("您搜索的对象已经是您好友了！");
        }
    }
    /// <summary>
    /// Hides the active tab's root behind the energy overlay; OnBackClick reverses this using the
    /// same flags.
    /// </summary>
    void OnEnergyClick()
    {
        if (friend)
        {
            m_friend.gameObject.SetActive(false);
        }
        else if (rand)
        {
            m_randfriend.gameObject.SetActive(false);
        }
        else if (search)
        {
            m_searchpanel.gameObject.SetActive(false);
        }
        else if (employ)
        {
            m_employpanel.gameObject.SetActive(false);
        }
        m_energypanel.gameObject.SetActive(true);
    }

    void OnBackClick()
    {
        if (friend)
        {
            friend = true;
            m_friend.gameObject.SetActive(true);
        }
        else if (rand)
        {
            rand = true;        
            m_randfriend.gameObject.SetActive(true);
        }
        else if (search)
        {
            search = true;    
            m_searchpanel.gameObject.SetActive(true);
        }
        else if (employ)
        {
            employ = true;
            m_employpanel.gameObject.SetActive(true);
        }
        m_energypanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Selects the clicked row and stores its 1-based position in the grid's index. Under the
    /// TopCenter pivot, FriendUIGrid lowers children at 0-based idx &gt;= index by OffSetY, so the
    /// rows after the selected one move down. Example: clicking the second row sets index to 2,
    /// shifting the third row onward.
    /// </summary>
    void OnFriendClick(GameObject obj)
    {
        int index = 0;
        foreach (FriendUI fu in friendUILst)
        {
            index++;
            fu.SetSelect(false);
            if (fu.gameObject == obj)
            {
                m_friendGrid.index = index;
                fu.SetSelect(true);
            }
        }
        m_friendGrid.Reposition();
    }

    /// <summary>
    /// Only toggles the selection frames; the hire grid's layout has no selection gap.
    /// </summary>
    void OnEmployClick(GameObject obj)
    {
        int index = 0;
        foreach (EmployUI fu in employUILst)
        {
            index++;
            fu.SetSelect(false);
            if (fu.gameObject == obj)
            {
                fu.SetSelect(true);
            }
        }
        m_employGrid.Reposition();
    }

    /// <summary>
    /// Closes this panel first (the main UI is shown and the hire cache is dropped), then opens the
    /// chat UI. FriendUI fills ChatMessageF before it sends this message.
    /// </summary>
    void OnChatClick(GameObject obj)
    {
        this.OnClose();
        AppRoot.GetInstance<GameUIManager>().ShowInsUI<ChatPanel>("chatui",100);
    }
    #endregion
}
