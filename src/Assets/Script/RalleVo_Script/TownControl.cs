/*
 * Runs the town scene. Start waits for the game to be ready, then shows a UI panel, spawns the
 * team heroes and the player avatar on waypoints, and refreshes building images, upgrade buttons
 * and unlock state. Each frame, a mouse release may pick one tutorial hint, a pointer (Shouzhi)
 * plus a sliding guide panel, from the camera's x position, player level, two flags computed in
 * Start and SoftBoot keys. m_mGuideType records the hint on screen so the same one is not
 * restarted. Upgrades go through a network request whose callback stores the building id, level
 * and config key in fields that Invoke-delayed methods read 1.5 seconds later to swap the image
 * and show level-up text.
 */
using LingKingLib;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System;

/// <summary>
/// Unity calls Start, Update and OnDestroy by name whatever their access modifier, so these
/// internal methods still receive the engine messages.
/// </summary>
public class TownControl : TownBase
{

    public UITexture Tex_league;
    /// <summary>
    /// Lock markers toggled by CheckBuildOpen: index 0 is 103001, 1 is 105001, 2 is 106001, 3 is
    /// 110001, 4 is 113001 and 5 is 112001.
    /// </summary>
    public GameObject[] Clock;
    /// <summary>
    /// Pointer object the hint logic moves onto whatever the player should tap, and hides when no
    /// hint applies.
    /// </summary>
    public GameObject Shouzhi;

    /// <summary>
    /// Records which hint the pointer and guide panel are showing, so repeated mouse releases do
    /// not restart the same hint.
    /// </summary>
    enum GuideType
    {
        None = 0,
        Wine,
        Gold,
        Bar,
        BarZhaomu,
        BarTujian,
        Camp,
        CampZhaomu,
    };
    /// <summary>
    /// Guide panel that is shown by snapping its local x to -1500 and tweening it to -350, and
    /// dismissed by Return_Guide_yd. Its parent is also searched for blocking UI before any hint is
    /// chosen.
    /// </summary>
    public GuideYindao Guide_yd;
    /// <summary>
    /// Upgrade buttons indexed by CheckBuildCanUp: 0 wall 107001, 1 castle 101001, 2 camp 103001, 3
    /// gold 105001, 4 wine 106001.
    /// </summary>
    public UISprite[] Btn_buildUp;

    /// <summary>
    /// Building images: 0 is 101001, 1 is 107001, 2 is 103001, 3 is 105001, 4 is 106001. Slots 0
    /// and 1 are in the opposite order from Btn_buildUp. Most code here indexes all five slots, so
    /// the array needs at least five entries.
    /// </summary>
    public UITexture[] Tex_buildIng;
    /// <summary>
    /// The wine hint only appears while this object is active; Res_gold plays the same role for the
    /// gold hint.
    /// </summary>
    public GameObject Res_drink;
    public GameObject Res_gold;
    public SoftBootPanel Soft4;
    /// <summary>
    /// Config key "buildingId_level" written by OnBuildingUpgrade and read 1.5 seconds later by
    /// WaitChangeImageUpQuick.
    /// </summary>
    string m_buildIdQuick = string.Empty;
    /// <summary>
    /// Static, so it can be set before the scene loads. Start shows this panel once and then resets
    /// it to MainUI.
    /// </summary>
    public static EmMainUIBtnFuncType Arg = EmMainUIBtnFuncType.MainUI;
    /// <summary>
    /// One menu object per building type. OpenBuildingMenu picks one from an EmBuildType value and
    /// keeps it in m_cur.
    /// </summary>
    public GameObject DefaultUi;
    public GameObject WallUi;
    public GameObject PvpUi;
    public GameObject StrengthUi;
    public GameObject BarUi;
    public GameObject ZhuchengUi;
    public GameObject BuildCampUi;
    public GameObject MailUi;
    public GameObject GoldUi;
    public GameObject DrinkUi;
    public GameObject ShopUi;
    public GameObject LeagueUi;
    public GameObject FubenUi;

    public GameObject MenuZhucheng;
    /// <summary>
    /// The world position of this object's child "Texture" is where the pointer goes for the bar
    /// recruit and collection hints started from Update.
    /// </summary>
    public GameObject MenuBar;
    public GameObject MenuCamp;
    public GameObject MenuTiejiangPu;
    public GameObject MenuJingjiChang;
    public GameObject MenuMail;
    public GameObject MenuGold;
    public GameObject MenuDrink;
    public GameObject MenuWall;
    public GameObject MenuShop;
    Effect m_effect;

    /// <summary>
    /// The red-point sprites below are switched on and off every frame by UpdateRedPoint from
    /// RedPointManager flags.
    /// </summary>
    public UISprite Spr_league;
    public UISprite Spr_email_RedPoint;
    public UISprite Spr_buildcamp_RedPoint;
    public UISprite Spr_bar_RedPoint;
    public UISprite Spr_buildCamp_RedPoint2;
    public UISprite Spr_email_RedPoint2;
    public UISprite Spr_bar_RedPoint2;
    public UISprite Spr_bar_RedPoint_tujian;
    public UISprite Spr_zhangong_RedPoint;

    /// <summary>
    /// Coroutine that yields one frame at a time until GameManager.GameReady is true. After that it
    /// runs once: UI panel, heroes, guide panel, avatar, then building checks and the two hint
    /// flags.
    /// </summary>
    internal System.Collections.IEnumerator Start()
    {
        while(!GameManager.GameReady)
        {
            yield return 1;
        }

        // Comparing an enum with the literal 0 is allowed in C#. A zero value is replaced by
        // MainUI before it is shown.
        if (Arg == 0)
        {
            Arg = EmMainUIBtnFuncType.MainUI;
        }

        GameUIManager.Show(Arg);
        // Reset right after use, so a later town load shows the main UI unless Arg is set again.
        Arg = EmMainUIBtnFuncType.MainUI;

        TownCreateHeros();
        GameUIManager.AddGuidePanel();
        // CreateRole runs as its own coroutine and finishes on later frames, while Start continues
        // straight to the building checks, which do not use the avatar.
        StartCoroutine(CreateRole());

        CheckBuildShow();
        CheckBuildCanUp();
        CheckBuildOpen();
        // Clears the hint state so the first mouse release in town can start any hint.
        m_mGuideType = GuideType.None;

        CheckCan_bar_zhaomu();

        ChecKCan_camp_zhaomu();
    }

    /// <summary>
    /// Sets m_boolCampZhaomu when at least 2 population points are free. Capacity is 20 plus 2 per
    /// camp level. Example: camp level 3 gives 26; five units of type 4100002 (3 each) plus one of
    /// 4100004 (6) use 21, leaving 5, so the flag is set. Null unit data clears the flag.
    /// </summary>
    void ChecKCan_camp_zhaomu()
    {
        int campLevel = LocalStoreData.SBuilding.GetBuildingLevel("103001");
        int ttlCount = 20 + 2 * campLevel;

        int cnt = 0;
        if(LocalStoreData.SRole.GetUnitData() != null)
        {
            // Sums population cost times unit count over every stored unit. Count is cast to int
            // before multiplying.
            cnt += (from data in LocalStoreData.SRole.GetUnitData() select shibing_renkou(data.BattleData.HeroType) * (int)data.BattleData.Count).Sum();

            if ((ttlCount - cnt) >= 2)
            {
                m_boolCampZhaomu = true;
            }
        }
        else
        {
            m_boolCampZhaomu = false;
        }
    }

    /// <summary>
    /// Population cost per unit of each listed unit type id. Any other id costs 0 and so takes up
    /// no camp space.
    /// </summary>
    int shibing_renkou(int type)
    {
        switch(type)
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
    /// Sets m_boolBarZhaomu as soon as one hero config entry has a rank config, enough food for its
    /// Alcohol cost, Honor at or above the rank level, and no owned hero with that id. When
    /// RedHeros is null, the first affordable entry is enough. Entries whose CheckPoint has no rank
    /// config are skipped, and if no entry qualifies the flag is cleared.
    /// </summary>
    void CheckCan_bar_zhaomu()
    {
        var iss = ConfigManager.GetConfigs<ShueishaConfig>();
        // ToDictionary throws an ArgumentException if two config entries share an ID.
        var exitids = iss.Datas.ToDictionary(cfg => cfg.ID, cfg => 1);

        foreach (var ishd in iss.Datas)
        {
            var rank = ConfigManager.GetConfig<RankConfigItem>(ishd.CheckPoint);
            if (rank != null)
            {
                if (PlayerData.RoleData.food >= ishd.Alcohol
                    && PlayerData.Honor >= rank.level)
                {
                    if(PlayerData.RedHeros != null)
                    {
                        var redhero = PlayerData.GetRedHero(ishd.ID);
                        if (redhero == null && exitids.ContainsKey(ishd.ID))
                        {
                            m_boolBarZhaomu = true;
                            return;
                        }
                    }
                    else
                    {
                        m_boolBarZhaomu = true;
                        return;
                    }
                }
            }
        }

        m_boolBarZhaomu = false;
    }
    /// <summary>
    /// Spawns one walking hero per team member. The i-th member starts on wayList[i], so wayList
    /// needs at least as many entries as the team. GetRedHero must return a hero for every team id
    /// and the "Hero/" prefab must exist, or the loop stops with an exception.
    /// </summary>
    void TownCreateHeros()
    {
        List<int> tmpT = LocalStoreData.STeam.GetTeam();

        int index = 0;
        foreach (int c in tmpT)
        {
            var hero = PlayerData.GetRedHero(c);
            string modelname = hero.ModelName;

            GameObject role = Resources.Load("Hero/" + modelname) as GameObject;
            role = (GameObject)Instantiate(role);
            role.AddComponent<HeroSimpleAI>();
            // Scale 50 matches the avatar setup in CreateRole and ReCreateMainRole.
            role.transform.localScale = new Vector3(50.0f, 50.0f, 50.0f);
            // RotateAround turns the object about the world y axis through the origin. It turns
            // the facing by 180 degrees and also moves the position to (-x, y, -z).
            role.transform.RotateAround(new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 1.0f, 0.0f), 180f);
            // GetComponentsInChildren includes the root transform, so every object in the
            // hierarchy is moved to layer 10.
            Transform[] trans = role.transform.gameObject.GetComponentsInChildren<Transform>();
            foreach (Transform tran in trans)
            {
                GameObject gamobject1 = tran.gameObject;
                gamobject1.layer = 10;
            }
            role.layer = 10;
            HeroSimpleAI hsa = role.GetComponent<HeroSimpleAI>();
            hsa.MoveStart(wayList[index]);
            index++;
            AddShadow(role);
        }
    }
    /// <summary>
    /// Loads the player's current model through the AvatarCreator and waits until CreateModel
    /// finishes.
    /// </summary>
    IEnumerator ReCreateRole()
    {
        string modelname = PlayerData.GetPlayerModel();
        yield return StartCoroutine(Avatar.CreateModel(modelname));
    }
    /// <summary>
    /// Rebuilds the avatar when T is pressed. The scale goes back to 1 and the old AI is removed
    /// before the new model is created. The same setup as CreateRole is then applied, but walking
    /// starts at the first waypoint whose IsStay is false, and no shadow is added here.
    /// </summary>
    public IEnumerator ReCreateMainRole()
    {
        var atrans = Avatar.transform;
        atrans.localScale = new Vector3(1f, 1f, 1f);
        var hsa = atrans.GetComponent<HeroSimpleAI>();
        hsa.RemoveThis();
        yield return StartCoroutine(ReCreateRole());

        var obj = Avatar.gameObject;
        obj.transform.localScale = new Vector3(50f, 50f, 50f);
        obj.transform.RotateAround(new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 1.0f, 0.0f), 180f);
        var trans = obj.transform.gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform t in trans)
        {
            GameObject gamobject1 = t.gameObject;
            gamobject1.layer = 10;
        }
        obj.layer = 10;
        var ai = obj.AddComponent<HeroSimpleAI>();

        foreach (var way in wayList)
        {
            if (!way.IsStay)
            {
                ai.MoveStart(way);
                break;
            }
        }

        // Waits one more frame before the coroutine ends.
        yield return 1;
    }
    /// <summary>
    /// First creation of the player avatar. It always starts on wayList[4], so wayList needs at
    /// least five entries.
    /// </summary>
    IEnumerator CreateRole()
    {
        yield return StartCoroutine(ReCreateRole());

        GameObject obj = Avatar.gameObject;
        obj.transform.localScale = new Vector3(50f, 50f, 50f);
        obj.transform.RotateAround(new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 1.0f, 0.0f), 180f);
        Transform[] trans = obj.transform.gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform t in trans)
        {
            GameObject gamobject1 = t.gameObject;
            gamobject1.layer = 10;
        }
        obj.layer = 10;
        HeroSimpleAI ai = obj.AddComponent<HeroSimpleAI>();
        ai.MoveStart(wayList[4]);
        AddShadow(obj);
    }
    public List<WaypointData> wayList;
    public AvatarCreator Avatar;

    /// <summary>
    /// Collecting wine or gold for the first time sets the matching SoftBoot key to 1, which stops
    /// that hint from appearing again. The pointer is then hidden and the guide panel slid away.
    /// Later collections see the key at 1 and do nothing.
    /// </summary>
    public void OnClick_wine_gold(EmBuildType buildType)
    {
        if(buildType == EmBuildType.FoodMaker)
        {
            if(!LocalStoreData.SSoftBoot.HasKey("SoftBoot_wine") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_wine") == 0)
            {
                LocalStoreData.SSoftBoot.SetInt("SoftBoot_wine", 1);
                Return_Guide_yd();
                Shouzhi.SetActive(false);
            }
        }
        else if(buildType == EmBuildType.GoldMaker)
        {
            if (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_gold") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_gold") == 0)
            {
                LocalStoreData.SSoftBoot.SetInt("SoftBoot_gold", 1);
                Return_Guide_yd();
                Shouzhi.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hint flags: the camp one is set by ChecKCan_camp_zhaomu and the bar one by
    /// CheckCan_bar_zhaomu, both only from Start. Update and CheckUpdate read them.
    /// </summary>
    private bool m_boolCampZhaomu = false;
    private bool m_boolBarZhaomu = false;

    /// <summary>
    /// Dismisses the hint after a bar recruit. The SoftBoot_bar_zhaomu key is not changed here.
    /// </summary>
    public void Bar_zhaomu_success()
    {
        Return_Guide_yd();
        Shouzhi.SetActive(false);
    }
    public void Bar_tujian_success()
    {
        Return_Guide_yd();
        Shouzhi.SetActive(false);
    }
    /// <summary>
    /// Dismisses the hint and sets SoftBoot_camp_zhaomu to 1 the first time, so the camp recruit
    /// hint does not come back.
    /// </summary>
    public void Bar_camp_success()
    {
        Return_Guide_yd();
        Shouzhi.SetActive(false);

        if (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_camp_zhaomu") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_camp_zhaomu") == 0)
        {
            LocalStoreData.SSoftBoot.SetInt("SoftBoot_camp_zhaomu", 1);
            Return_Guide_yd();
            Shouzhi.SetActive(false);
        }
    }
    /// <summary>
    /// Set while the left button is held and cleared after the release is handled, so the hint
    /// logic runs once per press.
    /// </summary>
    private bool m_down = false;
    private Vector2 m_downpos;
    private Collider m_downcollider;

    private bool m_soft4 = false;
    private GuideType m_mGuideType = GuideType.None;

    /// <summary>
    /// Pressing T rebuilds the avatar. A left-button release in town picks a hint from the camera
    /// x: 500 or more is the resource side, -500 or less the bar side, and -250 to 250 the camp.
    /// Other positions, such as 300, change nothing. The red points are refreshed every frame.
    /// </summary>
    internal void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            StartCoroutine(ReCreateMainRole());
        }

        if (Input.GetMouseButton(0))
        {
            if (!m_down)
            {
                m_down = true;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (m_down)
            {
                if (GameManager.InTown)
                {
                    if (Camera.main != null)
                    {
                        bool ui_view = false;
                        // Any SoftBootPanel under the guide panel's parent, or an active
                        // "guideui/obj", counts as UI in front of the town, and no hint is chosen
                        // then.
                        var softboot = Guide_yd.transform.parent.GetComponentInChildren<SoftBootPanel>();
                        if (softboot != null)
                            ui_view = true;

                        var guideui = Guide_yd.transform.parent.FindChild("guideui");
                        if(guideui != null)
                        {
                            // Assumes "guideui" always has a child named "obj"; if it does not,
                            // FindChild returns null and the next line throws.
                            var objRoot = guideui.FindChild("obj");
                            if (objRoot.gameObject.activeSelf)
                                ui_view = true;
                        }

                        if (!ui_view)
                        {
                            float camx = Camera.main.transform.position.x;
                            if (camx >= 500f)
                            {
                                // Wine is checked before gold. It needs player level 17 or higher
                                // and the wine collector active, and the key must be missing or 0.
                                if(PlayerData.Lv >= 17 && this.Res_drink.activeSelf
                                    && (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_wine") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_wine") == 0))
                                {
                                    if(m_mGuideType != GuideType.Wine)
                                    {
                                        // Writing 0 makes HasKey true while the hint stays
                                        // eligible. Only a later write of 1 (OnClick_wine_gold)
                                        // stops it.
                                        LocalStoreData.SSoftBoot.SetInt("SoftBoot_wine", 0);
                                        this.Shouzhi.SetActive(true);
                                        this.Shouzhi.transform.localPosition = new Vector3(1025f, -40f, 0f);
                                        ObjectHelp.SetLayer(this.Shouzhi.gameObject, "Default");

                                        // Snaps the panel off screen to the left and tweens it to
                                        // x = -350 over 0.15 seconds before showing the prompt
                                        // text.
                                        Guide_yd.transform.localPosition = new Vector3(-1500f, -120f, 50f);
                                        TweenPosition.Begin(Guide_yd.gameObject, 0.15f, new Vector3(-350f, -120f, 50f));
                                        Guide_yd.Show("点击收取酒资源");

                                        // Stored last, so the next release that finds the same
                                        // condition skips the whole block instead of restarting
                                        // the tween.
                                        m_mGuideType = GuideType.Wine;
                                    }
                                }
                                else if(PlayerData.Lv >= 11 && this.Res_gold.activeSelf
                                    && (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_gold") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_gold") == 0))
                                {
                                    if (m_mGuideType != GuideType.Gold)
                                    {
                                        LocalStoreData.SSoftBoot.SetInt("SoftBoot_gold", 0);
                                        this.Shouzhi.SetActive(true);
                                        this.Shouzhi.transform.localPosition = new Vector3(711f, 168f, 0f);
                                        ObjectHelp.SetLayer(this.Shouzhi.gameObject, "Default");

                                        Guide_yd.transform.localPosition = new Vector3(-1500f, -120f, 50f);
                                        TweenPosition.Begin(Guide_yd.gameObject, 0.15f, new Vector3(-350f, -120f, 50f));
                                        Guide_yd.Show("点击收取金币");

                                        m_mGuideType = GuideType.Gold;
                                    }
                                }
                                else
                                {
                                    // Nothing applies on this side. The panel slides out, the
                                    // pointer hides, and Return_Guide_yd resets the hint type to
                                    // None.
                                    Return_Guide_yd();
                                    this.Shouzhi.SetActive(false);
                                }
                            }
                            else if (camx <= -500f)
                            {
                                // Bar recruit hint: player level 15 or higher, m_boolBarZhaomu
                                // from Start, and SoftBoot_bar_zhaomu missing or 0.
                                if(PlayerData.Lv >= 15 && m_boolBarZhaomu
                                    && (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_bar_zhaomu") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_bar_zhaomu") == 0))
                                {
                                    if (m_mGuideType != GuideType.BarZhaomu)
                                    {
                                        m_mGuideType = GuideType.BarZhaomu;

                                        LocalStoreData.SSoftBoot.SetInt("SoftBoot_bar_zhaomu", 0);
                                        this.Shouzhi.SetActive(true);

                                        // The pointer is placed at the world position of the bar
                                        // menu's "Texture" child, with z flattened to 0 so it sits
                                        // on the UI plane.
                                        Transform trans = MenuBar.transform.Find("Texture");
                                        Vector3 position = trans.position;
                                        position.z = 0f;
                                        Shouzhi.transform.position = position;

                                        ObjectHelp.SetLayer(this.Shouzhi.gameObject, "Default");
                                        // Passing BarZhaomu keeps that type recorded while the
                                        // guide panel slides out, so this hint shows only the
                                        // pointer and is not restarted by later releases.
                                        Return_Guide_yd(GuideType.BarZhaomu);
                                    }
                                }
                                else
                                {
                                    var mgr = AppRoot.GetInstance<RedPointManager>();
                                    // The hero-piece hint is tried only when the recruit hint does
                                    // not apply. It needs the RedPointManager hero-piece flag and
                                    // SoftBoot_bar_tujian missing or 0.
                                    if(mgr.BoolHeroPieceRed
                                        && (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_bar_tujian") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_bar_tujian") == 0))
                                    {
                                        if (m_mGuideType != GuideType.BarTujian)
                                        {
                                            m_mGuideType = GuideType.BarTujian;
                                            LocalStoreData.SSoftBoot.SetInt("SoftBoot_bar_tujian", 0);
                                            this.Shouzhi.SetActive(true);

                                            Transform trans = MenuBar.transform.Find("Texture");
                                            Vector3 position = trans.position;
                                            position.z = 0f;
                                            Shouzhi.transform.position = position;

                                            ObjectHelp.SetLayer(this.Shouzhi.gameObject, "Default");

                                            Guide_yd.transform.localPosition = new Vector3(-1500f, -120f, 50f);
                                            TweenPosition.Begin(Guide_yd.gameObject, 0.15f, new Vector3(-350f, -120f, 50f));
                                            Guide_yd.Show("有武将可以合成");
                                        }
                                    }
                                    else
                                    {
                                        this.Shouzhi.SetActive(false);
                                        Return_Guide_yd();
                                    }
                                }
                            }
                            else if (camx >= -250f && camx <= 250f)
                            {
                                // Camp recruit hint: player level 25 or higher, m_boolCampZhaomu
                                // from Start, and SoftBoot_camp_zhaomu missing or 0.
                                if(PlayerData.Lv >= 25 && m_boolCampZhaomu
                                    && (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_camp_zhaomu") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_camp_zhaomu") == 0))
                                {
                                    if (m_mGuideType != GuideType.CampZhaomu)
                                    {
                                        m_mGuideType = GuideType.CampZhaomu;
                                        LocalStoreData.SSoftBoot.SetInt("SoftBoot_camp_zhaomu", 0);
                                        Shouzhi.SetActive(true);
                                        Shouzhi.transform.localPosition = new Vector3(-49f, 40f, 0f);
                                        ObjectHelp.SetLayer(Shouzhi.gameObject, "Default");

                                        Guide_yd.transform.localPosition = new Vector3(-1500f, -120f, 50f);
                                        TweenPosition.Begin(Guide_yd.gameObject, 0.15f, new Vector3(-350f, -120f, 50f));
                                        Guide_yd.Show("有士兵可以招募");
                                    }
                                }
                                else
                                {
                                    this.Shouzhi.SetActive(false);
                                    Return_Guide_yd();
                                }
                            }
                        }
                    }
                }
                // Cleared after every handled release, even when the player is not in town or no
                // camera exists.
                m_down = false;
            }

        }

        UpdateRedPoint();
    }

    /// <summary>
    /// Called when the bar menu opens: moves the pointer from the building onto the menu child that
    /// matches the active bar hint ("04" for recruit, "05" for hero pieces), with z set to 0.
    /// </summary>
    void Check_bar()
    {
        if (m_mGuideType == GuideType.BarZhaomu)
        {
            Transform _09 = BarUi.transform.Find("04");
            Vector3 position = _09.position;
            position.z = 0f;

            Shouzhi.transform.position = position;
        }
        else if (m_mGuideType == GuideType.BarTujian)
        {
            Transform _09 = BarUi.transform.Find("05");
            Vector3 position = _09.position;
            position.z = 0f;

            Shouzhi.transform.position = position;
        }
    }

    /// <summary>
    /// Called when the camp menu opens: moves the pointer to a fixed local position inside the camp
    /// menu while the camp recruit hint is active.
    /// </summary>
    void Check_camp()
    {
        if (m_mGuideType == GuideType.CampZhaomu)
        {
            Shouzhi.transform.localPosition = new Vector3(44f, -37f, 0f);
        }
    }


    /// <summary>
    /// Records the given hint type (None by default) and slides the guide panel off on its nearer
    /// side over 0.3 seconds. Past x 200 it goes to +1500 and below -100 to -1500. Example: shown
    /// at -350, so it tweens to -1500. Between -100 and 200 the panel is left where it is.
    /// </summary>
    void Return_Guide_yd(GuideType type = GuideType.None)
    {
        m_mGuideType = type;
        float posx = Guide_yd.transform.localPosition.x;
        if (posx > 200f)
        {
            TweenPosition.Begin(Guide_yd.gameObject, 0.3f, new Vector3(1500f, -120f, 50f));
        }
        else if(posx < -100f)
        {
            TweenPosition.Begin(Guide_yd.gameObject, 0.3f, new Vector3(-1500f, -120f, 50f));
        }
    }

    /// <summary>
    /// The main mail badge shows for mail or zhangong. The main bar badge counts lottery only from
    /// player level 6 but counts hero pieces always. The secondary badges show the raw flags.
    /// Example: lottery red at level 4 and no pieces leaves Spr_bar_RedPoint off but
    /// Spr_bar_RedPoint2 on.
    /// </summary>
    private void UpdateRedPoint()
    {
        var mgr = AppRoot.GetInstance<RedPointManager>();
        Spr_email_RedPoint.enabled = mgr.BoolEmailRed || mgr.BoolZhangongRed;
        Spr_bar_RedPoint.enabled = (mgr.BoolLotteryRed && PlayerData.Lv >= 6) || mgr.BoolHeroPieceRed;
        Spr_email_RedPoint2.enabled = mgr.BoolEmailRed;
        Spr_bar_RedPoint2.enabled = mgr.BoolLotteryRed;
        Spr_bar_RedPoint_tujian.enabled = mgr.BoolHeroPieceRed;
        Spr_league.enabled = mgr.BoolLeagueRed;
        Spr_zhangong_RedPoint.enabled = mgr.BoolZhangongRed;
    }



    internal void OnDestroy()
    {
    }

    /// <summary>
    /// Static entry point: finds the first TownControl in the scene and opens a menu on it. It does
    /// nothing when none exists.
    /// </summary>
    public static void SetMenu(int type)
    {
        var ins = FindObjectOfType<TownControl>();
        if (ins != null)
            ins.OpenBuildingMenu(type);
    }

    /// <summary>
    /// 0 hides the current menu and selects DefaultUi without activating it. Any other value is
    /// cast to EmBuildType. A type with no case leaves obj null, which hides the current menu and
    /// sets m_cur to null.
    /// </summary>
    private void OpenBuildingMenu(int menutype)
    {
        Debug.Log(menutype);
        GameObject obj = null;
        if (menutype == 0)
        {
            if (m_cur != null)
            {
                m_cur.SetActive(false);
            }
            obj = DefaultUi;
        }
        else
        {
            EmBuildType buildType = (EmBuildType)menutype;
            switch (buildType)
            {
                case EmBuildType.Bar:
                    {
                        // Runs before the bar menu opens so the pointer already points into it
                        // when it becomes visible.
                        Check_bar();

                        obj = BarUi;

                        break;
                    }
                case EmBuildType.Camp:
                    {
                        Check_camp();

                        obj = BuildCampUi;

                        break;
                    }
                case EmBuildType.FoodMaker:
                    obj = DrinkUi;
                    break;
                case EmBuildType.GoldMaker:
                    obj = GoldUi;
                    break;
                case EmBuildType.Mail:
                    obj = MailUi;
                    break;
                case EmBuildType.PvP:
                    obj = PvpUi;
                    break;
                case EmBuildType.Strenth:
                    obj = StrengthUi;
                    break;
                case EmBuildType.Wall:
                    obj = WallUi;
                    break;
                case EmBuildType.Castle:
                    obj = ZhuchengUi;
                    break;
                case EmBuildType.Shop:
                    obj = ShopUi;
                    break;
                case EmBuildType.League:
                    obj = LeagueUi;
                    break;
                case EmBuildType.Huodong:
                    obj = FubenUi;
                    break;
            }
        }

        // Asking for the menu that is already current does nothing. A null request skips this
        // check and still clears the current menu.
        if (obj != null && m_cur == obj)
        {
            Debug.Log("Same or null");
            return;
        }

        if (m_cur != null)
        {
            m_cur.SetActive(false);
        }
        m_cur = obj;

        // DefaultUi becomes current but is never activated here; only building menus go through
        // PlayMenuItem.
        if (m_cur != null && m_cur != DefaultUi)
        {
            StartCoroutine(PlayMenuItem());
        }
    }

    /// <summary>
    /// Activates the current menu and then yields one frame.
    /// </summary>
    System.Collections.IEnumerator PlayMenuItem()
    {
        Debug.Log("PlayMenuItem");
        m_cur.SetActive(true);
        yield return 1;
    }

    /// <summary>
    /// The menu OpenBuildingMenu last selected, or null.
    /// </summary>
    public GameObject m_cur = null;
    /// <summary>
    /// Building id and config key set by WaibuSetBuildPic and read by WaitChangeImage when its
    /// Invoke fires.
    /// </summary>
    int m_type = 0;
    string m_buildId = string.Empty;

    /// <summary>
    /// Handles an upgrade result sent in from outside. It builds the config key from the id and
    /// level and remembers which building changed, then swaps the image after 1.5 seconds. Example:
    /// id 103001 at level 4 gives key "103001_4" and image slot 2. An id not listed keeps the
    /// previous m_type.
    /// </summary>
    public void WaibuSetBuildPic(BuildUpgradeRes obj)
    {
        if (Tex_buildIng == null || Tex_buildIng.Length <= 0)
            return;

        m_buildId = obj.build.build_id + "_" + obj.build.build_level;
        if (obj.build.build_id == 107001)//城墙
        {
            m_type = 107001;
        }
        else if (obj.build.build_id == 101001)//主城
        {
            m_type = 101001;
        }
        else if (obj.build.build_id == 103001)//兵营
        {
            m_type = 103001;
        }
        else if (obj.build.build_id == 105001)//金矿
        {
            m_type = 105001;
        }
        else if (obj.build.build_id == 106001)//酒坛
        {
            m_type = 106001;
        }
        // Invoke calls the method by its name string, so renaming WaitChangeImage breaks this call
        // without a compile error.
        Invoke("WaitChangeImage", 1.5f);
    }

    /// <summary>
    /// Chooses the image slot from m_type and loads "BuildingImage/" plus the icon named in the
    /// config for m_buildId. The config must exist. The image's transform is scaled to the
    /// texture's pixel size, and the first Effect among the children is refreshed.
    /// </summary>
    private void WaitChangeImage()
    {
        UITexture tex = null;
        switch (m_type)
        {
            case 107001:
                tex = Tex_buildIng[1];
                break;
            case 101001:
                tex = Tex_buildIng[0];
                break;
            case 103001:
                tex = Tex_buildIng[2];
                break;
            case 105001:
                tex = Tex_buildIng[3];
                break;
            case 106001:
                tex = Tex_buildIng[4];
                break;
            default:
                break;
        }

        BuildingConfigItem config = ConfigManager.GetConfig<BuildingConfigItem>(m_buildId);
        Texture pic1 = Resources.Load("BuildingImage/" + config.Icon) as Texture;
        if (tex != null)
        {
            tex.mainTexture = pic1;
            if (pic1 != null)
            {
                // Example: a 256×128 texture gives a local scale of (256, 128, 1).
                tex.transform.localScale = new Vector3(pic1.width, pic1.height, 1);
            }
        }

        Effect Eff_parent = GetComponentInChildren<Effect>();
        Eff_parent.ShowEffPos();
    }
    /// <summary>
    /// Effect prefab spawned under the upgraded building's object by OnBuildingUpgrade.
    /// </summary>
    public GameObject UpPrefab;

    /// <summary>
    /// Parents for that effect: BuildingGood receives it for 105001, BuildingFood for 106001,
    /// BuildingWall for 107001, BuildingCamp for 103001 and BuildingCastal for 101001.
    /// </summary>
    public GameObject BuildingGood;
    public GameObject BuildingFood;
    public GameObject BuildingWall;
    public GameObject BuildingCamp;
    public GameObject BuildingCastal;

    /// <summary>
    /// m_type2 feeds ShowText and WaitChangeImageUpQuick, and m_type3 feeds ShowText1. m_lv is
    /// shared by both text paths, so the last writer decides the level shown.
    /// </summary>
    int m_type2 = 0;
    int m_type3 = 0;
    int m_lv = 0;
    int m_lastBuildId = 0;
    /// <summary>
    /// Maps the button name "2" to "6" to a building id and sends the upgrade request. Any other
    /// name leaves m_lastBuildId unchanged, and the request uses that value, which is 0 before the
    /// first valid press.
    /// </summary>
    public void OnBuildingUpQuick(GameObject sender)
    {

        switch (sender.name)
        {
            case "2":
                m_lastBuildId = 107001;
                break;
            case "3":
                m_lastBuildId = 101001;
                break;
            case "4":
                m_lastBuildId = 103001;
                break;
            case "5":
                m_lastBuildId = 105001;
                break;
            case "6":
                m_lastBuildId = 106001;
                break;
            default:
                break;
        }
        NetworkManager mgr = AppRoot.GetInstance<NetworkManager>();
        // The request runs as a coroutine and calls OnBuildingUpgrade with the server's result.
        StartCoroutine(mgr.BuildUpgradeRequire(m_lastBuildId, OnBuildingUpgrade));
    }
    //特效
    void OnBuildingUpgrade(BuildUpgradeRes obj)
    {
        if (Tex_buildIng != null && Tex_buildIng.Length >= 5)
        {

            switch (m_lastBuildId)
            {
                case 107001:
                    m_type2 = 107001;
                    m_lv = obj.build.build_level;
                    // Integer plus string concatenates, for example "107001_5".
                    m_buildIdQuick = 107001 + "_" + obj.build.build_level;
                    GameObject Up_Prefab1 = Instantiate(UpPrefab) as GameObject;
                    // Setting parent keeps the world transform, so the local scale and position
                    // are reset right after to put the effect at the building's origin at unit
                    // scale.
                    Up_Prefab1.transform.parent = BuildingWall.transform;
                    Up_Prefab1.transform.localScale = Vector3.one;
                    Up_Prefab1.transform.localPosition = Vector3.zero;

                    break;
                case 101001:
                    m_type2 = 101001;
                    m_lv = obj.build.build_level;
                    m_buildIdQuick = 101001 + "_" + obj.build.build_level;
                    GameObject Up_Prefab2 = Instantiate(UpPrefab) as GameObject;
                    Up_Prefab2.transform.parent = BuildingCastal.transform;
                    Up_Prefab2.transform.localScale = Vector3.one;
                    Up_Prefab2.transform.localPosition = Vector3.zero;
                    break;
                case 103001:
                    m_type2 = 103001;
                    m_lv = obj.build.build_level;
                    m_buildIdQuick = 103001 + "_" + obj.build.build_level;
                    GameObject Up_Prefab3 = Instantiate(UpPrefab) as GameObject;
                    Up_Prefab3.transform.parent = BuildingCamp.transform;
                    Up_Prefab3.transform.localScale = Vector3.one;
                    Up_Prefab3.transform.localPosition = Vector3.zero;
                    break;
                case 105001:
                    m_type2 = 105001;
                    m_lv = obj.build.build_level;
                    m_buildIdQuick = 105001 + "_" + obj.build.build_level;
                    GameObject Up_Prefab4 = Instantiate(UpPrefab) as GameObject;
                    Up_Prefab4.transform.parent = BuildingGood.transform;
                    Up_Prefab4.transform.localScale = Vector3.one;
                    Up_Prefab4.transform.localPosition = Vector3.zero;
                    break;
                case 106001:
                    m_type2 = 106001;
                    m_lv = obj.build.build_level;
                    m_buildIdQuick = 106001 + "_" + obj.build.build_level;
                    GameObject Up_Prefab5 = Instantiate(UpPrefab) as GameObject;
                    Up_Prefab5.transform.parent = BuildingFood.transform;
                    Up_Prefab5.transform.localScale = Vector3.one;
                    Up_Prefab5.transform.localPosition = Vector3.zero;
                    break;
                default:
                    break;
            }
            // Both delayed calls read m_type2, m_lv and m_buildIdQuick when they fire, so a second
            // upgrade inside 1.5 seconds replaces what the first one shows.
            Invoke("WaitChangeImageUpQuick", 1.5f);
            Invoke("ShowText", 1.5f);
        }

        PlayerData.UpgradeBuilding(obj);
        CheckBuildCanUp();
    }

    /// <summary>
    /// Shows level-up text for an upgrade finished elsewhere: maps the building type to an id in
    /// m_type3, stores the level, and shows the text after 1.5 seconds. Other types keep the
    /// previous m_type3.
    /// </summary>
    public void WaitShowText(EmBuildType type, int lv)
    {
        if (type == EmBuildType.Wall)
        {
            m_type3 = 107001;
            m_lv = lv;
        }
        else if (type == EmBuildType.Castle)
        {
            m_type3 = 101001;
            m_lv = lv;
        }
        else if (type == EmBuildType.Camp)
        {
            m_type3 = 103001;
            m_lv = lv;
        }
        else if (type == EmBuildType.GoldMaker)
        {
            m_type3 = 105001;
            m_lv = lv;
        }
        else if (type == EmBuildType.FoodMaker)
        {
            m_type3 = 106001;
            m_lv = lv;
        }
        Invoke("ShowText1", 1.5f);
    }

    /// <summary>
    /// Floats a green level-up message from y 140 to y 200 for the building in m_type3. Unknown
    /// values show nothing.
    /// </summary>
    void ShowText1()
    {
        GameUIManager tips = AppRoot.GetInstance<GameUIManager>();
        switch (m_type3)
        {
            case 107001:
                tips.ShowWord("城墙提升至" + m_lv + "级", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
                break;
            case 101001:
                tips.ShowWord("主城提升至" + m_lv + "级", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
                break;
            case 103001:
                tips.ShowWord("兵营提升至" + m_lv + "级", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
                break;
            case 105001:
                tips.ShowWord("金矿提升至" + m_lv + "级", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
                break;
            case 106001:
                tips.ShowWord("酒坛提升至" + m_lv + "级", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same message as ShowText1, but chosen by m_type2 from the quick-upgrade path.
    /// </summary>
    void ShowText()
    {
        GameUIManager tips = AppRoot.GetInstance<GameUIManager>();
        switch (m_type2)
        {
            case 107001:
                tips.ShowWord("城墙提升至" + m_lv + "级", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
                break;
            case 101001:
                tips.ShowWord("主城提升至" + m_lv + "级", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
                break;
            case 103001:
                tips.ShowWord("兵营提升至" + m_lv + "级", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
                break;
            case 105001:
                tips.ShowWord("金矿提升至" + m_lv + "级", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
                break;
            case 106001:
                tips.ShowWord("酒坛提升至" + m_lv + "级", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Quick-upgrade version of WaitChangeImage: picks the slot by m_type2 and loads the icon for
    /// m_buildIdQuick. It scales the image to the texture's pixel size, then refreshes the effect.
    /// </summary>
    void WaitChangeImageUpQuick()
    {
        UITexture tex = null;
        switch (m_type2)
        {
            case 107001:
                tex = Tex_buildIng[1];
                break;
            case 101001:
                tex = Tex_buildIng[0];
                break;
            case 103001:
                tex = Tex_buildIng[2];
                break;
            case 105001:
                tex = Tex_buildIng[3];
                break;
            case 106001:
                tex = Tex_buildIng[4];
                break;
            default:
                break;
        }
        BuildingConfigItem config = ConfigManager.GetConfig<BuildingConfigItem>(m_buildIdQuick);

        Texture pic1 = Resources.Load("BuildingImage/" + config.Icon) as Texture;

        if (tex != null)
        {
            tex.mainTexture = pic1;
            tex.transform.localScale = new Vector3(pic1.width, pic1.height, 1);
            tex.mainTexture = Resources.Load("BuildingImage/" + config.Icon) as Texture;
        }

        Effect Eff_parent = GetComponentInChildren<Effect>();
        Eff_parent.ShowEffPos();
    }

    /// <summary>
    /// Loads each of the five buildings' current-level icon into its image slot using the key
    /// "id_level", refreshes the effect, and queues MakePic.
    /// </summary>
    void CheckBuildShow()
    {
        int lv101 = LocalStoreData.SBuilding.GetBuildingLevel(101001.ToString());
        int lv107 = LocalStoreData.SBuilding.GetBuildingLevel(107001.ToString());
        int lv103 = LocalStoreData.SBuilding.GetBuildingLevel(103001.ToString());
        int lv105 = LocalStoreData.SBuilding.GetBuildingLevel(105001.ToString());
        int lv106 = LocalStoreData.SBuilding.GetBuildingLevel(106001.ToString());
        BuildingConfigItem config_wall = ConfigManager.GetConfig<BuildingConfigItem>(107001 + "_" + lv107);
        BuildingConfigItem config_master = ConfigManager.GetConfig<BuildingConfigItem>(101001 + "_" + lv101);
        BuildingConfigItem config_camp = ConfigManager.GetConfig<BuildingConfigItem>(103001 + "_" + lv103);
        BuildingConfigItem config_gold = ConfigManager.GetConfig<BuildingConfigItem>(105001 + "_" + lv105);
        BuildingConfigItem config_wine = ConfigManager.GetConfig<BuildingConfigItem>(106001 + "_" + lv106);

        if (Tex_buildIng != null && Tex_buildIng.Length >= 5)
        {
            Tex_buildIng[1].mainTexture = Resources.Load("BuildingImage/" + config_wall.Icon) as Texture;
            Tex_buildIng[0].mainTexture = Resources.Load("BuildingImage/" + config_master.Icon) as Texture;
            Tex_buildIng[2].mainTexture = Resources.Load("BuildingImage/" + config_camp.Icon) as Texture;
            Tex_buildIng[3].mainTexture = Resources.Load("BuildingImage/" + config_gold.Icon) as Texture;
            Tex_buildIng[4].mainTexture = Resources.Load("BuildingImage/" + config_wine.Icon) as Texture;
        }

        Effect Eff_parent = GetComponentInChildren<Effect>();
        Eff_parent.ShowEffPos();
        // Invoke with a delay of 0 runs MakePic later through Unity's invoke queue instead of
        // inline.
        Invoke("MakePic", 0);
    }

    /// <summary>
    /// NGUI MakePixelPerfect resizes each image widget to its texture's native size. All five slots
    /// must exist.
    /// </summary>
    void MakePic()
    {
        Tex_buildIng[1].MakePixelPerfect();
        Tex_buildIng[0].MakePixelPerfect();
        Tex_buildIng[2].MakePixelPerfect();
        Tex_buildIng[3].MakePixelPerfect();
        Tex_buildIng[4].MakePixelPerfect();
    }




    /// <summary>
    /// Looks up each building's next-level config (current level + 1). The upgrade button is shown
    /// and clickable only when that config exists, its CanUpLv is not above the player level, and
    /// its CostMoney is not above the player's gold. Example: castle level 4 looks up "101001_5";
    /// with CanUpLv 20 at player level 18 the button hides.
    /// </summary>
    public void CheckBuildCanUp()
    {
        int lv101 = LocalStoreData.SBuilding.GetBuildingLevel(101001.ToString());
        int lv107 = LocalStoreData.SBuilding.GetBuildingLevel(107001.ToString());
        int lv103 = LocalStoreData.SBuilding.GetBuildingLevel(103001.ToString());
        int lv105 = LocalStoreData.SBuilding.GetBuildingLevel(105001.ToString());
        int lv106 = LocalStoreData.SBuilding.GetBuildingLevel(106001.ToString());
        BuildingConfigItem config_master = ConfigManager.GetConfig<BuildingConfigItem>(101001 + "_" + (lv101 + 1));
        BuildingConfigItem config_wall = ConfigManager.GetConfig<BuildingConfigItem>(107001 + "_" + (lv107 + 1));
        BuildingConfigItem config_camp = ConfigManager.GetConfig<BuildingConfigItem>(103001 + "_" + (lv103 + 1));
        BuildingConfigItem config_gold = ConfigManager.GetConfig<BuildingConfigItem>(105001 + "_" + (lv105 + 1));
        BuildingConfigItem config_wine = ConfigManager.GetConfig<BuildingConfigItem>(106001 + "_" + (lv106 + 1));

        //主城
        if (config_master == null || config_master.CanUpLv > PlayerData.Lv || config_master.CostMoney > PlayerData.Gold)
        {
            Btn_buildUp[1].gameObject.SetActive(false);
            Btn_buildUp[1].gameObject.collider.enabled = false;
        }
        else
        {
            Btn_buildUp[1].gameObject.SetActive(true);
            Btn_buildUp[1].gameObject.collider.enabled = true;
        }
        //城墙
        if (config_wall == null || config_wall.CanUpLv > PlayerData.Lv || config_wall.CostMoney > PlayerData.Gold)
        {
            Btn_buildUp[0].gameObject.SetActive(false);
            Btn_buildUp[0].gameObject.collider.enabled = false;
        }
        else
        {
            Btn_buildUp[0].gameObject.SetActive(true);
            Btn_buildUp[0].gameObject.collider.enabled = true;
        }
        //兵营
        if (config_camp == null || config_camp.CanUpLv > PlayerData.Lv || config_camp.CostMoney > PlayerData.Gold)
        {
            Btn_buildUp[2].gameObject.SetActive(false);
            Btn_buildUp[2].gameObject.collider.enabled = false;
        }
        else
        {
            Btn_buildUp[2].gameObject.SetActive(true);
            Btn_buildUp[2].gameObject.collider.enabled = true;
        }
        //金矿
        if (config_gold == null || config_gold.CanUpLv > PlayerData.Lv || config_gold.CostMoney > PlayerData.Gold)
        {
            Btn_buildUp[3].gameObject.SetActive(false);
            Btn_buildUp[3].gameObject.collider.enabled = false;
        }
        else
        {
            Btn_buildUp[3].gameObject.SetActive(true);
            Btn_buildUp[3].gameObject.collider.enabled = true;
        }
        //酒坛
        if (config_wine == null || config_wine.CanUpLv > PlayerData.Lv || config_wine.CostMoney > PlayerData.Gold)
        {
            Btn_buildUp[4].gameObject.SetActive(false);
            Btn_buildUp[4].gameObject.collider.enabled = false;
        }
        else
        {
            Btn_buildUp[4].gameObject.SetActive(true);
            Btn_buildUp[4].gameObject.collider.enabled = true;
        }
        // Refreshes the building effect 1.5 seconds after the buttons change.
        Invoke("ShowEff", 1.5f);
    }
    void ShowEff()
    {
        Effect Eff_parent = GetComponentInChildren<Effect>();
        Eff_parent.ShowEffPos();
    }
    /// <summary>
    /// Name sprites indexed by GetBuildSpr.
    /// </summary>
    public UISprite[] Spr_buildingName;

    /// <summary>
    /// Resource collectors: index 1 is the 105001 collector and index 0 the 106001 collector.
    /// </summary>
    public GameObject[] Resouses;
    /// <summary>
    /// Shows each resource collector once the player reaches its open level. Every call resets that
    /// building's collect time to now. Then it greys or ungreys each building name and sets its
    /// lock marker from the open config. Both open configs for 105001 and 106001 must exist.
    /// </summary>
    public void CheckBuildOpen()
    {
        BuildingOpenConfig bocs = ConfigManager.GetConfigs<BuildingOpenConfig>();
        int role_level = PlayerData.Lv;
        BuildingOpenConfigItem boc105001 = ConfigManager.GetConfig<BuildingOpenConfigItem>("105001");
        BuildingOpenConfigItem boc106001 = ConfigManager.GetConfig<BuildingOpenConfigItem>("106001");
        if (role_level < boc105001.OpenLevel)
        {
            this.Resouses[1].SetActive(false);
        }
        else
        {
            LocalStoreData.SBuilding.SetCollectTime(105001, DateTime.Now);
            this.Resouses[1].SetActive(true);
        }
        if (role_level < boc106001.OpenLevel)
        {
            this.Resouses[0].SetActive(false);
        }
        else
        {
            LocalStoreData.SBuilding.SetCollectTime(106001, DateTime.Now);
            this.Resouses[0].SetActive(true);
        }

        foreach (BuildingOpenConfigItem boc in bocs.Datas)
        {
            BuildingOpenConfigItem config = ConfigManager.GetConfig<BuildingOpenConfigItem>(boc.ID);

            // Unlocked needs both the role level at or above OpenLevel and the current stage at or
            // above guankaId. Example: OpenLevel 10, guankaId 5, player level 12 at stage 4 stays
            // locked.
            if (role_level >= config.OpenLevel && LocalStoreData.SLevel.CurLevel >= config.guankaId)
            {
                UISprite spr = GetBuildSpr(boc.ID);
                if (spr != null)
                {
                    spr.Greyed = false;
                }

                if(boc.ID == "103001")
                {
                    Clock[0].SetActive(false);
                }
                if(boc.ID == "105001")
                {
                    Clock[1].SetActive(false);
                }
                if(boc.ID == "106001")
                {
                    Clock[2].SetActive(false);
                }
                if(boc.ID == "110001")
                {
                    Clock[3].SetActive(false);
                }
                if(boc.ID == "113001")
                {
                    Clock[4].SetActive(false);
                }
                if(boc.ID == "112001")
                {
                    Clock[5].SetActive(false);
                }
            }
            else
            {
                UISprite spr = GetBuildSpr(boc.ID);
                if (spr != null)
                {
                    spr.Greyed = true;
                }

                if (boc.ID == "103001")
                {
                    Clock[0].SetActive(true);
                }
                if (boc.ID == "105001")
                {
                    Clock[1].SetActive(true);
                }
                if (boc.ID == "106001")
                {
                    Clock[2].SetActive(true);
                }
                if (boc.ID == "110001")
                {
                    Clock[3].SetActive(true);
                }
                if (boc.ID == "113001")
                {
                    Clock[4].SetActive(true);
                }
                if (boc.ID == "112001")
                {
                    Clock[5].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Maps a building id string to its name sprite. Ids with no sprite return null, and the caller
    /// then skips greying.
    /// </summary>
    private UISprite GetBuildSpr(string buildId)
    {
        switch (buildId)
        {
            case "101001":
                return Spr_buildingName[0];
            case "103001":
                return Spr_buildingName[7];
            case "104001":
                return Spr_buildingName[11];
            case "105001":
                return Spr_buildingName[10];
            case "106001":
                return Spr_buildingName[9];
            case "107001":
                return Spr_buildingName[8];
            case "109001":
                return Spr_buildingName[6];
            case "111001":
                return Spr_buildingName[4];
            case "110001":
                return Spr_buildingName[5];
            case "112001":
                return Spr_buildingName[3];
            case "113001":
                return Spr_buildingName[2];
            default:
                return null;
        }
    }

    /// <summary>
    /// Hides the pointer and slides the guide panel out, which also resets the hint type to None.
    /// </summary>
    public void SetYindaoInit()
    {
        Shouzhi.SetActive(false);
        Return_Guide_yd();
    }

    /// <summary>
    /// Runs the hint choice of Update's mouse-release branch on demand. It uses early returns, so a
    /// condition that holds but is already showing stops the search. On the bar side the pointer
    /// goes to a fixed local position (-585, 60) instead of the bar menu's "Texture" child.
    /// Example: level 20, wine collector active, SoftBoot_wine at 1, so the gold check runs next.
    /// </summary>
    public void CheckUpdate()
    {
        if (GameManager.InTown)
        {
            if (Camera.main != null)
            {
                bool ui_view = false;
                var softboot = Guide_yd.transform.parent.GetComponentInChildren<SoftBootPanel>();
                if (softboot != null)
                    ui_view = true;

                var guideui = Guide_yd.transform.parent.FindChild("guideui");
                if (guideui != null)
                {
                    var objRoot = guideui.FindChild("obj");
                    if (objRoot.gameObject.activeSelf)
                        ui_view = true;
                }

                if (!ui_view)
                {
                    float camx = Camera.main.transform.position.x;
                    if (camx >= 500f)
                    {
                        if (PlayerData.Lv >= 17 && this.Res_drink.activeSelf)
                        {
                            if (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_wine") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_wine") == 0)
                            {
                                if (m_mGuideType != GuideType.Wine)
                                {
                                    LocalStoreData.SSoftBoot.SetInt("SoftBoot_wine", 0);
                                    this.Shouzhi.SetActive(true);
                                    this.Shouzhi.transform.localPosition = new Vector3(1025f, -40f, 0f);
                                    ObjectHelp.SetLayer(this.Shouzhi.gameObject, "Default");

                                    Guide_yd.transform.localPosition = new Vector3(-1500f, -120f, 50f);
                                    TweenPosition.Begin(Guide_yd.gameObject, 0.15f, new Vector3(-350f, -120f, 50f));
                                    Guide_yd.Show("点击收取酒资源");

                                    m_mGuideType = GuideType.Wine;
                                }
                                // Returns even when the wine hint is already up, so gold is never
                                // considered while wine qualifies.
                                return;
                            }
                        }
                        if (PlayerData.Lv >= 11 && this.Res_gold.activeSelf)
                        {
                            if (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_gold") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_gold") == 0)
                            {
                                if (m_mGuideType != GuideType.Gold)
                                {
                                    LocalStoreData.SSoftBoot.SetInt("SoftBoot_gold", 0);
                                    this.Shouzhi.SetActive(true);
                                    this.Shouzhi.transform.localPosition = new Vector3(711f, 168f, 0f);
                                    ObjectHelp.SetLayer(this.Shouzhi.gameObject, "Default");

                                    Guide_yd.transform.localPosition = new Vector3(-1500f, -120f, 50f);
                                    TweenPosition.Begin(Guide_yd.gameObject, 0.15f, new Vector3(-350f, -120f, 50f));
                                    Guide_yd.Show("点击收取金币");

                                    m_mGuideType = GuideType.Gold;
                                }
                                return;
                            }
                        }
                        // Reached only when neither resource hint qualifies: dismisses the panel
                        // and hides the pointer.
                        Return_Guide_yd();
                        this.Shouzhi.SetActive(false);
                    }
                    else if (camx <= -500f)
                    {
                        if (PlayerData.Lv >= 15 && m_boolBarZhaomu)
                        {
                            if (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_bar_zhaomu") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_bar_zhaomu") == 0)
                            {
                                if (m_mGuideType != GuideType.BarZhaomu)
                                {
                                    m_mGuideType = GuideType.BarZhaomu;
                                    LocalStoreData.SSoftBoot.SetInt("SoftBoot_bar_zhaomu", 0);
                                    this.Shouzhi.SetActive(true);
                                    this.Shouzhi.transform.localPosition = new Vector3(-585f, 60f, 0f);
                                    ObjectHelp.SetLayer(this.Shouzhi.gameObject, "Default");
                                    Return_Guide_yd(GuideType.BarZhaomu);
                                }
                                return;
                            }
                        }

                        var mgr = AppRoot.GetInstance<RedPointManager>();
                        if (mgr.BoolHeroPieceRed)
                        {
                            if (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_bar_tujian") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_bar_tujian") == 0)
                            {
                                if (m_mGuideType != GuideType.BarTujian)
                                {
                                    m_mGuideType = GuideType.BarTujian;
                                    LocalStoreData.SSoftBoot.SetInt("SoftBoot_bar_tujian", 0);
                                    this.Shouzhi.SetActive(true);
                                    this.Shouzhi.transform.localPosition = new Vector3(-585f, 60f, 0f);
                                    ObjectHelp.SetLayer(this.Shouzhi.gameObject, "Default");

                                    Guide_yd.transform.localPosition = new Vector3(-1500f, -120f, 50f);
                                    TweenPosition.Begin(Guide_yd.gameObject, 0.15f, new Vector3(-350f, -120f, 50f));
                                    Guide_yd.Show("有武将可以合成");
                                }
                                return;
                            }
                        }

                        this.Shouzhi.SetActive(false);
                        Return_Guide_yd();
                    }
                    else if (camx >= -250f && camx <= 250f)
                    {
                        if (PlayerData.Lv >= 25 && m_boolCampZhaomu)
                        {
                            if (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_camp_zhaomu") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_camp_zhaomu") == 0)
                            {
                                if (m_mGuideType != GuideType.CampZhaomu)
                                {
                                    m_mGuideType = GuideType.CampZhaomu;
                                    LocalStoreData.SSoftBoot.SetInt("SoftBoot_camp_zhaomu", 0);
                                    Shouzhi.SetActive(true);
                                    Shouzhi.transform.localPosition = new Vector3(-49f, 40f, 0f);
                                    ObjectHelp.SetLayer(Shouzhi.gameObject, "Default");

                                    Guide_yd.transform.localPosition = new Vector3(-1500f, -120f, 50f);
                                    TweenPosition.Begin(Guide_yd.gameObject, 0.15f, new Vector3(-350f, -120f, 50f));
                                    Guide_yd.Show("有士兵可以招募");
                                }
                                return;
                            }
                        }
                        this.Shouzhi.SetActive(false);
                        Return_Guide_yd();
                    }
                }
            }
        }
    }
}
