/*
 * Runs a league window with two top-level views, picked by whether the player's league name is
 * empty. One is a paged, searchable list of leagues the player can apply to. The other is the
 * player's own league, with info, member, building, shop and ranking sub-panels. Each server
 * request starts as a coroutine on NetworkManager with a callback in this class, and most
 * callbacks patch the locally held league, member and apply data instead of fetching again.
 * Several fields are set before a request and read by its callback (now_MemberControl,
 * now_applyControll, buildType, nowSp, now_page), so a second click before the reply changes what
 * the callback acts on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using GameData;

public class LeaguePanel : PopUIPanel
{
    /// <summary>
    /// The values 0 to 4 index MyLeague_GO and Lab_DownBtns in SetVisible and match the checkbox
    /// names btn_0 to btn_4 in OnOperationSelect, so the order of the members must stay aligned
    /// with the scene.
    /// </summary>
    enum PanelType
    {
        xinxi,
        chengyuan,
        jianshe,
        shangdian,
        liebiao,
    }

    public UISprite Btn_exit;
    /// <summary>
    /// Index 0 is the no-league list view and index 1 the own-league view; every place that
    /// switches views sets both entries so that only one is active.
    /// </summary>
    public GameObject[] League_GO;
    public GameObject[] MyLeague_GO;
    public UILabel[] Lab_DownBtns;
    public GameObject Confirm_applyList;
    public GameObject Jx_tip;
    public GameObject Huoyuedu_tip;
    public UILabel[] Flower;
    /// <summary>
    /// Five rows for the no-league list, filled by OnGetLeagueListRes and OnSearchLeagueRes; both
    /// loops index entries 0 to 4 directly.
    /// </summary>
    public LeagueListControll[] M_LeagueListControll;
    /// <summary>
    /// Five rows for the ranking sub-panel inside the own-league view, filled by
    /// OnGetLeagueListRes2 and OnSearchLeagueRes2, which also flag the player's own league.
    /// </summary>
    public LeagueListControll[] M_LeagueListControllTwo;

    /** 头部文字 */
    UILabel     lab_name;
    UILabel     lab_level;
    UILabel     lab_cmd;
    UILabel     lab_members;
    UILabel     lab_res;
    UILabel     lab_wdgx;
    /// <summary>
    /// Mirrors lab_wdgx on sub-panel 3; each write to lab_wdgx is copied here right after.
    /// </summary>
    UILabel     lab_wdgx2;
    UILabel     lab_info;

    UISprite spr_res;
    GameObject Btn_reqList;

    NetworkManager m_net;
    /// <summary>
    /// Copy of the league from the last info response, then changed locally by building upgrades,
    /// donations and notice edits without refetching.
    /// </summary>
    League my_League;
    /// <summary>
    /// Pending applicants keyed by uid; entries are removed one at a time as they are agreed or
    /// rejected.
    /// </summary>
    Dictionary<string, MemberInfos> applyMembers;

    /// <summary>
    /// Members keyed by uid from the info response; ApplyAgree adds accepted applicants here.
    /// </summary>
    Dictionary<string, Member> leagueMembers;
    Dictionary<string, MemberInfos> leagueMemberInfos;

    /// <summary>
    /// Holds hasContribute as a string, which OnClickjx and OnContributeRes1 parse on each use.
    /// </summary>
    OtherInfo leagueOtherinfo;

    LeagueInfoRes my_LeagueInfoRes;

    /// <summary>
    /// Filled by initMemberList and initJianshe, not by OnGetGetLeagueInfoRes, which uses a local;
    /// the flower, purchase, donation and member-tip code read it afterwards.
    /// </summary>
    public Member My_Member;    //自己的成员信息
    
    /// <summary>
    /// Resolves the header labels, resource bar and apply-list button once, by fixed child paths
    /// that must match the prefab hierarchy, then runs the base Awake.
    /// </summary>
    internal override void Awake()
    {
        
        lab_name = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/1/0/Lab/lab_name");
        lab_level = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/1/0/Lab/lab_level");
        lab_cmd = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/1/0/Lab/lab_cmd");
        lab_members = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/1/0/Lab/lab_members");
        lab_res = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/1/0/Lab/lab_res");
        lab_wdgx = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/1/0/Lab/lab_wdgx");
        lab_wdgx2 = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/1/3/Lab/lab_wdgx");
        lab_info = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/1/0/Lab/lab_info");

        spr_res = ObjectHelp.GetChildComponent<UISprite>(gameObject, "obj/anim/1/0/Spr/spr_res");

        Btn_reqList = transform.FindChild("obj/anim/1/0/Btn/btn_reqList").gameObject;

        m_net = AppRoot.GetInstance<NetworkManager>();

        base.Awake();

    }

    /// <summary>
    /// Zero-based page index shared by both league lists and all paging buttons; labels show
    /// now_page + 1.
    /// </summary>
    int now_page = 0;
    /// <summary>
    /// Each open starts on page 0 and, depending on whether a league name is stored, requests
    /// either the league list or the player's league info.
    /// </summary>
    public override void OnUIShow(params object[] args)
    {
        now_page = 0;
        if (PlayerData.RoleData.league_name == string.Empty) 
        {//玩家没有加入军团 显示军团列表
            League_GO[0].gameObject.SetActive(true);
            League_GO[1].gameObject.SetActive(false);

            StartCoroutine(m_net.GetLeagueList(OnGetLeagueListRes, now_page));
        }
        else 
        {//玩家已经加入军团 显示军团信息
            League_GO[0].gameObject.SetActive(false);
            League_GO[1].gameObject.SetActive(true);

            StartCoroutine(m_net.GetLeagueInfo(OnGetGetLeagueInfoRes));
        }
        base.OnUIShow(args);

    }

    /// <summary>
    /// Destroys the member rows so initMemberList rebuilds them on the next open. Resets every
    /// isClicked flag so the shop reloads. Hides the notice confirm button, then lets
    /// RedPointManager recheck league red points before the base close.
    /// </summary>
    protected override void OnClose()
    {
        ClearChild(Member_grid.transform);
        for (int i = 0, max = isClicked.Length; i < max; i++)
        {
            isClicked[i] = false;
        }
        Xiugai_queren[1].SetActive(false);
        ShowMainUI();
        RedPointManager m_redMgr = AppRoot.GetInstance<RedPointManager>();
        m_redMgr.CheckleagueRed();
        base.OnClose();
    }

    /// <summary>
    /// Total league count from the latest list response; pages are CeilToInt(all_count / 5f), so 12
    /// leagues give 12 / 5 = 2.4, rounded up to 3 pages.
    /// </summary>
    int all_count = 0;

    /// <summary>
    /// 播放军团列表
    /// </summary>
    /// <param name="obj"></param>
    private void OnGetLeagueListRes(LeagueListRes obj)
    {

        all_count = obj.allCount;

        // A null result hides all five rows and shows a single page, for example "1/1" on page 0.
        if (obj.result == null)
        {
            for (int i = 0; i < 5; i++)
            {
                M_LeagueListControll[i].gameObject.SetActive(false);
            }
            Lab_liebiaoPage0.text = (now_page + 1) + "/" + 1;
        }
        else
        {
            // With now_page 1 and all_count 12 the label reads "2/3".
            Lab_liebiaoPage0.text = (now_page + 1) + "/" + Mathf.CeilToInt(all_count / 5f);

            // Rows past the result count are hidden, so 3 results show rows 0 to 2 and hide rows 3
            // and 4.
            for (int i = 0; i < 5; i++)
            {
                if (i >= obj.result.Count)
                {
                    M_LeagueListControll[i].gameObject.SetActive(false);
                }
                else
                {
                    M_LeagueListControll[i].gameObject.SetActive(true);
                }
            }

            int index = 0;

            // Rows are filled in dictionary enumeration order, and index tracks the row being
            // filled.
            foreach (var item in obj.result)
            {
                string val = item.Value.league_name;
                if (LocalStoreData.SLeague.HasKey(val))
                {//这里需要判断 每天清吧 以免一直存
                    // The stored value is the time the apply was sent; a difference above 86400
                    // drops the mark. For example, stored 1000 and now 90000 give 89000, so the
                    // key is cleared and the row shows as not applied.
                    long currentTime = MathHelp.ConvertDateTimeInt(System.DateTime.Now);
                    long cha = currentTime - int.Parse(LocalStoreData.SLeague.GetString(val));
                    if (cha > 86400)
                    {//清除24小时的
                        LocalStoreData.SLeague.ClearKey(val);
                        M_LeagueListControll[index].SetShenqing(false);
                    }
                    else
                    {
                        M_LeagueListControll[index].SetShenqing(true);
                    }
                }
                else
                {
                    M_LeagueListControll[index].SetShenqing(false);
                }

                // List rows pass an empty third argument, while the search callbacks pass the
                // member count there.
                M_LeagueListControll[index].Show(item.Key, item.Value, string.Empty);

                index++;
            }
        }
        Debug.Log("OnGetLeagueListRes");
    }
    /// <summary>
    /// 清除已经申请的标识
    /// </summary>
    public void ClearYishengqingKey()
    {
        // Wipes every stored apply mark at once, not just one league's key.
        LocalStoreData.SLeague.ClearAll();
    }

    /// <summary>
    /// 显示军团信息
    /// </summary>
    /// <param name="obj"></param>
    private void OnGetGetLeagueInfoRes(LeagueInfoRes obj)
    {
        // Marks are cleared whenever league info arrives, since an info response means the player
        // is handled as a member.
        ClearYishengqingKey();

        //我加入了军团
        my_LeagueInfoRes = obj;

        leagueOtherinfo = obj.otherInfo;
        my_League = obj.league;
        //军团信息
        if (obj.league != null)
        {
            // Config is keyed by the league level as a string and supplies both Max_Members and
            // the Res cap used below.
            LeagueConfigItem League_config = ConfigManager.GetConfig<LeagueConfigItem>(obj.league.level.ToString());

            Debug.Log("OnGetGetLeagueInfoRes");

            // Local only; My_Member is set later by initMemberList from leagueMembers.
            Member my_member = null;
            //成员信息
            if (obj.members != null)
            {
                leagueMembers = obj.members;
                // Stops at the first member whose uid matches the role's uid and shows that
                // member's contribute / all_contribute.
                foreach (var member in obj.members)
                {
                    if (PlayerData.RoleData.uid == member.Value.uid)
                    {
                        Debug.Log("找到了");
                        my_member = member.Value;

                        lab_wdgx.text = member.Value.contribute + "/" + member.Value.all_contribute;
                        lab_wdgx2.text = lab_wdgx.text;
                        break;
                    }
                }
                lab_members.text = "" + obj.members.Count.ToString() + "/" + League_config.Max_Members.ToString();
            }
            if (obj.memberInfos != null)
            {
                leagueMemberInfos = obj.memberInfos;
            }

            lab_name.text = obj.league.league_name;
            lab_level.text = "LV." + obj.league.level.ToString();
            lab_cmd.text = obj.cmd_name;
            lab_info.text = obj.league.notice;

            int cur_res = obj.league.resource;
            int max_res = League_config.Res;
            lab_res.text = cur_res + "/" + max_res;
            // The bar fill is the plain ratio, so resource 300 with cap 1000 fills 0.3.
            spr_res.fillAmount = (float)cur_res / (float)max_res;


            // Builds the member rows now only if the grid is empty; otherwise initMemberList
            // returns early and keeps the existing rows.
            initMemberList();


            //显示申请列表
            if (my_member != null)
            {
                // Any position other than 1 requests the apply list, so members at position 1
                // never load it here.
                if (my_member.position != 1)
                {
                    StartCoroutine(m_net.GetApplyList(OnGetApplyListRes));
                }

                if (my_member.position == 9)
                {//会长不能退出军团
                    Btn_exit.gameObject.SetActive(false);
                }
            }
        }
        else//没军团
        {
            // A response without a league falls back to the list view and reloads the current
            // page.
            League_GO[0].gameObject.SetActive(true);
            League_GO[1].gameObject.SetActive(false);

            StartCoroutine(m_net.GetLeagueList(OnGetLeagueListRes, now_page));
        }
    }

    /// <summary>
    /// 收到申请玩家
    /// </summary>
    /// <param name="obj"></param>
    private void OnGetApplyListRes(ApplyListRes obj)
    {
        Debug.Log("OnGetApplyListRes");
        // A null result clears the badge count and hides its sprite.
        if (obj.result == null)
        {
            ObjectHelp.GetChildComponent<UILabel>(Btn_reqList, "lab_number").text = string.Empty;
            ObjectHelp.GetChildComponent<UISprite>(Btn_reqList, "spr_number").enabled = false;
        }
        else
        {
            ObjectHelp.GetChildComponent<UISprite>(Btn_reqList, "spr_number").enabled = true;
            ObjectHelp.GetChildComponent<UILabel>(Btn_reqList, "lab_number").text = obj.result.Count.ToString();
        }

        // Stored even when null, and OnClickApplyList later hands this value to ConfirmApplyPanel
        // as is.
        applyMembers = obj.result;

        PlayerData.AddLeagueApply(obj);
    }

    #region 军团申请
    /// <summary>
    /// Row of the last apply click; OnApplyIntoLeagueRes reads it, so it points at the most recent
    /// click.
    /// </summary>
    LeagueListControll now_LeagueListControll;
    /// <summary>
    /// 申请加入军团
    /// </summary>
    public void ApplyIntoLeague(GameObject sender)
    {
        Debug.Log("ApplyIntoLeague");
        // The button sits two levels below the row object that carries LeagueListControll.
        now_LeagueListControll = sender.transform.parent.parent.GetComponent<LeagueListControll>();

        // A full league only shows a message and sends no request.
        if (now_LeagueListControll.IsMax)
        {
            GameUIManager uiMgr = AppRoot.GetInstance<GameUIManager>();
            uiMgr.ShowWord("军团人数已满");
        }
        else
        {
            // The league is identified to the server by the row's displayed name.
            string league_name = now_LeagueListControll.Lab_leagueName.text;

            StartCoroutine(m_net.ApplyIntoLeague(OnApplyIntoLeagueRes, league_name));
        }
    }

    /// <summary>
    /// 申请结果
    /// </summary>
    private void OnApplyIntoLeagueRes(GameResponseBase obj)
    {
        // The callback marks the row as applied and stores a timestamp only when no key exists
        // yet, so an older mark keeps its original 24-hour window.
        now_LeagueListControll.SetShenqing(true);

        string val = now_LeagueListControll.Lab_leagueName.text;

        if (!LocalStoreData.SLeague.HasKey(val))
        {
            long yushenqing = MathHelp.ConvertDateTimeInt(System.DateTime.Now);
            LocalStoreData.SLeague.SetString(val, yushenqing.ToString());
        }


    }
    #endregion 军团申请

    #region 军团成员相关
    /// <summary>
    /// 军团退出  弹出关闭
    /// </summary>
    public void OnClickExitLeague()
    {
        Debug.Log("OnClickExitLeague");
        string str = "确认退出军团???\n退出24小时内不能加入军团";
        GameUIManager uiMgr = AppRoot.GetInstance<GameUIManager>();
        // trueFun sends the quit request; falseFun is the cancel callback and does nothing.
        uiMgr.ShowConfirm(str, trueFun, falseFun);
    }

    /// <summary>
    /// 确认退出军团
    /// </summary>
    void trueFun()
    {
        StartCoroutine(m_net.QuitLeague(OnQuitLeagueRes));
    }

    /// <summary>
    /// 取消退出军团
    /// </summary>
    void falseFun()
    {
    }
    /// <summary>
    /// 收到退出军队的返回
    /// </summary>
    private void OnQuitLeagueRes(GameResponseBase obj)
    {
        ClearYishengqingKey();
        Debug.Log("OnQuitLeagueRes");
        // Emptying the name makes the next OnUIShow take the list branch.
        PlayerData.RoleData.league_name = string.Empty;
        OnCloseBtnClick(gameObject);
    }
    #endregion  军团成员操作


    #region  军团封面显示
    /// <summary>
    /// Last selected sub-panel; a checkbox name outside btn_0 to btn_4 leaves the previous value
    /// and shows it again.
    /// </summary>
    PanelType m_ftype;
    /// <summary>
    /// 信息 个 成员 成员列表   8个checkbox
    /// </summary>
    /// <param name="sender"></param>
    internal void OnOperationSelect(UICheckbox sender)
    {
        // Radio checkboxes also fire for the one being unchecked, and those events are ignored so
        // each click opens one panel.
        if (sender.isChecked)
        {
            switch (sender.name)
            {
                case "btn_0":
                    m_ftype = PanelType.xinxi;
                    break;
                case "btn_1":
                    m_ftype = PanelType.chengyuan;
                    break;
                case "btn_2":
                    m_ftype = PanelType.jianshe;
                    break;
                case "btn_3":
                    m_ftype = PanelType.shangdian;
                    break;
                case "btn_4":
                    m_ftype = PanelType.liebiao;
                    break;
            }

            ShowPanel(m_ftype);
        }
    }

    /// <summary>
    /// 显示子面板
    /// </summary>
    /// <param name="type"></param>
    void ShowPanel(PanelType type)
    {
        // The xinxi panel only switches visibility; every other panel also hides the notice
        // confirm button and runs its own init.
        SetVisible(type);

        switch ((PanelType)type)
        {
            case PanelType.xinxi:
                break;
            case PanelType.chengyuan:

                Xiugai_queren[1].SetActive(false);
                initMemberList();

                break;
            case PanelType.jianshe:
                Xiugai_queren[1].SetActive(false);
                initJianshe();
                break;
            case PanelType.shangdian:
                Xiugai_queren[1].SetActive(false);
                initShop();
                break;
            case PanelType.liebiao:
                Xiugai_queren[1].SetActive(false);
                initLiebiao();
                break;
        }
    }

    /// <summary>
    /// 设置当前页按钮选中状态
    /// </summary>
    /// <param name="childType"></param>
    private void SetVisible(PanelType childType)
    {
        // The MyLeague_GO index equals the enum value, so btn_2 shows MyLeague_GO[2].
        for (int i = 0, max = MyLeague_GO.Length; i < max; i++)
        {
            MyLeague_GO[i].SetActive(i == (int)childType);
        }
        // Exactly five tab labels are recoloured: white for the current tab and a tan colour for
        // the rest.
        for (int i = 0; i < 5; i++)
        {
            if (i == (int)childType)
            {
                Lab_DownBtns[i].color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                Lab_DownBtns[i].color = new Color(0.9f, 0.7f, 0.4f, 1f);
            }
        }
    }
    #endregion 军团封面显示

    #region 成员列表
    /// <summary>
    /// Its parent is the action popup; its children are named "0" to "5" and OnClickMemberTipItem
    /// switches on those names.
    /// </summary>
    public UIGrid MemberTip_grid;
    public UIGrid Member_grid;
    public GameObject Prefab_member;
    /// <summary>
    /// Row last picked by selection or a flower click; the position-change callbacks act on it.
    /// </summary>
    MemberControl now_MemberControl;//当前选中的成员
    /// <summary>
    /// 初始化成员列表
    /// </summary>
    void initMemberList()
    {
        // Leaves early when no member data has arrived or when rows already exist, so rows are
        // only created on the first call after OnClose clears the grid.
        Member_grid.Reposition();
        if (leagueMembers == null) return;
        //布局中已经有信息了就不添加了
        if (Member_grid.transform.childCount > 0) 
        {
            return;
        }

        foreach (var member in leagueMembers)
        {
            // The player's own entry also fills the flower labels with sent and received counts.
            if (member.Key == PlayerData.RoleData.uid)
            {
                My_Member = member.Value;

                Flower[0].text = member.Value.flower_count.ToString();
                Flower[1].text = member.Value.flower_received.ToString();
            }

            GameObject memberObj = (GameObject)Instantiate(Prefab_member);
            memberObj.transform.parent = Member_grid.transform;
            memberObj.transform.localScale = Vector3.one;
            memberObj.transform.localPosition = new Vector3(0, 0, 0);

            // Scans the whole info dictionary for the same uid; because keys are unique, at most
            // one entry matches.
            MemberInfos mInfo = null;
            foreach (var membeInfo in leagueMemberInfos)
            {
                if (membeInfo.Key == member.Key)
                {
                    mInfo = membeInfo.Value;
                }
            }

            MemberControl memberControl = memberObj.GetComponent<MemberControl>();
            memberControl.Show(member.Value, mInfo);

            // Row names act as sort keys when the grid orders children by name: the position-9
            // member is "0", position-8 members are "1_" and others "2_", followed by 60 minus
            // level. For example, a position-8 member at level 50 gets "1_10", which comes before
            // a level-45 one with "1_15".
            if (member.Value.position == 9) //会长
            {
                memberObj.name = "0"; 
            }
            else if (member.Value.position == 8) //管理员
            {
                memberObj.name = "1_" + (60 - mInfo.level);
            }
            else
            {//普通成员
                memberObj.name = "2_" + (60 - mInfo.level);
            }


            Member_grid.Reposition();
            /**滑动框架拖动 上下 */
            UIForwardEvents uiFor = memberObj.GetComponent<UIForwardEvents>();
            // Forwards drag events to the scroll view so that dragging on a row scrolls the list.
            uiFor.target = Member_grid.transform.parent.gameObject;

            //单选  选中
            UIButtonMessage btnMsg = memberObj.GetComponent<UIButtonMessage>();
            // Clicking the row sends OnSelectMember to this panel with the row as sender.
            btnMsg.target = gameObject;
            btnMsg.functionName = "OnSelectMember";


            //送花的按钮事件
            if (member.Value.uid != PlayerData.RoleData.uid)
            {
                // Only other members get a working flower button; the player's own button is
                // hidden in the else branch.
                UIForwardEvents uiForwordE = ObjectHelp.GetChildComponent<UIForwardEvents>(memberObj, "Btn/btn_songhua");
                uiForwordE.target = Member_grid.transform.parent.gameObject;


                UIButtonMessage btn_songhua = ObjectHelp.GetChildComponent<UIButtonMessage>(memberObj, "Btn/btn_songhua");
                btn_songhua.target = gameObject;
                btn_songhua.functionName = "OnClickSonghua";
            }
            else
            {//自己不能送花
                memberObj.transform.FindChild("Btn/btn_songhua").gameObject.SetActive(false);
            }
        }

    }


    /// <summary>
    /// 选择成员
    /// </summary>
    /// <param name="sender"></param>
    public void OnSelectMember(GameObject sender)
    {
        // Deselects the previous row first so only one row looks selected.
        if (now_MemberControl != null) 
        {
            now_MemberControl.Select(false);
        }

        now_MemberControl = sender.GetComponent<MemberControl>();

        now_MemberControl.Select(true);

        OpenMemberTip(now_MemberControl.M_member);
    }

    /// <summary>
    /// 单击送花执行函数
    /// </summary>
    /// <param name="sender"></param>
    public void OnClickSonghua(GameObject sender)
    {
        // The flower button is two levels below the row. The row becomes the current selection,
        // and a single flower is sent to that member's uid.
        if (now_MemberControl != null)
        {
            now_MemberControl.Select(false);
        }
        now_MemberControl = sender.transform.parent.parent.GetComponent<MemberControl>();

        now_MemberControl.Select(true);
        Debug.Log("OnClickSonghua");
        StartCoroutine(m_net.SendFlower(OnSendFlowerRes, now_MemberControl.M_member.uid, 1));

    }

    /// <summary>
    /// 送花之后的操作
    /// </summary>
    /// <param name="obj"></param>
    void OnSendFlowerRes(GameResponseBase obj)
    {
        Debug.Log("OnSendFlowerRes");
        // The local count drops by one per successful reply, and the label is rewritten from it.
        My_Member.flower_count--;
        Flower[0].text = My_Member.flower_count.ToString();
        GameUIManager uiMgr = AppRoot.GetInstance<GameUIManager>();
        uiMgr.ShowWord("成功送出一朵鲜花");
    }
    /// <summary>
    /// 点击成员后弹出操作成员的列表
    /// </summary>
    /// <param name="mb"></param>
    void OpenMemberTip(Member mb)
    {
        // Clicking the player's own row opens nothing.
        if (mb == My_Member) return;
        Debug.Log("OpenMemberTip");
        //先打开 level 最低是一
        MemberTip_grid.transform.parent.gameObject.SetActive(true);

        // Buttons are shown by rank. For a viewer at position 9 and a target at position 1: button
        // 0 shows (i = 3), button 1 hides because the target is 1, button 2 shows (i = 4), and
        // button 3 shows since 9 > 1 (i = 5).
        int level_mb = My_Member.position;      //我的level
        int level_tip = mb.position;    //操作成员的level

        int i = 2;//成员按钮数目
        //变成管理员
        if (level_tip > 1 || level_mb == 1)
        {//1是最低层
            MemberTip_grid.transform.FindChild("0").gameObject.SetActive(false);
        }
        else
        {
            i++;
            MemberTip_grid.transform.FindChild("0").gameObject.SetActive(true);
        }

        if (level_mb > level_tip && level_tip != 1)
        {//免除管理员
            i++;
            MemberTip_grid.transform.FindChild("1").gameObject.SetActive(true);
        }
        else
        {
            MemberTip_grid.transform.FindChild("1").gameObject.SetActive(false);
        }

        if (level_mb == 9 && My_Member.uid != mb.uid)
        {//转让会长
            i++;
            MemberTip_grid.transform.FindChild("2").gameObject.SetActive(true);
        }
        else
        {
            MemberTip_grid.transform.FindChild("2").gameObject.SetActive(false);
        }

        if (level_mb > level_tip)
        {//逐出军团
            i++;
            MemberTip_grid.transform.FindChild("3").gameObject.SetActive(true);
        }
        else
        {
            MemberTip_grid.transform.FindChild("3").gameObject.SetActive(false);
        }

        MemberTip_grid.Reposition();

        // The background height follows the button count: the example above gives 5 * 70 + 25 =
        // 375, and a position-1 viewer sees only the two fixed buttons, 2 * 70 + 25 = 165.
        MemberTip_grid.transform.parent.FindChild("bg").localScale = new Vector3(220, i * 70 + 25, 1);
    }
    /// <summary>
    /// 隐藏Tip
    /// </summary>
    public void HideMemberTip() 
    {
        MemberTip_grid.transform.parent.gameObject.SetActive(false);
    }

    public void OnClickMemberTipItem(GameObject sender)
    {
        // Buttons "0" to "3" send ChangePosition with 8, 1, 9 and -1 for the selected member, "4"
        // does nothing and "5" sends a friend request.
        switch (sender.name)
        {
            case "0":
                StartCoroutine(m_net.ChangePosition(OnUpPositionRes, now_MemberControl.M_member.uid, 8));
                break;
            case "1":
                StartCoroutine(m_net.ChangePosition(OnDownPositionRes, now_MemberControl.M_member.uid, 1));
                break;
            case "2":
                StartCoroutine(m_net.ChangePosition(OnChangeHuizhangRes, now_MemberControl.M_member.uid, 9));
                break;
            case "3":
                StartCoroutine(m_net.ChangePosition(OnTichuRes, now_MemberControl.M_member.uid, -1));
                break;
            case "4":
                break;
            case "5":
                //加入好友
                StartCoroutine(m_net.AddFriend(now_MemberControl.M_member.uid, OnAddFriendRes));
                break;
        }
    }
    /// <summary>
    ///任长老
    /// </summary>
    /// <param name="obj"></param>
    private void OnUpPositionRes(GameResponseBase obj)
    {
        // Only the local position and the rank label change; the row keeps its old sort name until
        // the list is rebuilt.
        now_MemberControl.M_member.position = 8;
        now_MemberControl.Lab_zhiwei.text = "管理员";
        HideMemberTip();
    }

    /// <summary>
    /// 免除长老
    /// </summary>
    /// <param name="obj"></param>
    private void OnDownPositionRes(GameResponseBase obj)
    {
        now_MemberControl.M_member.position = 1;
        now_MemberControl.Lab_zhiwei.text = "成员";
        HideMemberTip();

    }

    /// <summary>
    /// 转让会长
    /// </summary>
    /// <param name="obj"></param>
    private void OnChangeHuizhangRes(GameResponseBase obj)
    {
        // The target becomes 9 and the player drops to 1 locally. The player's own row is then
        // found by uid to relabel it, stopping at the first match.
        now_MemberControl.M_member.position = 9;
        now_MemberControl.Lab_zhiwei.text = "会长";
        My_Member.position = 1;
        HideMemberTip();

        int count = Member_grid.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            MemberControl m_mc = Member_grid.transform.GetChild(i).GetComponent<MemberControl>();
            if (m_mc.M_member.uid == PlayerData.RoleData.uid)
            {
                m_mc.Lab_zhiwei.text = "成员";
                break;
            }
        }


        // The header's commander label takes the new leader's uid label text.
        lab_cmd.text = now_MemberControl.Lab_uid.text;
    }

    /// <summary>
    /// 逐出军团
    /// </summary>
    /// <param name="obj"></param>
    private void OnTichuRes(GameResponseBase obj)
    {
        // Looks up the row whose MemberControl is the selected one.
        HideMemberTip();

        int count = Member_grid.transform.childCount;
        GameObject go = null;
        for (int i = 0; i < count; i++)
        {
            MemberControl m_mc = Member_grid.transform.GetChild(i).GetComponent<MemberControl>();
            if (m_mc == now_MemberControl)
            {
                go = Member_grid.transform.GetChild(i).gameObject;
                // Destroy only takes effect at the end of the frame, so the row is deactivated
                // before Reposition so it no longer shows.
                go.SetActive(false);
                Member_grid.Reposition();
                break;
            }
        }
        if (go != null)
        {
            Destroy(go.gameObject);
        }

    }

    private void OnAddFriendRes(GameResponseBase obj)
    {
        GameUIManager uiMgr = AppRoot.GetInstance<GameUIManager>();
        uiMgr.ShowWord("成功添加好友");
    }
    #endregion

    #region 军团建设
    /// <summary>
    /// Three building controls, each shown from my_League and My_Member.
    /// </summary>
    public JiansheControll[] Jsc_arr;
    public JiansheControll now_chooseJsc;
    /// <summary>
    /// Set by UpgradeBuild to 1, 3 or 2 and read by OnUpgradeBuildRes to pick which level to raise.
    /// </summary>
    int buildType;
    /// <summary>
    /// 初始化看建设信息
    /// </summary>
    void initJianshe()
    {
        // Does nothing until member data exists; it refreshes My_Member by uid, then shows all
        // three buildings.
        if (leagueMembers == null) return;

        foreach (var item in leagueMembers)
        {
            if (item.Key == PlayerData.RoleData.uid)
            {
                My_Member = item.Value;
            }
        }

        for (int i = 0; i < 3; i++)
        {
            Jsc_arr[i].show(my_League, My_Member);
        }
    }

    /// <summary>
    /// 点击建筑物进行选择
    /// </summary>
    public void OnClickBuild(GameObject sender)
    {
        // Keeps a single selected building, reached two levels above the clicked button.
        if (now_chooseJsc != null)
        {
            now_chooseJsc.Select(false);
        }
        now_chooseJsc = sender.transform.parent.parent.GetComponent<JiansheControll>();

        now_chooseJsc.Select(true);
    }
    /// <summary>
    /// 点击升级建筑物
    /// </summary>
    /// <param name="sender"></param>
    JiansheControll now_upJsc;
    public void UpgradeBuild(GameObject sender)
    {
        // Position-1 members leave before anything is recorded or sent.
        if (My_Member.position == 1) return;//低级成员不能升级建筑物

        Debug.Log(112233);
        now_upJsc = sender.transform.parent.parent.GetComponent<JiansheControll>();
        // The row names map to build types as "0" to 1, "1" to 3 and "2" to 2, and the request is
        // sent only while the button's spr_bg sprite is enabled.
        switch (sender.transform.parent.parent.name)
        {
            case "0":
                buildType = 1;
                if (ObjectHelp.GetChildComponent<UISprite>(sender.transform, "spr_bg").enabled)
                {
                    StartCoroutine(m_net.UpgradeBuild(OnUpgradeBuildRes, buildType));
                }
                break;
            case "1":
                buildType = 3;
                if (ObjectHelp.GetChildComponent<UISprite>(sender.transform, "spr_bg").enabled)
                {
                    StartCoroutine(m_net.UpgradeBuild(OnUpgradeBuildRes, buildType));
                }
                break;
            case "2":
                buildType = 2;
                if (ObjectHelp.GetChildComponent<UISprite>(sender.transform, "spr_bg").enabled)
                {
                    StartCoroutine(m_net.UpgradeBuild(OnUpgradeBuildRes, buildType));
                }
                break;
        }
    }

    /// <summary>
    /// 收到升级返回
    /// </summary>
    /// <param name="obj"></param>
    private void OnUpgradeBuildRes(GameResponseBase obj)
    {
        Debug.Log("OnUpgradeBuildRes");
        // Type 1 raises build_money_lv, 3 raises build_shop_lv and 2 raises build_wine_lv,
        // matching the mapping in UpgradeBuild.
        switch (buildType)
        {
            case 1:
                my_League.build_money_lv ++;
                break;
            case 3:
                my_League.build_shop_lv ++;
                break;
            case 2:
                my_League.build_wine_lv ++;
                break;
        }
        // Only the upgraded building's control is redrawn.
        now_upJsc.show(my_League, My_Member);
    }
    #endregion 军团建设


    #region 军团商店
    public UIGrid Shop_grid;
    public GameObject shopControl;

    /// <summary>
    /// Slot 3 records that the shop list has loaded; OnClose resets every slot.
    /// </summary>
    public bool[] isClicked;//判断是否已经加载过军团数据


    /// <summary>
    /// 初始化军团商店信息
    /// </summary>
    void initShop()
    {
        // On the first visit the grid is emptied and the list is requested; later visits keep the
        // items already built.
        if (!isClicked[3])
        {
            ClearChild(Shop_grid.transform);
            StartCoroutine(m_net.GetShopItemList(OnGetShopItemListRes));
        }

    }

    void OnGetShopItemListRes(LeagueShopRes obj)
    {
        // The loaded flag is set when the reply arrives, not when the request is sent.
        isClicked[3] = true;
        Debug.Log("1234");
        if (obj.itemList != null)
        {
            // itemList is a list of dictionaries, and initShopItem turns each entry of each
            // dictionary into a row.
            for (int i = 0; i < obj.itemList.Count; i++)
            {
                initShopItem(obj.itemList[i]);
            }
        }
    }




    void initShopItem(Dictionary<string, ShopItems> All_item)
    {
        foreach (var item in All_item)
        {
            GameObject shop_Item = (GameObject)Instantiate(shopControl);
            shop_Item.transform.parent = Shop_grid.transform;
            shop_Item.transform.localScale = Vector3.one;
            shop_Item.transform.localPosition = Vector3.zero;
            Shop_grid.Reposition();

            // Sharing the grid as radioButtonRoot makes all shop rows one radio group.
            shop_Item.GetComponent<UICheckbox>().radioButtonRoot = Shop_grid.transform;

            ShopControl shop_item = shop_Item.GetComponent<ShopControl>();
            ShopItems config_item = item.Value;
            shop_item.SetShopEquipInfo(config_item.shop_id, config_item.tag_id, config_item.name, config_item.info,
                config_item.des, config_item.start_year, config_item.start_month, config_item.start_day,
                config_item.start_hour, config_item.end_year, config_item.end_month, config_item.end_day,
                config_item.end_hour, config_item.gold_bond, config_item.tokens, config_item.gold, config_item.type,
                config_item.item_id, config_item.item_count, config_item.state);
            shop_item.updateUiInfo(true);
            /**滑动框架拖动 上下 */
            UIForwardEvents uiFor = shop_Item.GetComponent<UIForwardEvents>();
            // The row, its buy button and its icon all forward drags to the scroll view.
            uiFor.target = Shop_grid.transform.parent.gameObject;

            //先给按钮和图标加上滑动框架效果
            UIForwardEvents buyFor = ObjectHelp.GetChildComponent<UIForwardEvents>(shop_Item, "btn_buy");
            buyFor.target = Shop_grid.transform.parent.gameObject;

            UIForwardEvents iconFor = ObjectHelp.GetChildComponent<UIForwardEvents>(shop_Item, "spr_icon");
            iconFor.target = Shop_grid.transform.parent.gameObject;



            //点击购买按钮
            UIButtonMessage itemTo = ObjectHelp.GetChildComponent<UIButtonMessage>(shop_Item, "btn_buy");
            // Only the target is set here, so the method name comes from the prefab's
            // UIButtonMessage.
            itemTo.target = gameObject;

            //点击Icon按钮
            UIButtonMessage itemTo2 = ObjectHelp.GetChildComponent<UIButtonMessage>(shop_Item, "spr_icon");
            itemTo2.target = gameObject;
        }
    }
    /// <summary>
    /// Stores the count chosen in the bulk-buy view and sends the purchase for nowSp, so OnClickBuy
    /// must have set nowSp first.
    /// </summary>
    public void yjTure(Dictionary<string, string> dic, int nowbuycount)
    {
        nowBuyCount = nowbuycount;
        ConfirmBuyFun();
    }
    /// <summary>
    /// 收到确认购买请求
    /// </summary>
    public ShopControl nowSp;
    int nowBuyCount;
    public void OnClickBuy(GameObject sender)
    {
        // The buy button's parent is the ShopControl. Its item id selects the prop config, whose
        // Overlayable flag is passed to the bulk-buy view.
        nowSp = sender.transform.parent.GetComponent<ShopControl>();
        PropConfigItem pc = ConfigManager.GetConfig<PropConfigItem>(int.Parse(nowSp.m_item_id));
        yijianBuy.gameObject.SetActive(true);
        yijianBuy.Show(nowSp, pc.Overlayable);

        // Clicking the checkbox marks this row as the selected one in the shop radio group.
        sender.transform.parent.GetComponent<UICheckbox>().OnClick();

    }
    void ConfirmBuyFun()
    {
        Debug.Log("ConfirmBuy");
        // Shop id and tag id are parsed from strings on each request, together with the stored
        // count.
        StartCoroutine(m_net.BuyLeagueShopItem(OnBuyLeagueShopItemRes, int.Parse(nowSp.m_shop_id), int.Parse(nowSp.m_tag_id), nowBuyCount));
    }

    void OnBuyLeagueShopItemRes(BuyShopRes obj)
    {
        GameUIManager _GameUIManager = AppRoot.GetInstance<GameUIManager>();
        _GameUIManager.ShowWord("购买成功", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);

        //添加购买的道具
        if (obj.bagItem != null)
        {
            // A returned bag item is added to the player's props before the contribution is
            // deducted.
            PlayerData.AddProp(obj.bagItem);
        }
        //成功之后扣除军贡
        My_Member.contribute -= int.Parse(nowSp.m_gold) * nowBuyCount;

        // The price is m_gold times nowBuyCount, taken only from contribute: m_gold "20" with a
        // count of 3 takes 60, and all_contribute stays the same.
        lab_wdgx.text = My_Member.contribute + "/" + My_Member.all_contribute;
        lab_wdgx2.text = lab_wdgx.text;
    }

    /// <summary>
    /// 点击道具icon
    /// </summary>
    public void OnClickIcon(GameObject sender)
    {
        // The icon's sprite name is parsed as the prop config id, and the row supplies item id and
        // count for the tip.
        UISprite icon = sender.GetComponent<UISprite>();
        //如果是道具点击 显示道具信息
        PropConfigItem pc = ConfigManager.GetConfig<PropConfigItem>(int.Parse(icon.spriteName));
        ShopControl shop = sender.transform.parent.GetComponent<ShopControl>();
        ModelPropData mpc = new ModelPropData(shop.m_item_id, Convert.ToInt32(shop.m_item_count), pc.Grade);

        //弹出道具属性
        Gui.ShowPropTip(mpc, null, null, false, string.Empty);

        // Clicking the icon also selects its row in the radio group.
        sender.transform.parent.GetComponent<UICheckbox>().OnClick();
    }
    public YijianViewPanel yijianBuy;


    #endregion

    #region 军团排行 列表
    public UILabel Lab_liebiaoPage0;
    public UILabel Lab_liebiaoPage;

    public UIInput Input_sousuo_0;
    public UIInput Input_sousuo;

    /// <summary>
    /// Opening the ranking tab always starts on page 0 of the shared page index.
    /// </summary>
    void initLiebiao()
    {
        now_page = 0;
        StartCoroutine(m_net.GetLeagueList(OnGetLeagueListRes2, now_page));
    }

    void OnGetLeagueListRes2(LeagueListRes obj)
    {
        all_count = obj.allCount;

        Lab_liebiaoPage.text = (now_page + 1) + "/" + Mathf.CeilToInt(all_count / 5f);

        for (int i = 0; i < 5; i++)
        {
            if (i >= obj.result.Count)
            {
                M_LeagueListControllTwo[i].gameObject.SetActive(false);
            }
            else
            {
                M_LeagueListControllTwo[i].gameObject.SetActive(true);
            }
        }

        int index = 0;

        foreach (var item in obj.result)
        {
            // The player's league is recognised by matching league_name against my_League.
            if (my_League.league_name == item.Value.league_name)
            {
                M_LeagueListControllTwo[index].IsMyLeague(true);
            }
            else
            {
                M_LeagueListControllTwo[index].IsMyLeague(false);
            }
            M_LeagueListControllTwo[index].Show(item.Key, item.Value, string.Empty); ;

            index++;
        }
        Debug.Log("OnGetLeagueListRes");
    }
    /// <summary>
    /// 排行跳转按钮
    /// </summary>
    /// <param name="sender"></param>
    public void OnClickTiaozhuan(GameObject sender)
    {
        Debug.Log("OnClickTiaozhuan");
    }
    /// <summary>
    /// 上一页按钮
    /// </summary>
    /// <param name="sender"></param>
    public void OnClickTop(GameObject sender)
    {
        Debug.Log("OnClickTop");
        // Buttons named btn_top_0 page the no-league list, and any other sender pages the ranking
        // list. The label is updated before the reply arrives, and on page 0 the first page is
        // simply requested again.
        if (sender.name == "btn_top_0")
        {
            if (now_page > 0)
            {
                now_page--;
                StartCoroutine(m_net.GetLeagueList(OnGetLeagueListRes, now_page));
                Lab_liebiaoPage0.text = now_page + 1 + "/" + Mathf.CeilToInt(all_count / 5f);
            }
            else
            {
                StartCoroutine(m_net.GetLeagueList(OnGetLeagueListRes, 0));
            }
        }
        else
        {

            if (now_page > 0)
            {
                now_page--;
                StartCoroutine(m_net.GetLeagueList(OnGetLeagueListRes2, now_page));
                Lab_liebiaoPage.text = now_page + 1 + "/" + Mathf.CeilToInt(all_count / 5f);
            }
            else
            {
                StartCoroutine(m_net.GetLeagueList(OnGetLeagueListRes2, 0));
            }
        }
    }
    /// <summary>
    /// 下一页按钮
    /// </summary>
    /// <param name="sender"></param>
    public void OnClickDown(GameObject sender)
    {
        Debug.Log("OnClickDown");
        if (sender.name == "btn_down_0")
        {
            // Advances only when a next page exists: 12 leagues give 3 pages, so from index 1 it
            // moves to 2, and from 2 it stays.
            if (now_page + 1 < Mathf.CeilToInt(all_count / 5f))
            {
                now_page++;
                StartCoroutine(m_net.GetLeagueList(OnGetLeagueListRes, now_page));
                Lab_liebiaoPage0.text = now_page + 1 + "/" + Mathf.CeilToInt(all_count / 5f);
            }
        }
        else
        {
            if (now_page + 1 < Mathf.CeilToInt(all_count / 5f))
            {
                now_page++;
                StartCoroutine(m_net.GetLeagueList(OnGetLeagueListRes2, now_page));
                Lab_liebiaoPage.text = now_page + 1 + "/" + Mathf.CeilToInt(all_count / 5f);
            }
        }
    }

    /// <summary>
    /// 搜索记录
    /// </summary>
    /// <param name="sender"></param>
    public void OnClickSousuo(GameObject sender)
    {
        // The sender name selects which input box and which result callback are used; an empty
        // search text sends nothing.
        if (sender.name == "btn_sousuo_0")
        {
            if(!string.IsNullOrEmpty(Input_sousuo_0.text))
            {
                StartCoroutine(m_net.SearchLeague(OnSearchLeagueRes, Input_sousuo_0.text));
            }
        }
        else 
        {
            if(!string.IsNullOrEmpty(Input_sousuo.text))
            {
                StartCoroutine(m_net.SearchLeague(OnSearchLeagueRes2, Input_sousuo.text));
            }
        }
    }
    /// <summary>
    /// 搜索结果
    /// </summary>
    /// <param name="obj"></param>
    void OnSearchLeagueRes(LeagueSearchRes obj)
    {
            
        // A null league only shows a message and leaves the current rows as they were.
        if(obj.league == null)
        {
            GameUIManager _GameUIManager = AppRoot.GetInstance<GameUIManager>();
            _GameUIManager.ShowWord("未找到此军团");
        }
        else 
        {
            // A found league takes row 0 alone, and rows 1 to 4 are hidden.
            for (int i = 0; i < 5; i++)
            {
                if (i == 0)
                {
                    M_LeagueListControll[i].gameObject.SetActive(true);
                }
                else
                {
                    M_LeagueListControll[i].gameObject.SetActive(false);
                }
            }
            string val = obj.league.league_name;

            // The 24-hour apply mark is checked the same way as in the list callback.
            if (LocalStoreData.SLeague.HasKey(val))
            {//这里需要判断 每天清吧 以免一直存
                long currentTime = MathHelp.ConvertDateTimeInt(System.DateTime.Now);
                long cha = currentTime - int.Parse(LocalStoreData.SLeague.GetString(val));
                if (cha > 86400)
                {//清除24小时的
                    LocalStoreData.SLeague.ClearKey(val);
                    M_LeagueListControll[0].SetShenqing(false);
                }
                else
                {
                    M_LeagueListControll[0].SetShenqing(true);
                }
            }

            // The search reply carries the member count separately, so it is passed as the third
            // argument with an empty key.
            M_LeagueListControll[0].Show(string.Empty, obj.league, obj.memberCount.ToString());
        }
        Debug.Log("OnSearchLeagueRes2");
    }
    void OnSearchLeagueRes2(LeagueSearchRes obj)
    {

        if (obj.league == null)
        {
            GameUIManager _GameUIManager = AppRoot.GetInstance<GameUIManager>();
            _GameUIManager.ShowWord("未找到此军团");
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                if (i == 0)
                {
                    M_LeagueListControllTwo[i].gameObject.SetActive(true);
                }
                else
                {
                    M_LeagueListControllTwo[i].gameObject.SetActive(false);
                }
            }
            // The ranking-tab variant also flags whether the found league is the player's own.
            if (my_League.league_name == obj.league.league_name)
            {
                M_LeagueListControllTwo[0].IsMyLeague(true);
            }
            else
            {
                M_LeagueListControllTwo[0].IsMyLeague(false);
            }

            M_LeagueListControllTwo[0].Show(string.Empty, obj.league, obj.memberCount.ToString());
        }
        Debug.Log("OnSearchLeagueRes2");

    }


    /// <summary> 
    /// 创建军团
    /// </summary>
    public void OnClickCreatLeague(GameObject sender)
    {
        GameUIManager _GameUIManager = AppRoot.GetInstance<GameUIManager>();
        // The confirm and cancel callbacks receive the league name typed into the confirm panel.
        _GameUIManager.ShowInputConfirm<ConfirmLeaguePanel>("confirmui_League", ConfirmBuy, CancelCreat);
    }
    #region 军团创建确定
    /// <summary>
    /// 收到创建军团的确认按钮
    /// </summary>
    /// <param name="lbVal"></param>
    public void ConfirmBuy(string lbVal)
    {//军团名字
        GameUIManager _GameUIManager = AppRoot.GetInstance<GameUIManager>();
        // The level check comes first, so a player below level 20 gets the level message even with
        // an empty name.
        if (PlayerData.Lv >= 20)
        {
            if (string.IsNullOrEmpty(lbVal))
            {
                _GameUIManager.ShowWord("军团名称不能为空");
            }
            else
            {

                StartCoroutine(m_net.CreatLeague(OnCreatLeagueRes, lbVal));
            }
        }
        else
        {
            _GameUIManager.ShowWord("角色达到20级方可创建军团");
        }

    }
    /// <summary>
    /// 取消创建
    /// </summary>
    public void CancelCreat()
    {
    }
    void OnCreatLeagueRes(LeagueRes obj)
    {
        Debug.Log("OnCreatLeagueRes");
        // 200 Ingot is deducted locally once the create reply arrives, then the own-league view is
        // shown and its info requested.
        PlayerCost cost = new PlayerCost();
        cost.Ingot = 200;
        PlayerData.Cost(cost);

        League_GO[0].gameObject.SetActive(false);
        League_GO[1].gameObject.SetActive(true);

        StartCoroutine(m_net.GetLeagueInfo(OnGetGetLeagueInfoRes));

        // The league name is stored after the info request has started but before its reply can
        // run.
        PlayerData.RoleData.league_name = obj.league.league_name;
    }
    #endregion
    #endregion


    #region 捐献军团资源
    /// <summary>
    /// Index 1 is the notice confirm button, which is hidden whenever a sub-panel other than info
    /// opens.
    /// </summary>
    public GameObject[] Xiugai_queren;
    public UISprite Brt_xiugai;
    /// <summary>
    /// 捐献按钮
    /// </summary>
    /// <param name="sender"></param>
    internal void OnJuanxianSelect(UICheckbox sender)
    {
        // Checkbox btn_0 picks the ingot donation and btn_1 picks the gold donation; unchecked
        // events are ignored.
        if (sender.isChecked)
        {
            switch (sender.name)
            {
                case "btn_0":
                    Jx_1();
                    break;
                case "btn_1":
                    Jx_2();
                    break;
            }
        }
    }
    /// <summary>
    /// Donation type sent to Contribute: 2 after Jx_1 and 1 after Jx_2, and 0 before either runs.
    /// </summary>
    int yb_gold;

    //捐献类型按钮回调
    void Jx_1()
    {
        yb_gold = 2;
        Lab_jx_1.text = "捐献元宝";
        Lab_jx_2.text = "         ( 1         =10贡献 )";
        Spr_jx_icon.spriteName = "jx_yuanbao";
    }
    void Jx_2()
    {
        yb_gold = 1;
        Lab_jx_1.text = "捐献金币";
        Lab_jx_2.text = " ( 20000       =10贡献 )";
        Spr_jx_icon.spriteName = "jx_gold";
    }

    /// <summary>
    /// 捐献
    /// </summary>
    public void OnClickjx(GameObject sender)
    {
        Debug.Log("OnClickjx");
        Jx_tip.SetActive(true);
        // Shows the remaining daily allowance as 1000 minus hasContribute, so "300" already
        // donated shows 700.
        Lab_jx_today.text = (1000 - int.Parse(leagueOtherinfo.hasContribute)).ToString();
    }


    public UISprite Spr_jx_icon;    //jx_tip中的元宝或金币
    public UILabel Lab_jx_1;    //jx_tip中的元宝或金币
    public UILabel Lab_jx_2;    //jx_tip中的元宝或金币
    public UILabel Lab_jx_today;
    public UILabel Lab_jx_value;
    /// <summary>
    /// 捐献按钮关闭
    /// </summary>
    /// <param name="sender"></param>
    public void OnCloseJx_tip(GameObject sender)
    {
        Debug.Log("OnCloseApplyList");
        Jx_tip.SetActive(false);
    }
    /// <summary>
    /// 收到捐献返回
    /// </summary>
    /// <param name="obj"></param>
    void OnContributeRes1(ContributeRes obj)
    {
        // The task counter is increased on every reply while isleagueGx is false, whatever the
        // outcome.
        TaskManager _TaskManager = AppRoot.GetInstance<TaskManager>();
        if (!_TaskManager.isleagueGx)
        {
            _TaskManager.m_leagueGxCount++;
        }
        GameUIManager _GameUIManager = AppRoot.GetInstance<GameUIManager>();
        
        // A contribute of 0 in the reply is treated as a failed donation for the message.
        if (obj.contribute == 0)
        {
            _GameUIManager.ShowWord("金币不足,捐献失败");
        }
        else
        {
            CacheData cacheData = AppRoot.GetInstance<CacheData>();
            cacheData.Num_add(4, 1);
            _GameUIManager.ShowWord("捐献成功");
        }


        // 如果消耗的是元宝，则消耗绑定元宝
        if (yb_gold == 2)
        {
            PlayerData.RoleData.gold_bond -= obj.goldBond;
        }
        else
        {
            PlayerData.RoleData.gold -= obj.useGold;
        }


        // Remaining allowance and donated total move by the same amount, so donating 50 turns 700
        // into 650 and "300" into "350".
        Lab_jx_today.text = (int.Parse(Lab_jx_today.text) - obj.contribute).ToString();
        leagueOtherinfo.hasContribute = (int.Parse(leagueOtherinfo.hasContribute) + obj.contribute).ToString();

        My_Member.contribute += obj.contribute;
        My_Member.all_contribute += obj.contribute;

        lab_wdgx.text = My_Member.contribute + "/" + My_Member.all_contribute;
        lab_wdgx2.text = lab_wdgx.text;


        // The league resource grows by the contribution, and only the text is refreshed against
        // the level cap, not the fill bar.
        my_League.resource += obj.contribute;

        LeagueConfigItem League_config = ConfigManager.GetConfig<LeagueConfigItem>(my_League.level.ToString());

        lab_res.text = my_League.resource + "/" + League_config.Res;
    }

    /// <summary>
    /// 确认捐献
    /// </summary>
    public void Jx_yes()
    {
        // The tip closes first. Text that does not parse as an int shows the invalid-number
        // message and sends nothing.
        Jx_tip.SetActive(false);
        int jxtomestone;
        if (int.TryParse(Lab_jx_value.text, out jxtomestone))
        {
            if (!string.IsNullOrEmpty(Lab_jx_value.text))
            {
                StartCoroutine(m_net.Contribute(OnContributeRes1, yb_gold, int.Parse(Lab_jx_value.text)));

            }
            Debug.Log(Lab_jx_value.text);//捐献资源数量
        }
        else 
        {
            GameUIManager _GameUIManager = AppRoot.GetInstance<GameUIManager>();
            _GameUIManager.ShowWord("捐献数字非法");
        }
    }
    /// <summary>
    /// 取消捐献
    /// </summary>
    public void Jx_no()
    {
        Jx_tip.SetActive(false);
    }
    #endregion 捐献军团资源

    #region 军团申请列表相关
    /// <summary>
    /// Applicant row of the last agree or reject click, read by both reply callbacks.
    /// </summary>
    ApplyControll now_applyControll;
    /// <summary>
    /// 点击申请列表按钮
    /// </summary>
    /// <param name="sender"></param>
    public void OnClickApplyList(GameObject sender)
    {
        Debug.Log("OnClickApplyList");
        Debug.Log(applyMembers);

        // Opens the apply popup with the cached applicants and this panel's object.
        Confirm_applyList.SetActive(true);

        ConfirmApplyPanel cap = Confirm_applyList.GetComponent<ConfirmApplyPanel>();
        
        cap.Show(applyMembers, gameObject);
    }
    /// <summary>
    /// 关闭申请列表按钮
    /// </summary>
    /// <param name="sender"></param>
    public void OnCloseApplyList(GameObject sender)
    {
        Debug.Log("OnCloseApplyList");
        Confirm_applyList.SetActive(false);
    }

    /// <summary>
    /// 申请的同意按钮
    /// </summary>
    public void ApplyAgree(GameObject sender)
    {
        Debug.Log("ApplyAgree");

        // The button is two levels below the ApplyControll row; its buttons are hidden before the
        // request so it cannot be clicked twice.
        now_applyControll = sender.transform.parent.parent.GetComponent<ApplyControll>();

        string uid = now_applyControll.uid;

        now_applyControll.hideBtns();


        StartCoroutine(m_net.ApplyAgree(OnGetApplyAgreeRes, uid));
    }

    /// <summary>
    /// 收到申请的同意返回
    /// </summary>
    /// <param name="obj"></param>
    private void OnGetApplyAgreeRes(GameResponseBase obj)
    {
        Debug.Log("OnGetApplyAgreeRes");
        //加入成员列表


        Member member = new Member();
        // A new member starts at position 1 with zero contribution and 10 flowers.
        member.league_name = my_League.league_name;
        member.uid = now_applyControll.uid;
        member.position = 1;
        member.contribute = 0;
        member.all_contribute = 0;
        member.flower_count = 10;
        member.flower_received = 0;
        member.last_flowwer_time = string.Empty;

        // Dictionary.Add throws if this uid is already a key.
        leagueMembers.Add(now_applyControll.uid, member);

        //成员 条目
        addPersonToMemberGrid(member, now_applyControll.M_MemberInfos);
        //申请列表
        foreach (var item in applyMembers)
        {
            if (now_applyControll.uid == item.Key)
            {
                // Removal is followed right away by break, because continuing a foreach after
                // changing the dictionary would throw.
                applyMembers.Remove(item.Key);
                break;
            }
        }
        // The badge count is recomputed from the remaining applicants.
        if (applyMembers == null || applyMembers.Count == 0)
        {
            ObjectHelp.GetChildComponent<UILabel>(Btn_reqList, "lab_number").text = string.Empty;
            ObjectHelp.GetChildComponent<UISprite>(Btn_reqList, "spr_number").enabled = false;
        }
        else
        {
            ObjectHelp.GetChildComponent<UISprite>(Btn_reqList, "spr_number").enabled = true;
            ObjectHelp.GetChildComponent<UILabel>(Btn_reqList, "lab_number").text = applyMembers.Count.ToString();
        }

        PlayerData.RemoveLeagueApply(now_applyControll.uid);

        // The badge sprite is set again from PlayerData's apply list, so that list decides the
        // final sprite state.
        if (PlayerData.LeagueApplyList.Count > 0)
        {
            ObjectHelp.GetChildComponent<UISprite>(Btn_reqList, "spr_number").enabled = true;
        }
        else
        {
            ObjectHelp.GetChildComponent<UISprite>(Btn_reqList, "spr_number").enabled = false;
        }
    }
    /// <summary>
    /// 同意添加新成员条目到储存表中
    /// </summary>
    /// <param name="mInfo"></param>
    void addPersonToMemberGrid(Member member, MemberInfos mInfo)
    {
        // Builds one row like initMemberList does but without a sort name, and always wires the
        // flower button, since an accepted applicant is never the player.
        GameObject memberObj = (GameObject)Instantiate(Prefab_member);
        memberObj.transform.parent = Member_grid.transform;
        memberObj.transform.localScale = Vector3.one;
        memberObj.transform.localPosition = new Vector3(0, 0, 0);

        Member_grid.Reposition();

        MemberControl memberControl = memberObj.GetComponent<MemberControl>();
        memberControl.Show(member, mInfo);

        /**滑动框架拖动 上下 */
        UIForwardEvents uiFor = memberObj.GetComponent<UIForwardEvents>();
        uiFor.target = Member_grid.transform.parent.gameObject;

        //单选  选中
        UIButtonMessage btnMsg = memberObj.GetComponent<UIButtonMessage>();
        btnMsg.target = gameObject;
        btnMsg.functionName = "OnSelectMember";

        //送花的按钮事件

        UIForwardEvents uiForwordE = ObjectHelp.GetChildComponent<UIForwardEvents>(memberObj, "Btn/btn_songhua");
        uiForwordE.target = Member_grid.transform.parent.gameObject;


        UIButtonMessage btn_songhua = ObjectHelp.GetChildComponent<UIButtonMessage>(memberObj, "Btn/btn_songhua");
        btn_songhua.target = gameObject;
        btn_songhua.functionName = "OnClickSonghua";

    }

    /// <summary>
    /// 申请的拒绝按钮
    /// </summary>
    public void ApplyReject(GameObject sender)
    {
        // Same lookup as ApplyAgree: read the uid, hide the row's buttons, then send the reject
        // request.
        now_applyControll = sender.transform.parent.parent.GetComponent<ApplyControll>();
        string uid = now_applyControll.uid;

        now_applyControll.hideBtns();
        Debug.Log("ApplyReject");
        StartCoroutine(m_net.ApplyReject(OnGetApplyRejectRes, uid));
    }
    /// <summary>
    /// 收到拒绝消息回调
    /// </summary>
    /// <param name="obj"></param>
    private void OnGetApplyRejectRes(GameResponseBase obj)
    {
        Debug.Log("OnGetApplyRejectRes");

        foreach (var item in applyMembers)
        {
            if (now_applyControll.uid == item.Key)
            {
                // Same remove-then-break as in the agree callback.
                applyMembers.Remove(item.Key);
                break;
            }
        }

        PlayerData.RemoveLeagueApply(now_applyControll.uid);

        // Only the badge sprite is refreshed here; the count label keeps its earlier text.
        if (PlayerData.LeagueApplyList.Count > 0)
        {
            ObjectHelp.GetChildComponent<UISprite>(Btn_reqList, "spr_number").enabled = true;
        }
        else
        {
            ObjectHelp.GetChildComponent<UISprite>(Btn_reqList, "spr_number").enabled = false;
        }
    }

    #endregion 申请列表相关

    #region 军团公告
    public UILabel lb1;
    public UILabel lb2;
    /// <summary>
    /// 点击军团公告的确认按钮
    /// </summary>
    public void OnClickQueren()
    {
        // Sends the current header info text; my_League.notice changes only when the reply
        // arrives.
        Debug.Log("OnClickQueren");

        StartCoroutine(m_net.UpdateNotice(OnUpdateNoticeRes, lab_info.text));//更改notice文字

    }
    void OnUpdateNoticeRes(GameResponseBase obj)
    {
        my_League.notice = lab_info.text;
        Xiugai_queren[1].SetActive(false);
        Brt_xiugai.Greyed = false;

    }
    /// <summary>
    /// 点击军团公告的修改按钮
    /// </summary>
    public void UpdateNotice()
    {
        // Shows the confirm button and greys the edit button until OnUpdateNoticeRes restores it.
        Xiugai_queren[1].SetActive(true);

        Brt_xiugai.Greyed = true;
        Debug.Log("UpdateNotice");
    }
    #endregion 军团公告

    #region 通用
    void ClearChild(Transform trs)
    {
        // Walks the children from last to first and destroys each one; Destroy is deferred to the
        // end of the frame, so childCount stays the same during the loop.
        int count = trs.childCount;
        for (int i = count - 1; i >= 0; i--)
        {
            Destroy(trs.GetChild(i).gameObject);
        }
    }
    #endregion 通用

    #region 军团活跃度
    public UILabel[] Lab_huoyuedu;

    public void OnClickHuoyuedu()
    {
        Debug.Log("点击打开活跃度");
        Huoyuedu_tip.SetActive(true);

        // Shows the league's vitality and the response's vitality, each next to a fixed 300
        // written as text.
        Lab_huoyuedu[0].text = my_League.vitality.ToString();
        Lab_huoyuedu[1].text = "300)";

        Lab_huoyuedu[2].text = my_LeagueInfoRes.vitality.ToString();
        Lab_huoyuedu[3].text = "/300";
    }
    public void OnCloseHuoyuedu()
    {
        Huoyuedu_tip.SetActive(false);
    }
    #endregion
}
