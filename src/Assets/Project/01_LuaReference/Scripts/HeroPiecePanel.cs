/*
 * Shows a panel of hero pieces sorted into four kingdom tabs, which m_country indexes as 0 wu, 1
 * shu, 2 wei and 3 qunxiong. When the panel opens it waits for game and player data, then
 * ShowHeros fills the active tab's grid with one prefab slot per matching hero, but only on the
 * tab's first visit, and centers the selected slot. ShuaxinHeroInfo then fills the details on the
 * right, slides in the hero image and updates the piece bar and the claim button. A claim goes
 * from OnClickPiece to a network request, and the reply adds the hero and redraws the same
 * details. A special-skill button loads the hero model and plays its skill through an effect
 * camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroPiecePanel : PopUIPanel
{
    /// <summary>
    /// Guide object found lazily by the child name "SoftBoot_bar_tujian" and then cached; it is
    /// shown only while the selected hero can be claimed.
    /// </summary>
    private GameObject M_softTujian;
    public GameObject Info_right;
    public UILabel Lab_heroName;
    public UISprite Spr_heroType;
    public UILabel Lab_heroTypeDes;
    public UILabel Lab_jianjie;
    public UISprite[] Spr_skills;
    public UISprite Spr_wushuang;
    public UITexture[] M_texture;
    /// <summary>
    /// Index into M_texture of the texture now on screen; ShuaxinTexture toggles it between 0 and
    /// 1.
    /// </summary>
    private int m_nowTex = 0;
    public Transform Btn_lingqu;

    public UIGrid[] M_grid;
    private NetworkManager m_net;
    public GameObject M_Prefab;
    /// <summary>
    /// One flag per kingdom tab. ShowHeros sets it the first time it builds that tab, so later
    /// visits reuse the existing slots instead of adding them again.
    /// </summary>
    public bool[] IsClick;
    private EmMainUIBtnFuncType m_functype;

    /// <summary>
    /// Cleared in Awake; when set, ShowHeros opens the tab on this hero's slot instead of the
    /// middle one.
    /// </summary>
    private string m_initHeroId=string.Empty; //外面代过来的英雄Id  根据它还原
    /// <summary>
    /// True for 0.1 s after ShowInfo, so checkbox callbacks fired while the preset tab takes effect
    /// do not rebuild the panel; Yanchi clears it.
    /// </summary>
    private bool m_isTiaozhuan = false;
    private static readonly int[] HeroArr = new int[] { 0, 10, 30, 110, 180, 350 };
    public UICheckbox[] M_uicheckBox;

    /// <summary>
    /// Presets the tab to the kingdom of heroId and remembers the function UI to restore on close.
    /// A kingdom outside the four cases leaves m_country unchanged.
    /// </summary>
    public void ShowInfo(EmMainUIBtnFuncType ft, string heroId)
    {
        m_initHeroId = heroId;
        m_functype = ft;
        var cfg = ConfigManager.GetConfig<ModelConfigItem>(heroId);
        switch (cfg.Kingdom)
        {
            case E_Kingdom.shu: m_country = 1;
                break;
            case E_Kingdom.wu: m_country = 0;
                break;
            case E_Kingdom.wei: m_country = 2;
                break;
            case E_Kingdom.qunxiong: m_country = 3;
                break;
        }
        // Checkbox 0 starts checked by default, so it is unchecked unless the hero belongs to tab
        // 0.
        if (m_country != 0)
        {
            M_uicheckBox[0].startsChecked = false;
        }
        M_uicheckBox[m_country].startsChecked = true;
        m_isTiaozhuan = true;
        StartCoroutine(Yanchi(0.1f));
        
    }

    IEnumerator Yanchi(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        m_isTiaozhuan = false;
    }

    /// <summary>
    /// The sender's GameObject name, "0" to "3", is the tab index. Uncheck events are ignored, so
    /// only the newly checked box switches the tab.
    /// </summary>
    internal void OnOperationSelect(UICheckbox sender)
    {
        if (m_isTiaozhuan)
        {
            return;
        }

        if (sender.isChecked)
        {
            switch (sender.name)
            {
                case "0":
                    m_country = 0;
                    break;
                case "1":
                    m_country = 1;
                    break;
                case "2":
                    m_country = 2;
                    break;
                case "3":
                    m_country = 3;
                    break;
            }
            ShowHeros();
        }
    }

    protected override void OnClose()
    {
        // Recomputes the hero-compound red point, then shows the function UI recorded in
        // m_functype, which is MainUI unless ShowInfo set another.
        var rhm = AppRoot.GetInstance<RedPointManager>();
        rhm.CheckHeroCanCompound();
        GameUIManager.Show(m_functype);
        base.OnClose();
    }
    #region UI流程

    /// <summary>
    /// Starts on tab 0 with no preset hero and MainUI as the function to return to.
    /// </summary>
    internal override void Awake()
    {
        base.Awake();
        m_initHeroId = string.Empty;
        m_functype = EmMainUIBtnFuncType.MainUI;
        m_country = 0;
        m_net = AppRoot.GetInstance<NetworkManager>();
    }

    public override void OnUIShow(object[] args)
    {
        base.OnUIShow(args);
        //线程问题  打开界面就请求协议 需要等地图和物件资源加载完成再刷新
        StartCoroutine(InitData());
    }

    /// <summary>
    /// Waits each frame for GameManager.GameReady, then for the hero list and bag contents, because
    /// ShowHeros reads ownership and piece counts from PlayerData.
    /// </summary>
    IEnumerator InitData()
    {
        while (!GameManager.GameReady)
        {
            yield return 1; // 等待加载完毕
        }
        yield return StartCoroutine(PlayerData.WaitGetHero());
        yield return StartCoroutine(PlayerData.WaitGetBagProps());
        ShowHeros();

    }
     
    #endregion

    private int m_country;

    /// <summary>
    /// Activates only the current tab's grid parent. On a revisit the slots already exist, so it
    /// only refreshes the details from the slot named by HeroPieceCountry.Now_page. On the first
    /// visit it adds one slot per config hero whose ID starts with "42000" and whose kingdom
    /// matches the tab. It then offsets the slots so the chosen one sits in the middle, raised by
    /// 20.
    /// </summary>
    private void ShowHeros()
    {
        //根据阵营 设置是否显示
        for (var i = 0; i < 4; i++)
        {
            M_grid[i].transform.parent.gameObject.SetActive(i == m_country);
        }

        if (!IsClick[m_country])
        {
            IsClick[m_country] = true;
        }
        else
        {
            var nowpage = M_grid[m_country].GetComponent<HeroPieceCountry>().Now_page;
            var hr = ObjectHelp.GetChildComponent<HeroPieceRight>(M_grid[m_country].transform, nowpage.ToString());
            if (hr != null)
            {
                var data = hr.Data;
                ShuaxinHeroInfo(data, hr.Spr_icon);
            }
            return;
        }
        // Turns the tab index back into its E_Kingdom value, the reverse of the mapping in
        // ShowInfo.
        var type = 0;
        switch (m_country)
        {
            case 0: type = (int)E_Kingdom.wu;
                break;
            case 1: type = (int)E_Kingdom.shu;
                break;
            case 2: type = (int)E_Kingdom.wei;
                break;
            case 3: type = (int)E_Kingdom.qunxiong;
                break;
        }
        //显示英雄碎片
        var hconfig = ConfigManager.GetConfigs<ModelConfig>();
        int count = 0;
        int initPage = -1;
        //为了美观这里做了特殊的处理 
        if (m_initHeroId == string.Empty)
        {
            // The slot number is the running count, so slots are named 0 to count-1 in config
            // order; OnHeroSelectBtnClick relies on this.
            foreach (var item in hconfig.Datas)
            {
                if (item.ID.Substring(0, 5) == "42000" && (int)item.Kingdom == type)
                {
                    AddHero(item.ID, count);
                    count++;
                }
            }
        }
        else
        {
            foreach (var item in hconfig.Datas)
            {
                if (item.ID.Substring(0, 5) == "42000" && (int)item.Kingdom == type)
                {
                    // initPage stays -1 when the passed hero is not in this tab, and the layout
                    // then falls back to the middle slot.
                    if (m_initHeroId == item.ID)
                    {
                        initPage = count;
                    }
                    AddHero(item.ID, count);
                    count++;
                }
            }
        }
        M_grid[m_country].Reposition();

        var country = M_grid[m_country].GetComponent<HeroPieceCountry>();
        // Gives HeroPieceCountry the slot count for its paging.
        country.ChildCount = M_grid[m_country].transform.childCount;
        // With an odd count the middle slot is count/2 rounded down, and the row is already
        // centered on it.
        if (count % 2 == 1)
        {
            //奇数
            Transform child = null;
            if (initPage != -1)
            {

                // Shifts the row 100 units for each slot between the middle and initPage. Example:
                // count 5 and initPage 0 give yushu 2, so every slot moves +200 and slot 0 takes
                // the middle position.
                var yushu = Mathf.FloorToInt(count / 2.0f) - initPage;
                country.Now_page = initPage;
                child = M_grid[m_country].transform.GetChild(initPage);
                var grid = M_grid[m_country].transform;
                for (int i = 0; i < count; i++)
                {
                    grid.GetChild(i).localPosition += new Vector3(100 * yushu, 0, 0);
                }
            }
            else
            {
                country.Now_page = Mathf.FloorToInt(count / 2.0f);
                child = M_grid[m_country].transform.GetChild(Mathf.FloorToInt(count / 2.0f));
            }
            // The selected slot is raised 20 units and its selection sprite enabled.
            child.localPosition += new Vector3(0, 20, 0);
            var right = child.GetComponent<HeroPieceRight>();
            var data = ConfigManager.GetConfig<ModelConfigItem>(right.Data);
            ShuaxinHeroInfo(data.ID, right.Spr_icon);
            right.Spr_select.enabled = true;
        }
        else
        {
            //偶数
            Transform child;
            // With an even count no slot sits at the center. The slot left of the middle,
            // count/2-1, is the default, and every slot gets an extra +50, half a step, to bring
            // it to the middle.
            var grid = M_grid[m_country].transform;

            if (initPage != -1)
            {
                // count/2 - 1 is already integer division. Example: count 4 and initPage 3 give
                // yushu 1 - 3 = -2, so each slot moves 50 - 200 = -150.
                var yushu = Mathf.FloorToInt(count / 2 - 1) - initPage;
                country.Now_page = initPage;
                for (int i = 0; i < count; i++)
                {
                    if (i == initPage)
                    {
                        child = grid.GetChild(i);
                        child.localPosition += new Vector3(50 + 100 * yushu, 20, 0);

                        var right = child.GetComponent<HeroPieceRight>();
                        var data = ConfigManager.GetConfig<ModelConfigItem>(right.Data);
                        ShuaxinHeroInfo(data.ID, right.Spr_icon);
                        right.Spr_select.enabled = true;
                    }
                    else
                    {
                        child = grid.GetChild(i);
                        child.localPosition += new Vector3(50 + 100 * yushu, 0, 0);
                    }
                }
            }
            else
            {
                // Example: count 6 selects slot 2 and shifts every slot by +50.
                country.Now_page = count / 2 - 1;

                for (int i = 0; i < count; i++)
                {
                    if (i == count / 2 - 1)
                    {
                        child = grid.GetChild(i);
                        child.localPosition += new Vector3(50, 20, 0);

                        var right = child.GetComponent<HeroPieceRight>();
                        var data = ConfigManager.GetConfig<ModelConfigItem>(right.Data);
                        ShuaxinHeroInfo(data.ID, right.Spr_icon);
                        right.Spr_select.enabled = true;
                    }
                    else
                    {
                        child = grid.GetChild(i);
                        child.localPosition += new Vector3(50, 0, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Two UITextures take turns. With isFirst the image is simply loaded into the current one.
    /// Otherwise the image is loaded into the other texture, the old one springs out to x ±1200 and
    /// the new one starts on the opposite side and springs to x 0. fangxiang -1 moves the old image
    /// left and brings the new one in from the right; any other value reverses this.
    /// </summary>
    private void ShuaxinTexture(string heroIcon,int fangxiang=-1,bool isFirst=false)
    {
        if (isFirst)
        {
            M_texture[m_nowTex].mainTexture = Resources.Load("HeroImage/" + heroIcon) as Texture;
        }
        else
        {
            GameObject oldObj, newObj;
            if (m_nowTex == 0)
            {
                oldObj = M_texture[0].gameObject;
                newObj = M_texture[1].gameObject;
                m_nowTex = 1;
            }
            else
            {
                oldObj = M_texture[1].gameObject;
                newObj = M_texture[0].gameObject;
                m_nowTex = 0;
            }
            newObj.GetComponent<UITexture>().mainTexture = Resources.Load("HeroImage/" + heroIcon) as Texture;
            if (fangxiang == -1)
            {
                SpringPosition.Begin(oldObj, new Vector3(-1200, 30, 10), 5);
                newObj.transform.localPosition = new Vector3(1200, 30, 5);
                SpringPosition.Begin(newObj, new Vector3(0, 30, 10), 5);
            }
            else
            {
                SpringPosition.Begin(oldObj, new Vector3(1200, 30, 10), 5);
                newObj.transform.localPosition = new Vector3(-1200, 30, 5);
                SpringPosition.Begin(newObj, new Vector3(0, 30, 10), 5);
            }
        }  
    }
    /// <summary>
    /// Maps the attribute type to a sprite name; unknown types use the attack sprite.
    /// </summary>
    private string GetHeroType(EmHeroAtrType heroType)
    {
        switch (heroType)
        {
            case EmHeroAtrType.Atk:
                return "type_atk";

            case EmHeroAtrType.Def:
                return "type_def";

            case EmHeroAtrType.Aid:
                return "type_fuzhu";

            case EmHeroAtrType.balanced:
                return "type_pingheng";
            default:
                return "type_atk";
        }
    }

    /// <summary>
    /// 显示武将技能 
    /// </summary>
    /// <param name="heroId">武将id</param>
    /// <param name="sprIcon">碎片图片</param>
    private void ShowHeroSkill(string heroId, UISprite sprIcon,SerData.HeroRes obj)
    {
        var modelCfg = ConfigManager.GetConfig<ModelConfigItem>(heroId);
        //显示技能  
        Spr_skills[0].spriteName = modelCfg.BigSkillID.ToString();
        Spr_skills[0].transform.parent.GetComponent<BoxCollider>().enabled = true;
        Spr_skills[1].spriteName = modelCfg.LitSkillID.ToString();
        Spr_skills[1].transform.parent.GetComponent<BoxCollider>().enabled = true;
        Spr_skills[2].spriteName = modelCfg.LitSkillID2.ToString();
        Spr_skills[2].transform.parent.GetComponent<BoxCollider>().enabled = true;

        Spr_wushuang.spriteName = "19";
        Spr_wushuang.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Records the selected hero id and its slot icon, which ShuaxinHeroPiece and the skill and
    /// claim handlers read later, then fills the text labels from config. An owned hero gets its
    /// skill sprites and clickable skill buttons; an unowned one gets "wenhao" placeholders with
    /// the colliders disabled. The image and the piece bar are refreshed last.
    /// </summary>
    public void ShuaxinHeroInfo(string heroId, UISprite sprIcon, int fangxiang = -1, bool isFirst = false)
    {
        m_nowHeroIcon = sprIcon;
        m_nowHeroId = heroId;
        var modelCfg = ConfigManager.GetConfig<ModelConfigItem>(heroId);
        Lab_heroTypeDes.text = GetHeryTypeDes(modelCfg.HeroTypeDes);
        Spr_heroType.spriteName = GetHeroType(modelCfg.AtrType);
        Lab_heroName.text = modelCfg.Name;
        Lab_jianjie.text = modelCfg.Des;

        // Ownership is looked up by heroId parsed as an int, so heroId must be numeric.
        var hero = PlayerData.GetRedHero(int.Parse(heroId));
        if (hero != null)
        {
            //显示技能  
            Spr_skills[0].spriteName = modelCfg.BigSkillID.ToString();
            Spr_skills[0].transform.parent.GetComponent<BoxCollider>().enabled = true;
            Spr_skills[1].spriteName = modelCfg.LitSkillID.ToString();
            Spr_skills[1].transform.parent.GetComponent<BoxCollider>().enabled = true;
            Spr_skills[2].spriteName = modelCfg.LitSkillID2.ToString();
            Spr_skills[2].transform.parent.GetComponent<BoxCollider>().enabled = true;

            Spr_wushuang.spriteName = "19";
            Spr_wushuang.transform.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            Spr_skills[0].spriteName = "wenhao";
            Spr_skills[1].spriteName = "wenhao";
            Spr_skills[2].spriteName = "wenhao";
            Spr_skills[0].transform.parent.GetComponent<BoxCollider>().enabled = false;
            Spr_skills[1].transform.parent.GetComponent<BoxCollider>().enabled = false;
            Spr_skills[2].transform.parent.GetComponent<BoxCollider>().enabled = false;

            Spr_wushuang.spriteName = "24";
            Spr_wushuang.transform.GetComponent<BoxCollider>().enabled = false;
        }
       
        ShuaxinTexture(modelCfg.DefaultModel, fangxiang,isFirst);

        ShuaxinHeroPiece(heroId, sprIcon);
    }

    /// <summary>
    /// Maps a config code "1" to "6" to its display label; any other code gives an empty string.
    /// </summary>
    private string GetHeryTypeDes(string str)
    {
        switch (str)
        {
            case "1": return "近战防御";
            case "2": return "近战输出";
            case "3": return "近战均衡";
            case "4": return "近战辅助";
            case "5": return "远程输出";
            case "6": return "远程辅助";
            default: return string.Empty;
        }
    }

    /// <summary>
    /// 刷新英雄的碎片的信息
    /// </summary>
    private void ShuaxinHeroPiece(string heroId, UISprite sprIcon)
    {
        // m_nowHeroIcon must already be set, as ShuaxinHeroInfo does first. Its parent's
        // HeroPieceRight gets Can_zhaohuan updated so the slot effect matches the claim button.
        var herp = m_nowHeroIcon.transform.parent.GetComponent<HeroPieceRight>();
        var hero = PlayerData.GetRedHero(int.Parse(heroId));
        if (hero == null)
        {
            //没获得过该英雄
            sprIcon.Greyed = true;
            var modelCfg = ConfigManager.GetConfig<ModelConfigItem>(heroId);
            int num1 = PlayerData.GetOneHeroPiece(int.Parse(heroId));

            int num2 = modelCfg.NeedCount;
         
            var lab_lujing0 = Btn_lingqu.FindChild("0");
            var lab_lujing1 = Btn_lingqu.FindChild("1");
            // Three states follow. An unowned hero with enough pieces enables the claim button and
            // shows the guide. An unowned hero without enough shows the counts and a partial bar.
            // An owned hero shows a full bar and a disabled button.
            if (num1 >= num2)
            {
                //碎片够领取
                Spr_pieceBar.fillAmount = 1;
                Btn_lingqu.GetComponent<BoxCollider>().enabled = true;

                lab_lujing0.gameObject.SetActive(false);
                lab_lujing1.gameObject.SetActive(true);
                ObjectHelp.GetChildComponent<UILabel>(lab_lujing1, "lab_wenzi").text = "可领取";

                herp.Can_zhaohuan = true;

                // CheckRuanyindao may create the guide under this panel, which is why the lookup
                // by name comes after it.
                CheckRuanyindao();
                if (M_softTujian != null)
                {
                    M_softTujian.SetActive(true);
                }
                else
                {
                    var tran = transform.FindChild("SoftBoot_bar_tujian");
                    if (tran != null)
                    {
                        M_softTujian = tran.gameObject;
                        M_softTujian.SetActive(true);
                    }
                }
            }
            else
            {
                //碎片不够领取
                Spr_pieceBar.fillAmount = (float)num1 / num2;
                // The bar fill set just above is num1/num2; for example 3 pieces out of 10 fill
                // 0.3 of the bar.
                Btn_lingqu.GetComponent<BoxCollider>().enabled = false;

                lab_lujing0.gameObject.SetActive(true);
                lab_lujing1.gameObject.SetActive(false);
                ObjectHelp.GetChildComponent<UILabel>(lab_lujing0, "lab_num1").text = num1.ToString();
                ObjectHelp.GetChildComponent<UILabel>(lab_lujing0, "lab_num2").text = num2.ToString();

                herp.Can_zhaohuan = false;

                if (M_softTujian != null)
                {
                    M_softTujian.SetActive(false);
                }
                else
                {
                    var tran = transform.FindChild("SoftBoot_bar_tujian");
                    if (tran != null)
                    {
                        M_softTujian = tran.gameObject;
                        M_softTujian.SetActive(false);
                    }
                }
            }
        }
        else
        {
            if (M_softTujian != null)
            {
                M_softTujian.SetActive(false);
            }
            else
            {
                var tran = transform.FindChild("SoftBoot_bar_tujian");
                if (tran != null)
                {
                    M_softTujian = tran.gameObject;
                    M_softTujian.SetActive(false);
                }
            }

            sprIcon.Greyed = false;
            // Undoes the dimmed color that AddHero gives unowned heroes.
            sprIcon.color = new Color(1, 1, 1, 1);
            //英雄已经获得过
            Spr_pieceBar.fillAmount = 1;
            var lab_lujing1 = Btn_lingqu.FindChild("1");

            Btn_lingqu.GetComponent<BoxCollider>().enabled = false;
            Btn_lingqu.FindChild("0").gameObject.SetActive(false);
            lab_lujing1.gameObject.SetActive(true);
            ObjectHelp.GetChildComponent<UILabel>(lab_lujing1, "lab_wenzi").text = "已拥有";

            herp.Can_zhaohuan = false;
        }
    }

    //首次可领取时显示引导
    private void CheckRuanyindao()
    {
        // A stored nonzero flag means the claim guide was already completed, so it is not shown
        // again; OnHeroHechengRes sets this flag to 1.
        if (LocalStoreData.SSoftBoot.HasKey("SoftBoot_bar_tujian") && LocalStoreData.SSoftBoot.GetInt("SoftBoot_bar_tujian") != 0)
        {
            return;
        }
        var parent = transform;
        var tran = parent.FindChild("SoftBoot_bar_tujian");
        // The guide is created only when no child of that name exists yet. The position list holds
        // two triples, and the second is built from the claim button's world x and y.
        if (tran == null)
        {
            var posList = new List<float>();
            posList.Add(0);
            posList.Add(0);
            posList.Add(200);
            var pos = Btn_lingqu.transform.position;
            posList.Add(pos.x);
            posList.Add(pos.y);
            posList.Add(200);
            var gameUIManager = AppRoot.GetInstance<GameUIManager>();
            gameUIManager.ShowSoftBootPanel2("SoftBoot_bar_tujian", string.Empty, parent, posList, "Guide", 1, "up", 0);
        }
        else
        {
            M_softTujian = tran.gameObject;
        }
    }


    //碎片列表 右边框
    public UISprite Spr_pieceBar;
    private string m_nowHeroId;
    private UISprite m_nowHeroIcon; //碎片对应的图片

    public HeroPieceLeftOndrag HeroLeftDrag;
    public HeroPieceRightOndrag HeroRightDrag;
    bool m_netting = false;

    /// <summary>
    /// Passes a page move within the current tab to its HeroPieceCountry.
    /// </summary>
    public void CheckRightPos(int fangxiang)
    {
        M_grid[m_country].GetComponent<HeroPieceCountry>().CheckChildPos(fangxiang);
    }

    /// <summary>
    /// Steps every left-side kingdom item, then changes the tab with wrap-around: +1 from 3 goes to
    /// 0, and -1 from 0 goes to 3.
    /// </summary>
    public void CheckLeftPos(int fangxiang)
    {
        for (int i = 0; i < 4; i++)
        {
            Hpl[i].SetNextPos(fangxiang);
        }
        m_country += fangxiang;
        if (m_country<0)
        {
            m_country = 3;
        }
        else if (m_country>3)
        {
            m_country = 0;
        }
        ShowHeros();
    }

    /// <summary>
    /// Creates a slot under the current tab's grid, named by its index for OnHeroSelectBtnClick.
    /// Setting Data makes HeroPieceRight load its icon and claim state. Clicks are sent to this
    /// panel's OnHeroSelectBtnClick, and other events are forwarded to the grid's grandparent.
    /// </summary>
    private void AddHero(string heroId, int num)
    {
        var child = (GameObject)Instantiate(M_Prefab);
        child.transform.parent = M_grid[m_country].transform;
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = new Vector3(0, 0, -1);
        child.name = num.ToString();

        var herpRight = child.GetComponent<HeroPieceRight>();
        herpRight.Data = heroId;
        var up = child.GetComponent<UIButtonMessage>();
        up.target = this.gameObject;
        up.functionName = "OnHeroSelectBtnClick";

        var um = child.GetComponent<UIForwardEvents>();
        um.target = (M_grid[m_country].transform.parent.parent.gameObject);

        var hero = PlayerData.GetRedHero(int.Parse(heroId));
        if (hero == null)
        {
            // Unowned heroes get a dark, half-transparent icon.
            herpRight.Spr_icon.color = new Color(0.33f, 0.33f, 0.33f, 0.5f);
        }
        else
        {
            herpRight.Spr_icon.color = new Color(1, 1, 1,1);
        }
    }

    /// <summary>
    /// sender.name is the slot index set in AddHero.
    /// </summary>
    public void OnHeroSelectBtnClick(GameObject sender)
    {
        var country = M_grid[m_country].GetComponent<HeroPieceCountry>();
        country.ClickChild(int.Parse(sender.name));
    }
    public void OnClickHeroSkill(GameObject sender)
    {
        var hero = PlayerData.GetRedHero(int.Parse(m_nowHeroId));
        if (hero == null)
        {
            var data = new GameData.RedHeroBattleData(new SerData.SerRedHeroData() { general_id = int.Parse(m_nowHeroId) });
            hero = new GameData.RedHeroData(data);
        }
        if (sender.name=="btn_skill1")
        {
            var skillui = AppRoot.GetInstance<GameUIManager>();
            skillui.ShowSkillTip(hero, 1, null, null);
        }
        else if (sender.name == "btn_skill2")
        {
            var skillui = AppRoot.GetInstance<GameUIManager>();
            skillui.ShowSkillTip(hero, 2, null, null);
        }
        else if (sender.name == "btn_skill3")
        {
            var skillui = AppRoot.GetInstance<GameUIManager>();
            skillui.ShowSkillTip(hero, 3, null, null);
        }
    }

    /// <summary>
    /// This panel's collider stays enabled while the skill plays; OnAniEnd, or the no-camera path
    /// of PlaySpSkill, disables it again.
    /// </summary>
    public void OnClickWushuangji(GameObject sender)
    {
        GetComponent<BoxCollider>().enabled = true;
        StartCoroutine(Bofangdonghua());
    }

    /// <summary>
    /// The model must finish loading before the skill starts. Both drag handlers keep IsWushuangji
    /// set until the skill ends.
    /// </summary>
    IEnumerator Bofangdonghua()
    {
        var cfg = ConfigManager.GetConfig<ModelConfigItem>(m_nowHeroId);
        var modelName = cfg.DefaultModel;
        
        yield return StartCoroutine(ShowAvatar(modelName));
        HeroLeftDrag.IsWushuangji = true;
        HeroRightDrag.IsWushuangji = true;
        StartCoroutine(PlaySpSkill(cfg));
    }

    /// <summary>
    /// Needs a "Camera" child under the loaded model. If it exists, the model's transforms move to
    /// layer 22, the skill effect spawns at the model and SpSkill11 plays. EffCamObj copies the
    /// model camera's local pose and plays a camera clip named after the skill resource. After the
    /// animation length plus 0.3 s, OnAniEnd restores state. Without that camera only the flags and
    /// collider are reset.
    /// </summary>
    IEnumerator PlaySpSkill(ModelConfigItem mci)
    {
        var camTran = transform.Find("avatar/hero/" + Avatar.Model.name + "/Camera");
        var skillcfg = ConfigManager.GetConfig<SkillConfigItem>(mci.BigSkillID);
        var slci = ConfigManager.GetConfig<SkillListConfigItem>(skillcfg.PlaySkillId);

        if (camTran)
        {
            var cname = "avatar/hero/" + Avatar.Model.name;

            var attachTrans = transform.FindChild(cname);

            var trans = attachTrans.gameObject.GetComponentsInChildren<Transform>();
            foreach (var tran in trans)
            {
                tran.gameObject.layer = 22;   
            }
             

            var pref = Resources.Load("Skill/" + slci.ResName) as GameObject;
            var obj = (GameObject)Instantiate(pref);
            var tmp = attachTrans.position;
            obj.transform.position = tmp;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.transform.RotateAround(new Vector3(0f, 0f, 0f), new Vector3(0f, 1f, 0f), 0f);

            float time = Avatar.PlayAni(EmAnimation.SpSkill11);

            var effCamObj = GameObject.Find("EffCamObj");
            if (effCamObj)
            {
                var ec3d = effCamObj.GetComponent<EffectCamera3D>();
                ec3d.isShowSkill = true; 
                effCamObj.transform.position = attachTrans.transform.position;
                effCamObj.transform.rotation = attachTrans.transform.rotation;

                var baseCam = attachTrans.transform.Find("Camera");
                var childCam = effCamObj.transform.Find("Camera");
                childCam.localPosition = baseCam.localPosition;
                childCam.localRotation = baseCam.localRotation;

                var anim = Resources.Load("Anim/" + slci.ResName) as AnimationClip;
                effCamObj.animation.AddClip(anim, slci.ResName);
                effCamObj.animation.Play(slci.ResName);
                var ec3D = effCamObj.GetComponent<EffectCamera3D>();
                ec3D.baseObj = transform.root.gameObject;
                ec3D.childObj = attachTrans.gameObject;
                ec3D.effectObj = obj;
            }

            yield return new WaitForSeconds(time + 0.3f);
            OnAniEnd();
        }
        else
        {
            GetComponent<BoxCollider>().enabled = false;
            HeroLeftDrag.IsWushuangji = false;
            HeroRightDrag.IsWushuangji = false;
        }
    }

    /// <summary>
    /// Reverses the playback setup: collider, drag flags, the effect camera, and the main camera's
    /// far clip plane set to 1000.
    /// </summary>
    private void OnAniEnd()
    {
        GetComponent<BoxCollider>().enabled = false;
        HeroLeftDrag.IsWushuangji = false;
        HeroRightDrag.IsWushuangji = false;
        var effCamObj = GameObject.Find("EffCamObj");
        var ec3d = effCamObj.GetComponent<EffectCamera3D>();
        ec3d.ShowCam.camera.enabled = false;
        ec3d.MainCamera.camera.farClipPlane = 1000;
    }

    bool m_creating = false;
    public HeroPieceLeft[] Hpl;
    public AvatarCreator Avatar;
    /// <summary>
    /// m_creating allows one model load at a time: a second call waits frame by frame until the
    /// first finishes, then creates its model and plays the idle animation.
    /// </summary>
    public IEnumerator ShowAvatar(string mname)
    {
        //获取当前render来显示model
        while (m_creating)
        {
            yield return 1;
        }
        m_creating = true;
        yield return StartCoroutine(Avatar.CreateModel(mname, true));
        Avatar.PlayAni(EmAnimation.Idle12);
        m_creating = false;
    }
    #region 以下是碎片合成回调

    //碎片合成的时候调用
    public void OnClickPiece()
    {
        // There is nothing to claim without a selected hero or for a hero already owned.
        if (string.IsNullOrEmpty(m_nowHeroId)) return;

        var hero = PlayerData.GetRedHero(m_nowHeroId);
        if (hero != null) return;
          
        StartCoroutine(ComposePiece());
    }
    /// <summary>
    /// m_netting drops repeated clicks while a claim request is in flight; it is cleared once the
    /// request coroutine finishes.
    /// </summary>
    IEnumerator ComposePiece()
    {
        if (m_netting)
        {
            yield break;
        }
        m_netting = true;
        yield return StartCoroutine(m_net.HeroHecheng(OnHeroHechengRes, m_nowHeroId));
        m_netting = false;
    }
    /// <summary>
    /// Removes the claim guide, notifies the town scene and stores flag 1, so CheckRuanyindao never
    /// shows the guide again. It then shows the hero reward, adds the hero to PlayerData and
    /// deducts NeedCount pieces before refreshing, so ShuaxinHeroPiece now treats the hero as
    /// owned.
    /// </summary>
    private void OnHeroHechengRes(SerData.HeroRes obj)
    {
        if (M_softTujian != null)
        {
            Destroy(M_softTujian.gameObject);
        }
        else
        {
            var tran=transform.FindChild("SoftBoot_bar_tujian");
            if(tran!=null)
            Destroy(tran.gameObject);
        }
        var townControl = GameObject.Find("/home").GetComponent<TownControl>();
        if (townControl != null)
        {
            townControl.Bar_tujian_success();
        }
        if (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_bar_tujian") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_bar_tujian") == 0)
        {
            LocalStoreData.SSoftBoot.SetInt("SoftBoot_bar_tujian", 1);
        }

        var modelCfg = ConfigManager.GetConfig<ModelConfigItem>(obj.general.general_id.ToString());
        var gameUIManager = AppRoot.GetInstance<GameUIManager>();
        gameUIManager.ShowGetHeroPanel(modelCfg.DefaultModel, null, obj.general.general_id, null);
        PlayerData.AddHero(new[] { new GameData.RedHeroBattleData(obj.general) });

        var num2 = modelCfg.NeedCount;
        PlayerData.SubtractHeroSomePiece(obj.general.general_id, num2);

        //修改英雄碎片界面
        ShuaxinHeroPiece(obj.general.general_id.ToString(), m_nowHeroIcon);
        if (m_nowHeroId != string.Empty && m_nowHeroIcon != null)
        {
            // Shows the skills again, now that the hero is owned.
            ShowHeroSkill(m_nowHeroId, m_nowHeroIcon, obj);
        }
       
    }
    #endregion
}
