/*
 * Builds a grid of BuildCampControl entries, one per HeroOpenConfig item, after
 * GameManager.GameReady is true and PlayerData.WaitGetHero has finished, then shows the selected
 * entry's stats, costs and model. Assigning Cur highlights an entry and calls ShowHero to fill the
 * labels. The upgrade, recruit and unlock buttons send NetworkManager requests, and their success
 * callbacks deduct costs through PlayerData.Cost and refresh the display. m_nowRenkou is the sum
 * of every child control's m_allRK, shown against a cap of 20 + 2 times the level of building
 * 103001. ShowAvatar ends by running CheckRuanyindao, which shows or hides the
 * SoftBoot_camp_zhaomu guide.
 */
using GameData;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class BuildCampPanel : PopUIPanel
{
    public UILabel Lab_blackHeroDes;

    /// <summary>
    /// Rebuilt by Shuaxinrenkou as the sum of m_allRK over all child BuildCampControl objects and
    /// shown through SetMiaoshu.
    /// </summary>
    private int m_nowRenkou;
    public UILabel lab_miaoshu;

    public UILabel lab_renkou;

    public UILabel LbNextLevel;

    public UILabel LbNextHp;

    public UILabel LbNextAtk;

    public UILabel LbNextDef;

    public GameObject ControlPrefab;

    public UIGrid Grid;

    public UILabel LbType;

    public UILabel LbLevel;

    public UILabel Lab_lv;

    public UILabel LbHp;

    public UILabel LbAtk;

    public UILabel LbDef;

    public UILabel LbUpgradeGold;

    public UILabel LbRecruitGold;

    public GameObject Panel1;

    public GameObject Panel3;

    public UILabel LbOpenTip;

    public AvatarCreator Avatar;

    public UISprite Brt;

    /// <summary>
    /// True while WaitRecruit runs, so a second click during a pending request exits at once.
    /// </summary>
    private bool m_recruit;

    /// <summary>
    /// Set by ChecKCan_camp_zhaomu: false when Cur is locked, true when its shibing_renkou fits in
    /// the remaining cap, otherwise left at its previous value.
    /// </summary>
    private bool m_boolCampZhaomu;

    protected override void OnClose()
    {
        base.OnClose();
        // Brings the main UI back after the base close logic has run.
        ShowMainUI();
    }

    /// <summary>
    /// Polls once per frame until the game is ready, then waits for hero data before creating one
    /// control per HeroOpenConfig item; the first control created becomes Cur.
    /// </summary>
    protected override IEnumerator OnWaitStart()
    {
        while (GameManager.GameReady == false)
        {
            yield return 1;
        }
        yield return this.StartCoroutine(PlayerData.WaitGetHero());
        var cfgs = ConfigManager.GetConfigs<HeroOpenConfig>();

        BuildCampControl cur = null;
        foreach (var cfg in cfgs.Datas)
        {
            var con = AddUnitControl(cfg);
            if (cur == null)
                cur = con;
        }

        m_nowRenkou = 0;
        var controls = GetComponentsInChildren<BuildCampControl>();
        foreach (var con in controls)
        {
            con.UpdateData();
        }
        // Cur is assigned after the recount is only scheduled, so ShowHero runs before lab_miaoshu
        // gets the new total.
        StartCoroutine(Shuaxinrenkou(0.1f));
        Cur = cur;
    }

    /// <summary>
    /// After waitTime seconds, sums m_allRK over all child controls and shows it against the cap 20
    /// + 2 × level; for example, building level 3 gives a cap of 26, so a total of 14 shows
    /// "14/26".
    /// </summary>
    private IEnumerator Shuaxinrenkou(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        this.m_nowRenkou = 0;
        BuildCampControl[] controls = base.GetComponentsInChildren<BuildCampControl>();
        foreach (BuildCampControl con in controls)
        {
            this.m_nowRenkou += con.m_allRK;
        }
        int lv = LocalStoreData.SBuilding.GetBuildingLevel(103001.ToString());
        this.SetMiaoshu(this.m_nowRenkou.ToString() + "/" + (20 + 2 * lv).ToString());
    }

    private void OnGetBuildInfoRes(BuildingRes obj)
    {
    }

    internal void OnBuildInfoBtnClick(GameObject sender)
    {
        GameUIManager.Show(EmMainUIBtnFuncType.BuildCampInfoUI);
    }

    /// <summary>
    /// Reads the SoliderLevelLimitConfigItem keyed by camp level and returns the lvMax field for
    /// the soldier id; an unknown id gives 0, so OnUpgradeBtnClick never sends a request for it.
    /// </summary>
    private int GetSoliderCanMaxLv(int soliderId, int camplv)
    {
        var cfg = ConfigManager.GetConfig<SoliderLevelLimitConfigItem>(camplv);
        switch (soliderId)
        {
            case 4100001:
                return cfg.lvMax_1;
            case 4100002:
                return cfg.lvMax_2;
            case 4100003:
                return cfg.lvMax_3;
            case 4100004:
                return cfg.lvMax_4;
            case 4100005:
                return cfg.lvMax_5;
            case 4100006:
                return cfg.lvMax_6;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Sends the upgrade request only while the soldier's level is below the cap for the current
    /// camp level. Otherwise it scans the level-limit configs in order and names the first config
    /// ID whose cap exceeds the level. For example, with caps 5 and 7 for IDs 2 and 3 and a soldier
    /// at level 5, it names 3; if no config qualifies, it reports that the soldier is at max level.
    /// </summary>
    internal void OnUpgradeBtnClick(GameObject sender)
    {
        if (Cur == null || Cur.Herodata == null)
            return;
        var id = System.Convert.ToInt32(Cur.CfgData.ID);
        var campLv = LocalStoreData.SBuilding.GetBuildingLevel("103001");
        var maxlv = GetSoliderCanMaxLv(id, campLv);
        if (maxlv> Cur.Herodata.BattleData.Level)
        {
            var net = AppRoot.GetInstance<NetworkManager>();
            StartCoroutine(net.BlackHeroUpgradeRequire(id, OnUpgradeSuccess));
        }
        else
        {
            var mgr = AppRoot.GetInstance<GameUIManager>();
            var cfgs=   ConfigManager.GetConfigs<SoliderLevelLimitConfig>();

            foreach (var cfg in cfgs.Datas)
            {
                var solid = GetSoliderData(id, cfg);
                if (solid > Cur.Herodata.BattleData.Level)
                {
                    mgr.ShowWord("需要兵营" + cfg.ID + "级");
                    return;
                }
            }
            mgr.ShowWord("士兵已满级");

        }

      
    }

    /// <summary>
    /// Uses the same id-to-field mapping as GetSoliderCanMaxLv, except that unknown ids fall
    /// through to lvMax_6 instead of 0.
    /// </summary>
    private int GetSoliderData(int id, SoliderLevelLimitConfigItem data)
    {
        switch (id)
        {
            case 4100001:
                return data.lvMax_1;
            case 4100002:
                return data.lvMax_2;
            case 4100003:
                return data.lvMax_3;
            case 4100004:
                return data.lvMax_4;
            case 4100005:
                return data.lvMax_5;
            default:
                return data.lvMax_6;
        }
    }

    /// <summary>
    /// Charges the cost for the pre-upgrade level before incrementing it, which is the same cost
    /// ShowHero displayed. It then recolors the avatar, refreshes Cur and the labels, and rechecks
    /// the camp red point.
    /// </summary>
    private void OnUpgradeSuccess(GameResponseBase obj)
    {
        if (Cur == null)
            return;

        var data = PlayerData.GetBlackHero(Cur.CfgData.ID);
        if (data == null)
            return;
        PlayerCost cost = CostGenHelp.GetUpgradeUnitCost(data.BattleData.Level);
        PlayerData.Cost(cost);

        data.BattleData.Level++;
        Avatar.SetColorByLevel(data.BattleData.Level);
        Cur.UpdateData();

        ShowHero();
        var buildid = 103001.ToString();
        int level = LocalStoreData.SBuilding.GetBuildingLevel(buildid);
        var redMgr = AppRoot.GetInstance<RedPointManager>();
        redMgr.CheckBuildCampRed(level);
    }

    internal void OnRecruitBtnClick(GameObject sender)
    {
        StartCoroutine(WaitRecruit());
    }

    /// <summary>
    /// Guarded by m_recruit so overlapping clicks are ignored. It removes the guide object,
    /// notifies the town control and marks the guide step as done, then waits for the recruit
    /// request before clearing the guard.
    /// </summary>
    private IEnumerator WaitRecruit()
    {
        if (m_recruit)
            yield   break;
        m_recruit = true;
        var softBootCampZhaomu = transform.FindChild("SoftBoot_camp_zhaomu");
        if (softBootCampZhaomu != null)
            Destroy(softBootCampZhaomu.gameObject);
        TownControl tc = GameObject.Find("/home").GetComponent<TownControl>();
        if (tc != null)
        {
            tc.Bar_camp_success();
        }
        // Writing 1 when the flag is absent or 0 makes CheckRuanyindao skip this guide from now
        // on.
        if (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_camp_zhaomu") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_camp_zhaomu") == 0)
        {
            LocalStoreData.SSoftBoot.SetInt("SoftBoot_camp_zhaomu", 1);
        }
        if (Cur != null)
        {
            var hero = PlayerData.GetBlackHero(Cur.CfgData.ID);
            // A request is sent only when the player already has a BlackHero for this entry;
            // otherwise the guard clears with no request.
            if (hero != null)
            {
                var id = System.Convert.ToInt32(Cur.CfgData.ID);
                var net = AppRoot.GetInstance<NetworkManager>();
                yield return this.StartCoroutine(net.BlackHeroRecuitRequire(id, OnRecruitSuccess));
            }
        }
        m_recruit = false;
    }

    private void OnRecruitSuccess(GameResponseBase obj)
    {
        if (Cur == null)
            return;

        var data = PlayerData.GetBlackHero(Cur.CfgData.ID);
        if (data == null)
            return;
        // Adds the unit, refreshes the control and schedules a recount, then charges gold from
        // shibing_jiage; for example, type 4100002 at level 3 costs 3*10+60 = 90.
        PlayerData.AddUnit(data);
        Cur.UpdateData();
       
            StartCoroutine(Shuaxinrenkou(0.1f));

       
        PlayerCost cost;
        cost = new PlayerCost();
        cost.Gold = shibing_jiage(data.BattleData.HeroType, data.BattleData.Level);
        cost.Food = 0;
        cost.Ingot = 0;
        PlayerData.Cost(cost);

        // Shows the cap with the m_nowRenkou value that is current now; the recount scheduled
        // above overwrites it 0.1 s later with the new total.
        int level = LocalStoreData.SBuilding.GetBuildingLevel(103001.ToString());
        SetMiaoshu(this.m_nowRenkou.ToString() + "/" + (20 + 2 * level).ToString());
    }

    /// <summary>
    /// Requests an unlock for the selected entry's id; OnUnlockSuccess applies the result.
    /// </summary>
    internal void OnUnlockBtnClick(GameObject sender)
    {
        if (Cur == null)
            return;
        var id = System.Convert.ToInt32(Cur.CfgData.ID);
        var net = AppRoot.GetInstance<NetworkManager>();
        StartCoroutine(net.BlackHeroUnlockRequire(id, OnUnlockSuccess));
    }

    /// <summary>
    /// Registers the returned general if there is one, charges the unlock cost from the entry's
    /// config, refreshes the control and shows Panel1 with Panel3 hidden.
    /// </summary>
    private void OnUnlockSuccess(SerData.HeroRes obj)
    {
        var data = obj.general;
        if (data != null)
        {
            PlayerData.AddHero(new RedHeroBattleData(data));
        }


        PlayerCost cost = CostGenHelp.GetUnlockCost(Cur.CfgData);
        PlayerData.Cost(cost);


        Cur.UpdateData();

        Panel1.SetActive(true);
        Panel3.SetActive(false);
    }

   

    /// <summary>
    /// On the first call only, moves the guide object to the Water layer and then the Guide layer.
    /// Once notFirst is true, ShowAvatar also runs CheckRuanyindao immediately instead of after 0.2
    /// s.
    /// </summary>
    public void SetRydAgain()
    {
        if (notFirst == false)
        {
            Transform softBootCampZhaomu = this.transform.FindChild("SoftBoot_camp_zhaomu");
            if (softBootCampZhaomu != null)
            {
                ObjectHelp.SetLayer(softBootCampZhaomu.gameObject, "Water");
                ObjectHelp.SetLayer(softBootCampZhaomu.gameObject, "Guide");
            }
        }
        notFirst = true;
    }

    /// <summary>
    /// Acts only while the SoftBoot_camp_zhaomu flag is unset or 0. If the selected entry can be
    /// recruited, it puts an existing guide on the Guide layer or creates one through
    /// ShowSoftBootPanel2; otherwise it moves an existing guide to the Water layer.
    /// </summary>
    private void CheckRuanyindao()
    {
        if (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_camp_zhaomu") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_camp_zhaomu") == 0)
        {
            ChecKCan_camp_zhaomu();
            var softBootCampzhaomu = transform.FindChild("SoftBoot_camp_zhaomu");
            if (this.m_boolCampZhaomu == true)
            {
                if (softBootCampzhaomu != null)
                {
                    ObjectHelp.SetLayer(softBootCampzhaomu.gameObject, "Guide");
                }
                else
                {
                    var current= this.transform;
                    var targetTran = current.FindChild("SoftBoot_camp_zhaomu");
                    if (targetTran == null)
                    {
                        // These six values go unchanged to ShowSoftBootPanel2 as its path
                        // argument.
                        var path = new System.Collections.Generic.List<float>();
                        path.Add(0);
                        path.Add(0);
                        path.Add(200);
                        path.Add(25);

                        path.Add(-220);
                        path.Add(200);

                        var gmgr = AppRoot.GetInstance<GameUIManager>();
                        gmgr.ShowSoftBootPanel2("SoftBoot_camp_zhaomu", string.Empty, current, path, "Guide", 1, "down", 0);
                    }
                }
            }
            else
            {
                if (softBootCampzhaomu != null)
                {
                    ObjectHelp.SetLayer(softBootCampzhaomu.gameObject, "Water");
                }
            }
        }
    }


    /// <summary>
    /// Used population is shibing_renkou(type) × Count summed over PlayerData.BlackHeros. For
    /// example, with a cap of 24, usage of 18 and an entry cost of 6, the check 6 &gt;= 6 sets the
    /// flag to true.
    /// </summary>
    private void ChecKCan_camp_zhaomu()
    {
        if (m_cur.LockState)
        {
            m_boolCampZhaomu = false;
        }
        else
        {

            int didianId = 103001;
            int level = LocalStoreData.SBuilding.GetBuildingLevel(didianId.ToString());
            int maxRenKou = 20 + 2 * level;
            int nowRenkou = 0;


            if (PlayerData.BlackHeros != null)
            {
                nowRenkou += PlayerData.BlackHeros.Sum(data => shibing_renkou(data.BattleData.HeroType) * (int)data.BattleData.Count);

            }
            if (maxRenKou - nowRenkou >= shibing_renkou(int.Parse(m_cur.CfgData.ID)))
            {
                m_boolCampZhaomu = true;
            }
        }
    }

    /// <summary>
    /// The selected control, read directly by ShowHero and ChecKCan_camp_zhaomu; it is assigned
    /// through Cur.
    /// </summary>
    private BuildCampControl m_cur;
    /// <summary>
    /// Becomes true on the first SetRydAgain call and decides whether ShowAvatar checks the guide
    /// at once or after a delay.
    /// </summary>
    private bool notFirst = false;

    /// <summary>
    /// The value must be non-null, because its SpSelect is enabled at once. Setting it moves the
    /// highlight from the old control to the new one and redraws through ShowHero.
    /// </summary>
    private BuildCampControl Cur
    {
        get { return m_cur; }
        set
        {
            if (m_cur != null)
                m_cur.SpSelect.enabled = false;
            m_cur = value;
            m_cur.SpSelect.enabled = true;
            ShowHero();
        }
    }

    /// <summary>
    /// An entry that is not yet open shows Panel3 with the open-level tip, and a locked one hides
    /// both panels. In both cases the stats come from a new level-1 BlackHeroData built from the
    /// config ID; open, unlocked entries use the player's own hero and also fill in the recruit
    /// gold.
    /// </summary>
    private void ShowHero()
    {
        var cfgData = m_cur.CfgData;

        GameData.BlackHeroData data=null;
        GameData.BlackHeroBattleData cloneData=null;

        if (m_cur.Open == false || m_cur.LockState)
        {
            if (m_cur.Open == false)
            {
                //没开通
                Panel1.SetActive(false);
                Panel3.SetActive(true);
                var tip = Local.Get("camp_opentip");
                LbOpenTip.text = string.Format(tip, cfgData.OpenLevelNeed);
            }
            else if (m_cur.LockState)
            {
                //没解锁
                Panel1.SetActive(false);
                Panel3.SetActive(false);
            }


            var tmp = new GameData.BlackHeroBattleData(new SerData.SerBlackHeroData()
            {
                general_id = System.Convert.ToInt32(cfgData.ID),
                level = 1
            });
            data = new GameData.BlackHeroData(tmp);
            cloneData = tmp.CloneBlackData();
        }
        else
        {
            Panel1.SetActive(true);
            Panel3.SetActive(false);

            //开通解锁
            data = PlayerData.GetBlackHero(cfgData.ID);
            cloneData = data.BattleData.CloneBlackData();
            LbRecruitGold.text = shibing_jiage(data.BattleData.HeroType, data.BattleData.Level) + "";
            lab_renkou.text = shibing_renkou(data.BattleData.HeroType) + "";
        }
        // Replaces any lab_renkou value set above with the control's own m_renkou.
        lab_renkou.text = m_cur.m_renkou + "";
        cloneData.Level = cfgData.LvMax;
        var cloneHero = new GameData.BlackHeroData(cloneData);
        var node = BattleNodeGenerater.GetDataFrom(data);

        var cost = CostGenHelp.GetUpgradeUnitCost(data.BattleData.Level);
        LbUpgradeGold.text = cost.Gold.ToString();
        LbLevel.text = data.BattleData.Level.ToString();

        Lab_lv.text = LbLevel.text;
        LbHp.text = node.HP.ToString();
        LbAtk.text = node.AtkMax.ToString();
        LbDef.text = node.Def.ToString();

        // Builds a next-level preview: clones the battle data, adds one level and shows the
        // difference in HP, AtkMax and Def in green NGUI color tags. For example, HP 120 now and
        // 135 next shows "(+15)".
        var bdata = data.BattleData.CloneBlackData();
        var modelCfg = data.ModelData;
        bdata.Level = bdata.Level + 1;
        var newData = new GameData.BlackHeroData(bdata);

        var nodeNew = BattleNodeGenerater.GetDataFrom(newData);

        LbNextLevel.text = "[00ff00]" + (data.BattleData.Level + 1) + "[-]";
        LbNextHp.text = "[00ff00](+" + (nodeNew.HP - node.HP) + ")[-]";
        LbNextAtk.text = "[00ff00](+" + (nodeNew.AtkMax - node.AtkMax) + ")[-]";
        LbNextDef.text = "[00ff00](+" + (nodeNew.Def - node.Def) + ")[-]";
        ReadDes(cfgData.ID);

        if (Avatar.Model != null)
        {
            
            // Runs on every selection, so the previous model is destroyed before ShowAvatar
            // creates the next one.
            Destroy(Avatar.Model);

        }
        LbType.text = modelCfg.Name;
        StartCoroutine(ShowAvatar(data.ModelName, data.BattleData.Level));
    }

    public void SetShowRenkou(string str)
    {
        lab_renkou.text = str;
    }

    /// <summary>
    /// Population each soldier type uses; ids outside 4100001–4100006 use 0.
    /// </summary>
    private int shibing_renkou(int type)
    {
        switch (type)
        {
            case 4100001:

                return 2;

            case 4100002:

                return 3;

            case 4100003:

                return 4;

            case 4100004:

                return 6;

            case 4100005:

                return 8;

            case 4100006:

                return 8;

            default:
                return 0;
        }
    }

    /// <summary>
    /// Recruit gold rises linearly with level for each type; for example, 4100001 at level 2 costs
    /// 2*8+50 = 66, and unknown types cost 0.
    /// </summary>
    private int shibing_jiage(int type, int shibingLevel)
    {
        switch (type)
        {
            case 4100001:

                return shibingLevel * 8 + 50;

            case 4100002:

                return shibingLevel * 10 + 60;

            case 4100003:

                return shibingLevel * 12 + 100;

            case 4100004:

                return shibingLevel * 15 + 150;

            case 4100005:

                return shibingLevel * 15 + 170;

            case 4100006:

                return shibingLevel * 30 + 220;

            default:
                return 0;
        }
    }

    /// <summary>
    /// Reselecting the current control is ignored unless force is true, which runs ShowHero again.
    /// </summary>
    public void SelectControl(BuildCampControl sender, bool force = false)
    {
        if (force == false && Cur == sender)
            return;
        Cur = sender;
    }

    private void SetMiaoshu(string str)
    {
        Debug.Log(str);
        lab_miaoshu.text = str;
    }

    /// <summary>
    /// Waits for the model to load, then colors it, turns it to 315° and resets its scale. The
    /// guide check runs at once when notFirst is set; otherwise it runs after 0.2 s through Invoke,
    /// which finds CheckRuanyindao by its name.
    /// </summary>
    private IEnumerator ShowAvatar(string modelName, int level)
    {
        yield return StartCoroutine(Avatar.CreateModel(modelName, true));
        Avatar.SetColorByLevel(level);
        Avatar.Angle = new Vector3(0, 315, 0);
        Avatar.Model.transform.localScale = new Vector3(1, 1, 1);
        Avatar.PlayAni(EmAnimation.Idle11);
        if (notFirst == true)
        {
            CheckRuanyindao();
        }
        else
        {
            Invoke("CheckRuanyindao", 0.2f);
        }
    }

    /// <summary>
    /// Places the prefab instance under Grid with a zero local position and unit scale, then
    /// repositions the grid. It initializes the control with this panel and forwards its events to
    /// the grid's parent; it returns null when no prefab is set.
    /// </summary>
    private BuildCampControl AddUnitControl(HeroOpenConfigItem cfgdata)
    {
        if (ControlPrefab == null)
            return null;
        var go = (GameObject)Instantiate(ControlPrefab);
        go.transform.parent = Grid.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        Grid.Reposition();
        var control = go.GetComponent<BuildCampControl>();

        control.InitData(cfgdata, this);
        var e = control.GetComponentInChildren<UIForwardEvents>();
        e.target = Grid.transform.parent.gameObject;
        return control;
    }

    /// <summary>
    /// Shows the ModelConfigItem description looked up by the given id string.
    /// </summary>
    private void ReadDes(string date)
    {
        var moConfig = ConfigManager.GetConfig<ModelConfigItem>(date);
        Lab_blackHeroDes.text = moConfig.Des;
    }
}
