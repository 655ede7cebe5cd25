/*
 * Picks the team before a battle. Show records the stage config, level string, daily flag and
 * optional filter. In Hero mode it then fills m_grid1 with owned heroes, preselecting saved team
 * members, and fills m_grid2 with friends to hire from the server. Clicking a list entry copies it
 * into grid_wujiang or grid_friend, and the child counts of those two grids are the team: five
 * slots in all, at most one friend, with the player hero placed automatically. Adds and removes
 * update NumTeamPower. OnAtkBtnClick may ask for confirmation, books the friend through UseEmploy,
 * and then OnEnterBattle saves the team and starts the PvE battle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroIntoBattlePanel : PopUIPanel
{
    public UISprite EffectIcon;
    public UILabel Lb;
    public GameObject wujiangPrefab;
    public GameObject friendPrefab;
    public GameObject GoBattleHeroPrefab;
    /// <summary>
    /// panel1 holds m_grid1, the owned-hero list. panel2 holds m_grid2, the friend list; Show hides
    /// panel2 for low levels.
    /// </summary>
    public GameObject panel1;
    public GameObject panel2;
    /// <summary>
    /// These grids hold the chosen team: grid_wujiang takes own heroes, including the player hero,
    /// and grid_friend takes the single chosen friend. Their child counts drive the slot checks.
    /// </summary>
    public UIGrid grid_wujiang;
    public UIGrid grid_friend;
    public GameObject Bg2;

    private UISprite m_pos1;
    private GameObject m_pos2;

    public UILabel m_labTeamPower;

    public UICheckbox CameraCheck;

    #region 私有成员

    private NetworkManager m_net;
    private UIGrid m_grid1;
    private UIGrid m_grid2;

    /// <summary>
    /// Receives the HeroControl of every owned-hero entry that AddHero creates.
    /// </summary>
    private readonly List<HeroControl> m_heros = new List<HeroControl>();

    private int m_pw;

    /// <summary>
    /// Setting this also rewrites m_labTeamPower, so each += or -= refreshes the shown power. Awake
    /// and OnClose reset it to 0.
    /// </summary>
    public int NumTeamPower
    {
        get { return m_pw; }
        set
        {
            m_pw = value;
            m_labTeamPower.text = m_pw.ToString();
        }
    }

    #endregion

    private MapHardConfigItem m_mapHard;

    private string m_blevel;

    private bool m_isdaily;

    /// <summary>
    /// Filter for daily mode: heroes and friends for which it returns false are left out of the
    /// lists.
    /// </summary>
    private System.Func<GameData.RedHeroData, bool> m_act;

    /// <summary>
    /// The map UI is found by path in Awake. It stays hidden while this panel is open, and
    /// OnCloseBtnClick shows it again.
    /// </summary>
    private GameObject m_hideMapUI;
    #region 公共代码

    /// <summary>
    /// Stage id given to Show; it only decides whether CheckRuanyindao shows its guide.
    /// </summary>
    private int m_gkId = 0;

    /// <summary>
    /// Sets the fields that the list builders read, then starts those builders. m_team is assigned
    /// after InitWujiangData starts, and this still works because that coroutine always yields at
    /// least once before ShowHeros reads m_team.
    /// </summary>
    public void Show(MapHardConfigItem mhci, string blevel, bool isdaily = false, System.Func<GameData.RedHeroData, bool> action = null,int gkId = 0)
    {
        m_gkId = gkId;

        m_isdaily = isdaily;
        m_act = action;
        EffectIcon.color = new Color(1, 1, 1, 0);
        m_mapHard = mhci;
        m_blevel = blevel;
       
        // While SLevel.CurLevel is below 10110007, the friend panel is hidden and Bg2 and Lb are
        // shown in its place.
        if (LocalStoreData.SLevel.CurLevel < 10110007)
        {
            panel2.gameObject.SetActive(false);
            Bg2.SetActive(true);
            Lb.gameObject.SetActive(true);
        }
        else
        {
            panel2.gameObject.SetActive(true);
            Lb.gameObject.SetActive(false);
            Bg2.SetActive(false);
        }

        // Hero mode loads owned heroes and then friends, because InitWujiangData ends by calling
        // InitFriendData. Friend mode loads only friends.
        if (m_ftype == PanelType.Hero)
        {
            StartCoroutine(InitWujiangData());
        }
        else if (m_ftype == PanelType.Friend)
        {
            InitFriendData();
        }

        // Daily battles skip the saved team, so no hero is preselected.
        if (!isdaily)
        {
            m_team = LocalStoreData.STeam.GetTeam();
        }
        // The map UI is hidden again on every Show, not only in Awake, because OnCloseBtnClick
        // reactivates it.
        if (m_hideMapUI)
        {
            m_hideMapUI.SetActive(false);
        }

        CameraCheck.isChecked = PlayerData.IsActiveBigSkillCam;
        
    }

    /// <summary>
    /// Shows the friend-help guide for stage 10110008 once. It is skipped when SSoftBoot already
    /// stores the key or when a child with that name already exists. Des_SoftBoot_10110008 removes
    /// the guide and stores the key.
    /// </summary>
    private void CheckRuanyindao(int gkId)
    {
        if (gkId == 10110008)
        {
            if (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_10110008"))
            {
                var oldnewBieBtn = transform.FindChild("SoftBoot_10110008");

                if (oldnewBieBtn == null)
                {
                    var ceshiArr = new List<float>();
                    ceshiArr.Add(0);
                    ceshiArr.Add(0);
                    ceshiArr.Add(200);
                    ceshiArr.Add(330);
                    ceshiArr.Add(170);
                    ceshiArr.Add(200);
                    var gameui = AppRoot.GetInstance<GameUIManager>();
                    gameui.ShowSoftBootPanel2("SoftBoot_10110008", "主公,这一关敌人很强,请好友来帮忙吧", transform, ceshiArr, "Guide", 2, "up", 0);
                }
                return;
            }
        }
    }
    /// <summary>
    /// Runs on any friend click. It destroys the guide if one is present and records its key so
    /// that CheckRuanyindao does not show it again; when no guide is present, nothing is stored.
    /// </summary>
    private void Des_SoftBoot_10110008()
    {
        var tmp = ObjectHelp.GetChildComponent<SoftBootPanel>(transform, "SoftBoot_10110008");
        if (tmp != null)
        {
            Destroy(tmp.gameObject);

            if (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_10110008"))
            {
                LocalStoreData.SSoftBoot.SetInt("SoftBoot_10110008", 1);
            }
        }
    }

    /// <summary>
    /// Caches NetworkManager and both list grids (the child named grid under panel1 and under
    /// panel2) before Show uses them.
    /// </summary>
    internal override void Awake()
    {
        base.Awake();
        m_net = AppRoot.GetInstance<NetworkManager>();
        m_grid1 = ObjectHelp.GetChildComponent<UIGrid>(panel1, "grid");
        m_grid2 = ObjectHelp.GetChildComponent<UIGrid>(panel2, "grid");
        NumTeamPower = 0;
        m_hideMapUI = GameObject.Find("UI/Camera/Panel/mapUI");
        if (m_hideMapUI != null)
        {
            m_hideMapUI.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys the entries in all four grids so that the next Show starts empty, and resets the
    /// power. In the town scene it then opens DayBattlePanel.
    /// </summary>
    protected override void OnClose()
    {
        NumTeamPower = 0;
        ClearChild(m_grid1.transform);
        ClearChild(m_grid2.transform);
        ClearChild(grid_wujiang.transform);
        ClearChild(grid_friend.transform);
        ShowMainUI();
        base.OnClose();
        if (GameManager.TownTag == Application.loadedLevelName)
        {
            var gameui = AppRoot.GetInstance<GameUIManager>();
            gameui.ShowInsUI<DayBattlePanel>("daybattleui", 100, new object[0]);
        }
    }

    /// <summary>
    /// Walks the children from last to first. Destroy is deferred to the end of the frame, so
    /// childCount does not drop during the loop.
    /// </summary>
    private void ClearChild(Transform trs)
    {
        int childnum = trs.childCount;
        for (int i = childnum - 1; i >= 0; i--)
        {
            var child = trs.GetChild(i);
            Destroy(child.gameObject);
        }
    }

    private void InitFriendData()
    {
        // The network coroutine calls OnGetEmployListRes with the server reply.
        StartCoroutine(m_net.GetEmployList(OnGetEmployListRes));
    }

    private void OnGetEmployListRes(SerData.AllEmployRes obj)
    {
        // If infos is null, nothing is listed and the guide is not checked. Otherwise the guide
        // check runs before any friend entry is added.
        if (obj.infos != null)
        {
            CheckRuanyindao(m_gkId);
            foreach (var employ in obj.infos)
            {
                var redhero = new GameData.RedHeroData(new GameData.RedHeroBattleData(employ.general));
                // Friends that the filter rejects are skipped only in daily mode and only when a
                // filter is set.
                if (m_isdaily && m_act != null)
                {
                    if (!m_act(redhero))
                        continue;
                }
                AddFriend(redhero, employ.roleName, employ.isFriend);
            }
        }
    }

    /// <summary>
    /// Creates a friend list entry in m_grid2 at z = -1 and routes its click to
    /// OnFriendSelectBtnClick, with the entry as sender.
    /// </summary>
    private void AddFriend(GameData.RedHeroData hero, string roleName, bool isFriend)
    {
        var wujiangObj = (GameObject)Instantiate(friendPrefab);
        wujiangObj.transform.parent = m_grid2.transform;
        wujiangObj.transform.localScale = Vector3.one;
        wujiangObj.transform.localPosition = new Vector3(0, 0, -1f);
        m_grid2.Reposition();
        var control = wujiangObj.GetComponent<FriendBattleControl>();
        control.Data = hero;
        control.SetInfo(roleName, isFriend);
        var button = wujiangObj.GetComponent<UIButtonMessage>();
        button.target = gameObject;
        button.functionName = "OnFriendSelectBtnClick";
    }

    /// <summary>
    /// Toggles a friend list entry; an active Frame marks it as selected. Selecting needs a free
    /// friend slot and PlayerData.Gold of at least the entry's Gold, and this gold is only checked
    /// here, not deducted. Deselecting subtracts the entry's Power and destroys everything in
    /// grid_friend.
    /// </summary>
    public void OnFriendSelectBtnClick(GameObject sender)
    {
        var control = sender.GetComponent<FriendBattleControl>();

        if (control.Data == null)
            return;

        Des_SoftBoot_10110008();


        if (control.Frame.gameObject.activeSelf == false)
        {
            if (CanAddFriend())
            {
                if (PlayerData.Gold >= control.Gold)
                {
                    control.Select(true);
                    m_pos1 = control.Spicon;
                    AddToFriendTeam(control.Data, control.Power);
                }
                else
                {
                    var UImgr = AppRoot.GetInstance<GameUIManager>();
                    UImgr.ShowWord("金币不足");
                }
            }
        }
        else
        {
            NumTeamPower -= control.Power;
            control.Select(false);
            m_pos1 = control.Spicon;
            m_pos2 = sender.gameObject;
            ClearChild(grid_friend.transform);              
        }
    }

    /// <summary>
    /// Allows a friend only when grid_friend is empty and fewer than five own entries are chosen.
    /// Example: the player plus 3 heroes (4 entries) with no friend returns true; 5 entries return
    /// false and show the hero-limit message.
    /// </summary>
    private bool CanAddFriend()
    {
        var num = grid_friend.transform.childCount;
        var wujiangNum = grid_wujiang.transform.childCount;

        if (num < 1 && wujiangNum < 5)
        {
            return true;
        }

        var UImgr = AppRoot.GetInstance<GameUIManager>();
        // When both limits are hit, the friend-limit message is the one shown.
        if (num > 0)
        {
            UImgr.ShowWord("最多选择一位好友助阵");
        }
        else if (wujiangNum > 4)
        {
            UImgr.ShowWord("武将不能超过五个");
        }

        return false;
    }

    /// <summary>
    /// Adds the friend's Power to the team total and puts a battle entry in grid_friend whose click
    /// goes to OnFriendRemoveBtnClick.
    /// </summary>
    private void AddToFriendTeam(GameData.RedHeroData hero, int power)
    {
        NumTeamPower += power;

        var wujiangObj = (GameObject)Instantiate(GoBattleHeroPrefab);
        wujiangObj.transform.parent = grid_friend.transform;
        wujiangObj.transform.localScale = Vector3.one;
        wujiangObj.transform.localPosition = new Vector3(0, 0, -1f);
        grid_friend.Reposition();
        var control = wujiangObj.GetComponent<HeroControl>();
        control.Data = hero;
        var button = wujiangObj.GetComponent<UIButtonMessage>();
        button.target = gameObject;
        button.functionName = "OnFriendRemoveBtnClick";

        m_pos2 = wujiangObj.gameObject;
    }


    /// <summary>
    /// Finds the list entry in m_grid2 with the same GeneralID that is still selected, deselects it
    /// and subtracts its Power, then destroys the clicked battle entry. If no selected match
    /// exists, the entry is destroyed and the power is left unchanged.
    /// </summary>
    internal void OnFriendRemoveBtnClick(GameObject sender)
    {
        int childNum = m_grid2.transform.childCount;
        for (int i = 0; i < childNum; i++)
        {
            var child = m_grid2.transform.GetChild(i);
            var hero = child.GetComponent<FriendBattleControl>();
            if (hero.Data.BattleData.GeneralID == sender.GetComponent<HeroControl>().Data.BattleData.GeneralID
                && hero.Frame.gameObject.activeSelf)
            {
                hero.Select(false);
                m_pos1 = hero.Spicon;
                NumTeamPower -= hero.Power;
                m_pos2 = child.gameObject;
                break;
            }
        }
        Destroy(sender.gameObject);
    }

    /// <summary>
    /// Polls every frame until GameManager.GameReady, then waits for the hero data. Friends are
    /// requested only after the owned-hero list is built.
    /// </summary>
    private IEnumerator InitWujiangData()
    {
        while (GameManager.GameReady == false)
        {
            yield return 1;
        }
        yield return StartCoroutine(PlayerData.WaitGetHero());
        var heros = PlayerData.GetAllRedHeros();
        ShowHeros(heros, m_grid1);
        InitFriendData();
    }

    /// <summary>
    /// 武将排序
    /// 1.武将在前,君主在后。level大的在前
    /// 2.队伍中的在前
    /// </summary>
    /// <param name="heros"></param>
    private void ShowHeros(List<GameData.RedHeroData> heros, UIGrid ugd)
    {
        // The comparator puts the player hero last and the rest in ascending Level order. The loop
        // below walks backward, so the player is handled first and higher levels are listed first.
        // Example: levels 3 and 7 plus the player sort to [3, 7, player] and are visited as
        // player, 7, 3.
        heros.Sort(delegate(GameData.RedHeroData x, GameData.RedHeroData y)
        {
            if (x.IsPlayer)
            {
                return 1;
            }
            if (y.IsPlayer)
            {
                return -1;
            }
            if (x.BattleData.Level > y.BattleData.Level)
            {
                return 1;// 大的往后排
            }
            if (x.BattleData.Level < y.BattleData.Level)
            {
                return -1;// 小的往前排
            }
            return 0;
        });
        for (int i = heros.Count - 1; i > -1; i--)
        {
            // Outside daily mode, saved team members are listed and auto-selected, and the daily
            // filter is not applied to them.
            if (!m_isdaily && m_team != null && m_team.Contains(heros[i].BattleData.GeneralID))
            {
                AddHero(heros[i], true);
            }
            else
            {
                if (m_isdaily && m_act != null)
                {
                    if (!m_act(heros[i]))
                        continue;
                }
                // The player hero gets no list entry. It goes straight into grid_wujiang, adds its
                // FightPower and takes a slot; unlike in AddToWujiangTeam, no remove handler is
                // bound to it.
                if (!heros[i].IsPlayer)
                {
                    AddHero(heros[i]);
                }
                else
                {
                    NumTeamPower += heros[i].FightPower;
                    var wujiangObj = (GameObject)Instantiate(GoBattleHeroPrefab);
                    wujiangObj.transform.parent = grid_wujiang.transform;
                    wujiangObj.transform.localScale = Vector3.one;
                    wujiangObj.transform.localPosition = new Vector3(0, 0, -1f);
                    var control = wujiangObj.GetComponent<HeroControl>();
                    control.Data = heros[i];
                    grid_wujiang.Reposition();
                    player = true;// 君主被动上场
                }
            }
        }
        ugd.Reposition();
    }

    /// <summary>
    /// Creates an owned-hero entry in m_grid1, whatever grid was given to ShowHeros. Its click goes
    /// to OnHeroSelectBtnClick and its events are forwarded to the grid's parent object. With
    /// isSelect it simulates a click, so a saved hero joins only if CanAddWujiang finds a free
    /// slot.
    /// </summary>
    private void AddHero(GameData.RedHeroData hero, bool isSelect = false)
    {
        var wujiangObj = (GameObject)Instantiate(wujiangPrefab);
        wujiangObj.transform.parent = m_grid1.transform;
        wujiangObj.transform.localScale = Vector3.one;
        wujiangObj.transform.localPosition = new Vector3(0, 0, -1f);
        m_grid1.Reposition();
        var control = wujiangObj.GetComponent<HeroControl>();
        control.Data = hero;
        m_heros.Add(control);
        var button = wujiangObj.GetComponent<UIButtonMessage>();
        button.target = gameObject;
        button.functionName = "OnHeroSelectBtnClick";
        var fwd = wujiangObj.GetComponent<UIForwardEvents>();
        fwd.target = m_grid1.transform.parent.gameObject;

        if (isSelect)
        {
            OnHeroSelectBtnClick(wujiangObj.gameObject);
        }
    }

    /// <summary>
    /// Toggles an owned-hero entry; entries with no Data, or with CanSelect false, are ignored. An
    /// unselected entry joins the team if a slot is free. A selected entry is dropped through
    /// RemoveHero.
    /// </summary>
    public void OnHeroSelectBtnClick(GameObject sender)
    {
        var control = sender.GetComponent<HeroControl>();
        if (control.Data == null)
            return;
        if (control.CanSelect == false)
            return;

        if (control.Frame.gameObject.activeSelf == false)
        {
            if (CanAddWujiang())
            {
                control.Select(true);
                m_pos1 = control.Spicon;
                AddToWujiangTeam(control.Data);
            }
        }
        else
        {
            m_pos2 = sender.gameObject;
            RemoveHero(sender.GetComponent<HeroControl>());
        }
    }

    /// <summary>
    /// Matches the battle entry in grid_wujiang by GeneralID, deselects the list entry, subtracts
    /// its FightPower and destroys the battle entry. The grid is laid out again after a short
    /// delay.
    /// </summary>
    private void RemoveHero(HeroControl hero)
    {
        int childNum = grid_wujiang.transform.childCount;
        for (int i = 0; i < childNum; i++)
        {// 君主在这里算第0个
            var child = grid_wujiang.transform.GetChild(i);
            var control = child.GetComponent<HeroControl>();
            if (control.Data.BattleData.GeneralID == hero.Data.BattleData.GeneralID)
            {
                m_pos1 = control.Spicon;
                hero.Select(false);
                control.Spicon.color = new Color(1, 1, 1, 1);
                NumTeamPower -= hero.Data.FightPower;
                Destroy(child.gameObject);
                break;
            }
        }
        StartCoroutine(Sort(0.1f, grid_wujiang));
    }

    /// <summary>
    /// Free slots are 5 minus friends minus own battle entries, and the player hero counts as an
    /// own entry. Example: the player, 3 heroes and 1 friend give 5 - 1 - 4 = 0, so the result is
    /// false.
    /// </summary>
    private bool CanAddWujiang()
    {
        var num = grid_friend.transform.childCount;
        var wujiangNum = grid_wujiang.transform.childCount;
        
        num = 5 - num - wujiangNum;
        if (num > 0)
            return true;

        var UImgr = AppRoot.GetInstance<GameUIManager>();
        if (num > 0)
            UImgr.ShowWord("最多选择一位好友助阵");
        else if (wujiangNum > 4)
        {
            UImgr.ShowWord("武将不能超过五个");
        }
        
        return false;
    }

    /// <summary>
    /// Adds the hero's FightPower and puts a battle entry in grid_wujiang whose click goes to
    /// OnHeroRemoveBtnClick.
    /// </summary>
    private void AddToWujiangTeam(GameData.RedHeroData hero)
    {
        NumTeamPower += hero.FightPower;
        var wujiangObj = (GameObject)Instantiate(GoBattleHeroPrefab);
        wujiangObj.transform.parent = grid_wujiang.transform;
        wujiangObj.transform.localScale = Vector3.one;
        wujiangObj.transform.localPosition = new Vector3(0, 0, -1f);
        grid_wujiang.Reposition();
        var control = wujiangObj.GetComponent<HeroControl>();
        control.Data = hero;
        var button = wujiangObj.GetComponent<UIButtonMessage>();
        button.target = gameObject;
        button.functionName = "OnHeroRemoveBtnClick";
        m_pos2 = control.Spicon.gameObject;
    }

    /// <summary>
    /// Removes the last battle entry in grid_wujiang and subtracts its power. It expects at least
    /// one child, because GetChild(-1) throws.
    /// </summary>
    private void RemoveLastHeroObj()
    {
        int childNum = grid_wujiang.transform.childCount;
        var last = grid_wujiang.transform.GetChild(childNum - 1);
        var control = last.GetComponent<HeroControl>();
        control.Select(false);
        control.Spicon.color = new Color(1, 1, 1, 1);
        NumTeamPower -= control.Data.FightPower;
        m_pos2 = control.Spicon.gameObject;
        Destroy(control.gameObject);
        StartCoroutine(Sort(0.1f, grid_wujiang));
    }

    /// <summary>
    /// Handles a click on a battle entry: finds the owned-hero list entry with the same GeneralID,
    /// deselects it and subtracts its FightPower, then destroys the clicked entry. If there is no
    /// match, the power stays unchanged.
    /// </summary>
    public void OnHeroRemoveBtnClick(GameObject sender)
    {
        var wujiang = sender.GetComponent<HeroControl>();
        int childNum = m_grid1.transform.childCount;
        for (int i = 0; i < childNum; i++)
        {
            var child = m_grid1.transform.GetChild(i);
            var control = child.GetComponent<HeroControl>();
            m_pos1 = wujiang.Spicon;
            if (control.Data.BattleData.GeneralID == wujiang.Data.BattleData.GeneralID)
            {
                control.Select(false);
                control.Spicon.color = new Color(1, 1, 1, 1);
                NumTeamPower -= control.Data.FightPower;
                m_pos2 = control.Spicon.gameObject;
                break;
            }
        }
        Destroy(sender.gameObject);
        StartCoroutine(Sort(0.1f, grid_wujiang));
    }
    /// <summary>
    /// Reposition is delayed because Destroy only takes effect at the end of the frame;
    /// repositioning at once would still lay out the removed entry.
    /// </summary>
    private IEnumerator Sort(float waitTime, UIGrid ugd)
    {
        yield return new WaitForSeconds(waitTime);
        ugd.Reposition();
    }
    private void miss()
    {
        EffectIcon.color = new Color(1, 1, 1, 0);
    }

    /// <summary>
    /// Star multiplier: levels 1 to 6 map to 0.8, 0.9, 1, 1.15, 1.3 and 1.45; any other value gives
    /// 0.
    /// </summary>
    private float GetStarLevelXishu(int num)
    {
        switch (num)
        {
            case 1:
                return 0.8f;
            case 2:
                return 0.9f;
            case 3:
                return 1f;
            case 4:
                return 1.15f;
            case 5:
                return 1.3f;
            case 6:
                return 1.45f;
        }
        return 0f;
    }

    /// <summary>
    /// Counts the chosen own entries plus the friend. In the town scene, if that total is not
    /// exactly 5 while m_grid1 lists more than four heroes, a confirm dialog runs DoAttack or
    /// Cancel. Example: 3 chosen with 8 listed asks for confirmation; 3 chosen with 3 listed
    /// attacks at once.
    /// </summary>
    internal void OnAtkBtnClick(GameObject sender)
    {
        int wujiangNum = grid_wujiang.transform.childCount;
        int friendNum = grid_friend.transform.childCount;
        wujiangNum += friendNum;

        if (GameManager.TownTag == Application.loadedLevelName)
        {
            if (wujiangNum != 5 && m_grid1.transform.childCount > 4)
            {
                var UImgr = AppRoot.GetInstance<GameUIManager>();
                UImgr.ShowConfirm("武将未上5位是否确认", DoAttack, Cancel);
            }
            else
            {
                DoAttack();
            }
        }
        else
        {
            DoAttack();
        }
    }

    /// <summary>
    /// If a friend is chosen, UseEmploy is sent with its Uid and GeneralID and OnEnterBattle runs
    /// on the reply. Without a friend, OnEnterBattle runs directly with null.
    /// </summary>
    private void DoAttack()
    {
        var friend = grid_friend.GetComponentInChildren<HeroControl>();

        if (friend != null && friend.Data != null)
        {
            StartCoroutine(m_net.UseEmploy(friend.Data.BattleData.Uid, friend.Data.BattleData.GeneralID, OnEnterBattle));
        }
        else
        {
            OnEnterBattle(null);
        }
    }

    /// <summary>
    /// Callback for declining the confirm dialog; the selection is left as it is.
    /// </summary>
    private void Cancel()
    {
    }

    /// <summary>
    /// Saves the team and starts the battle; the response argument is not read.
    /// </summary>
    private void OnEnterBattle(GameResponseBase obj)
    {
        var heroids = new List<int>();
        var controls = grid_wujiang.GetComponentsInChildren<HeroControl>();
        foreach (var control in controls)
        {
            // Only entries owned by the current role are saved, and the player hero is left out;
            // it is appended to the battle list below.
            if (control.Data.BattleData.Uid == PlayerData.RoleData.uid)
            {
                if (control.Data.IsPlayer == false)
                {
                    heroids.Add(control.Data.BattleData.GeneralID);
                }
            }
        }
        // The ids are saved in grid child order; Show reads the team back through STeam.GetTeam.
        LocalStoreData.STeam.SaveTeam(heroids.ToArray());

        var friend = grid_friend.GetComponentInChildren<HeroControl>();
        if (friend != null && friend.Data != null)
        {
            PlayerData.Employ = friend.Data;
        }

        // The battle's hero list is read from PlayerData after the team is saved, and PlayerHero
        // is appended to it.
        var m_bm = AppRoot.GetInstance<BattleManager>();
        var heros = PlayerData.GetTeamHeros();
        heros.Add(PlayerData.PlayerHero);

        m_bm.CreatePvEBattle(m_mapHard.ID, m_blevel, m_mapHard.BgName, m_mapHard.Energy, 0, heros,
            m_isdaily ? EmPVEType.Daily : EmPVEType.Normal);
    }
    #endregion

    /// <summary>
    /// GeneralIDs of the saved team. Show loads them for non-daily battles, and ShowHeros uses them
    /// to preselect.
    /// </summary>
    private List<int> m_team;
    private bool player;

    internal enum EffectType
    {
        Shang,
        Xia
    }

    /// <summary>
    /// Chooses which lists Show loads.
    /// </summary>
    private PanelType m_ftype = PanelType.Hero;

    internal enum PanelType
    {
        Hero,
        Friend,
        None
    }

    /// <summary>
    /// Restores the map UI that Awake and Show hid, then closes.
    /// </summary>
    internal void OnCloseBtnClick()
    {
        if (m_hideMapUI != null)
        {
            m_hideMapUI.SetActive(true);
        }
        Close();
    }

    /// <summary>
    /// 修改是否显示大招摄像头
    /// </summary>
    private void OnCheckCameShow()
    {
        PlayerData.IsActiveBigSkillCam = CameraCheck.isChecked;
    }
}
