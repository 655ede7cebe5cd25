/*
 * Shows one building's details, or the view for its next level, and sends the upgrade request.
 * BuildPanel.InitBuild sets BuildType and then calls OnInitBuild. OnInitBuild reads the stored
 * level, loads the current-level config into m_cfg, asks the server for resource data for five
 * building types, and calls ShowInfo. ShowInfo picks the info view (SetInfoShow) or the upgrade
 * view (SetUpShow), and it loads the title sprite and icon in a coroutine. An upgrade click sends
 * a request. The reply updates player data, re-runs OnInitBuild in upgrade mode, plays an effect
 * on the matching scene building and closes the panel.
 */
using System.Collections;
using GameData;
using UnityEngine;

public class BuildInfoPanel : BuildPanel
{
    public UILabel Lbcurlv;
    public UILabel Lbcurlvdes;
    public UILabel Lbnextlv;
    public UILabel Lbnextlvdes;
    public UILabel Lbgoldcost;
    public UISprite Sptitle;
    public UITexture Imgicon;
    public UILabel LbName;

    /// <summary>
    /// LbRes and SpRes show the resource amount and fill ratio set by OnGetBuildInfoRes; SpResAni
    /// is not touched in this class.
    /// </summary>
    public UILabel LbRes;
    public UISprite SpRes;
    public UISprite SpResAni;

    /// <summary>
    /// Stored level of this building, read in OnInitBuild. It is used for config keys, the Lv text
    /// and the camp capacity formula.
    /// </summary>
    private int m_curlv;
    /// <summary>
    /// Config row for the current level, keyed as ID_level. Every current value and every increase
    /// in both views is read from it, so it must be set before ShowInfo runs.
    /// </summary>
    private BuildingConfigItem m_cfg;


    public GameObject DesGo;
    public GameObject LevelGo;
    public UIImageLabel Lv;

    public UISprite Spr_name;

    /// <summary>
    /// Info-view labels, one array per building type. SetInfoShow fills them by fixed index, so
    /// each array's length and order must match the indices used there.
    /// </summary>
    public UILabel[] Lab_castle;
    public UILabel[] Lab_camp;
    public UILabel[] Lab_gold;
    public UILabel[] Lab_food;
    public UILabel[] Lab_wall;
    public UILabel[] Lab_mail;
    public UILabel[] Lab_league;
    public UILabel[] Lab_qianli;

    /// <summary>
    /// Upgrade-view labels. For castle, gold, food and wall, index 0 is the title, 1 to 3 are
    /// current values, 4 to 6 are increases to the next level, 7 is the message and 8 to 9 are the
    /// money and food cost. Camp uses 0 for the title, 1 for the value, 2 for the increase, 3 for
    /// the message and 4 to 5 for the costs.
    /// </summary>
    public UILabel[] Lab_castle2;
    public UILabel[] Lab_camp2;
    public UILabel[] Lab_gold2;
    public UILabel[] Lab_food2;
    public UILabel[] Lab_wall2;

    /// <summary>
    /// Upgrade button sprite. SetUpShow greys it and disables its collider when no reachable next
    /// level exists.
    /// </summary>
    public UISprite Brt;

    /// <summary>
    /// Camp detail widgets: Info_camp is shown with 0 in the info view, and Info_camp2 with 1 in
    /// the upgrade view.
    /// </summary>
    public Building_info Info_camp;
    public Building_info Info_camp2;
    

    #region Initialize & Register & Unregister

    /// <summary>
    /// Called by BuildPanel.InitBuild after BuildType is set. OnBuildingUpgrade also calls it, with
    /// isupgrade true, to refresh the panel after an upgrade.
    /// </summary>
    protected override void OnInitBuild(EmBuildType buildtype, bool isupgrade)
    {
        base.OnInitBuild(buildtype, isupgrade);

        // The level is stored under the building ID as a string. With ID 7 at level 3, the config
        // key below is "7_3".
        m_curlv = LocalStoreData.SBuilding.GetBuildingLevel(ID.ToString());
        Lv.Text = m_curlv.ToString();

        var key = ID + "_" + m_curlv;
        m_cfg = ConfigManager.GetConfig<BuildingConfigItem>(key);
        // Only the five types with stats start a build-info request, and the other listed types
        // skip it. Any unlisted type throws before ShowInfo runs, so a new enum member needs a
        // case here.
        switch (BuildType)
        {
            case EmBuildType.Castle:
            case EmBuildType.Camp:
            case EmBuildType.GoldMaker:
            case EmBuildType.FoodMaker:
            case EmBuildType.Wall:
                var networkManager = AppRoot.GetInstance<NetworkManager>();
                // The reply arrives later through OnGetBuildInfoRes, so ShowInfo below runs before
                // any resource data is displayed.
                StartCoroutine(networkManager.GetBuildInfoRequire((int) BuildType,
                    OnGetBuildInfoRes));
                break;
            case EmBuildType.Bar:
                break;
            case EmBuildType.Shop:
                break;
            case EmBuildType.PvP:
                break;
            case EmBuildType.Mail:
                break;
            case EmBuildType.League:
                break;
            case EmBuildType.Huodong:
                break;
            case EmBuildType.Strenth:
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }

        ShowInfo(isupgrade);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Shows food when the reply's food is positive and gold otherwise, as a ratio against the
    /// matching cap in m_cfg. For example, food 300 with FoodMax 1200 fills SpRes to 0.25, and
    /// LbRes shows 300.
    /// </summary>
    private void OnGetBuildInfoRes(BuildingRes obj)
    {
        var rs = obj.buildResources;
        float curRes = 0;
        float maxRes = 0;
        if (rs.food > 0)
        {
            curRes = rs.food;
            maxRes = m_cfg.FoodMax;
        }
        else
        {
            curRes = rs.gold;
            maxRes = m_cfg.GoldMax;
        }
        SpRes.fillAmount = curRes/maxRes;
        LbRes.text = curRes.ToString();
    }

    /// <summary>
    /// Both modes set the name sprite from the type number and start the title and icon load.
    /// Upgrade mode hides DesGo; info mode hides LevelGo.
    /// </summary>
    private void ShowInfo(bool isupgrade)
    {
        
        Spr_name.spriteName = "name_"+ (int) BuildType;
        if (isupgrade)
        {
            DesGo.SetActive(false);
            SetUpShow();
            StartCoroutine(ShowTitleIconDes());
        }
        else
        {
            SetInfoShow();
            LevelGo.SetActive(false);
            StartCoroutine(ShowTitleIconDes());
        }
    }

    /// <summary>
    /// Fills the LevelGo child named after the type number. If no such child exists, nothing else
    /// is shown or changed, including Brt.
    /// </summary>
    private void SetUpShow()
    {
        LevelGo.SetActive(true);

        var index = ((int) BuildType).ToString();
        var showTrans = LevelGo.transform.FindChild(index);

        if (showTrans != null)
        {
            showTrans.gameObject.SetActive(true);

            // cid and nid are the current and next level keys, for example "7_3" and "7_4". A null
            // ncfg means no next level exists, and the branches treat it as the maximum.
            var level = m_curlv;
            var cid = ID + "_" + level;
            var nid = ID + "_" + (level + 1);

            var ccfg = ConfigManager.GetConfig<BuildingConfigItem>(cid);
            var ncfg = ConfigManager.GetConfig<BuildingConfigItem>(nid);

            // Each branch first sets Brt from the next-level config of a fixed building ID. The
            // button is greyed and unclickable when that config is missing or needs a higher level
            // than PlayerData.Lv.
            if (BuildType == EmBuildType.Castle)
            {
                var cid2 = (int.Parse("101001")).ToString();
                var clv2 = LocalStoreData.SBuilding.GetBuildingLevel(cid2);
                var nid2 = "101001" + "_" + (clv2 + 1);
                var ncfg2 = ConfigManager.GetConfig<BuildingConfigItem>(nid2);
                if (ncfg2 == null || ncfg2.CanUpLv > PlayerData.Lv)
                {
                    Brt.Greyed = true;
                    Brt.collider.enabled = false;
                }
                else
                {
                    Brt.Greyed = false;
                    Brt.collider.enabled = true;
                }

                // Child "0" of the labels' grandparent is shown when no upgrade is offered
                // (maximum level, or player level too low), and child "1" when the cost is shown.
                // Each branch leaves exactly one of them active.
                GameObject parentok = Lab_castle2[0].transform.parent.parent.FindChild("0").gameObject;
                GameObject parentno = Lab_castle2[0].transform.parent.parent.FindChild("1").gameObject;

                Lab_castle2[1].text = m_cfg.Hp.ToString();
                Lab_castle2[2].text = ((int)m_cfg.AtkMax).ToString();
                Lab_castle2[3].text = ((int)m_cfg.AtkX).ToString();
                // At the maximum level all increases read "+0", and the message label gets the
                // fixed text.
                if (ncfg == null)
                {
                    Lab_castle2[4].text = "+0";
                    Lab_castle2[5].text = "+0";
                    Lab_castle2[6].text = "+0";
                    Lab_castle2[0].text = "信息";
                    parentok.SetActive(true);
                    parentno.SetActive(false);
                    Lab_castle2[7].text = "已满级";
                    
                }
                else
                {
                    // Increases are next minus current: Hp going from 1000 to 1200 shows "+200".
                    // Float attack values are subtracted first and then truncated to int.
                    Lab_castle2[4].text = "+" + (ncfg.Hp - m_cfg.Hp);
                    Lab_castle2[5].text = "+" + (int)(ncfg.AtkMax - m_cfg.AtkMax);
                    Lab_castle2[6].text = "+" + (int)(ncfg.AtkX - m_cfg.AtkX);
                    Lab_castle2[0].text = "主城升至"+(level+1)+"级";
                    // The cost is read from ccfg, the current level's row. So a level's CostMoney
                    // and CostFood are the price of moving past it.
                    if (PlayerData.Lv >= ncfg.CanUpLv)
                    {
                        parentok.SetActive(false);
                        parentno.SetActive(true);
                        Lab_castle2[8].text = ccfg.CostMoney.ToString();
                        Lab_castle2[9].text = ccfg.CostFood.ToString();
                    }
                    else
                    {
                        parentok.SetActive(true);
                        parentno.SetActive(false);

                        Lab_castle2[7].text = "需主角等级提升至" + ncfg.CanUpLv + "级";
                    }
                    
                }
            }
            else if (BuildType == EmBuildType.Camp)
            {
                var cid2 = (int.Parse("103001")).ToString();
                var clv2 = LocalStoreData.SBuilding.GetBuildingLevel(cid2);
                var nid2 = "103001" + "_" + (clv2 + 1);
                var ncfg2 = ConfigManager.GetConfig<BuildingConfigItem>(nid2);
                if (ncfg2 == null || ncfg2.CanUpLv > PlayerData.Lv)
                {
                    Brt.Greyed = true;
                    Brt.collider.enabled = false;
                }
                else
                {
                    Brt.Greyed = false;
                    Brt.collider.enabled = true;
                }

                Info_camp2.Show(1);

                GameObject parentok = Lab_camp2[0].transform.parent.parent.FindChild("0").gameObject;
                GameObject parentno = Lab_camp2[0].transform.parent.parent.FindChild("1").gameObject;

                // Camp capacity is 20 + 2 × level, for example 30 at level 5. That is why the
                // increase is a fixed "+2" whenever a next level exists.
                Lab_camp2[1].text = ( 20+2*m_curlv).ToString();
                if (ncfg == null)
                {
                    Lab_camp2[2].text = "+0";
                    Lab_camp2[0].text = "信息";
                    parentok.SetActive(true);
                    parentno.SetActive(false);
                    Lab_camp2[3].text = "已满级";
                    
                }
                else if (Brt.Greyed)
                {
                    Lab_camp2[2].text = "+2";
                    Lab_camp2[0].text = "信息";
                    parentok.SetActive(true);
                    parentno.SetActive(false);
                    Lab_camp2[3].text = "需主角等级提升至" + ncfg.CanUpLv + "级";
                    
                }
                else
                {
                    Lab_camp2[2].text = "+2";
                    Lab_camp2[0].text = "兵营升至" + (level + 1) + "级";
                    
                    parentok.SetActive(false);
                    parentno.SetActive(true);

                    Lab_camp2[4].text = ccfg.CostMoney.ToString();
                    Lab_camp2[5].text = ccfg.CostFood.ToString();
                }
            }
            else if (BuildType == EmBuildType.GoldMaker)
            {
                var cid2 = (int.Parse("105001")).ToString();
                var clv2 = LocalStoreData.SBuilding.GetBuildingLevel(cid2);

                var nid2 = "105001" + "_" + (clv2 + 1);
                var ncfg2 = ConfigManager.GetConfig<BuildingConfigItem>(nid2);
                if (ncfg2 == null || ncfg2.CanUpLv > PlayerData.Lv)
                {
                    Brt.Greyed = true;
                    Brt.collider.enabled = false;
                }
                else
                {
                    Brt.Greyed = false;
                    Brt.collider.enabled = true;
                }

                GameObject parentok = Lab_gold2[0].transform.parent.parent.FindChild("0").gameObject;
                GameObject parentno = Lab_gold2[0].transform.parent.parent.FindChild("1").gameObject;

                Lab_gold2[1].text = m_cfg.Hp.ToString();
                // GoldAdd is multiplied by 3600 and truncated, so 0.5 gives 1800. The increase
                // below multiplies the difference before truncating, so it can differ from the gap
                // between two truncated values.
                Lab_gold2[2].text = ((int)(m_cfg.GoldAdd * 3600)).ToString();
                Lab_gold2[3].text = m_cfg.GoldMax.ToString();
                if (ncfg == null)
                {
                    Lab_gold2[4].text = "+0";
                    Lab_gold2[5].text = "+0";
                    Lab_gold2[6].text = "+0";
                    Lab_gold2[0].text = "信息";
                    parentok.SetActive(true);
                    parentno.SetActive(false);
                    Lab_gold2[7].text = "已满级";
                    
                }
                else
                {
                    Lab_gold2[4].text = "+" + (ncfg.Hp - m_cfg.Hp);
                    Lab_gold2[5].text = "+" + (int)(( ncfg.GoldAdd - m_cfg.GoldAdd) * 3600);
                    Lab_gold2[6].text = "+" + (ncfg.GoldMax - m_cfg.GoldMax);
                    Lab_gold2[0].text = "金矿升至" + (level +1)+ "级";
                    if (PlayerData.Lv >= ncfg.CanUpLv)
                    {
                        parentok.SetActive(false);
                        parentno.SetActive(true);
                        Lab_gold2[8].text = ccfg.CostMoney.ToString();
                        Lab_gold2[9].text = ccfg.CostFood.ToString();
                    }
                    else
                    {
                        parentok.SetActive(true);
                        parentno.SetActive(false);

                        Lab_gold2[7].text = "需主角等级提升至" + ncfg.CanUpLv + "级"; 
                    }
                }
            }
            else if (BuildType == EmBuildType.FoodMaker)
            {
                var cid2 = (int.Parse("106001")).ToString();
                var clv2 = LocalStoreData.SBuilding.GetBuildingLevel(cid2);

                var nid2 = "106001" + "_" + (clv2 + 1);
                var ncfg2 = ConfigManager.GetConfig<BuildingConfigItem>(nid2);
                if (ncfg2 == null || ncfg2.CanUpLv > PlayerData.Lv)
                {
                    Brt.Greyed = true;
                    Brt.collider.enabled = false;
                }
                else
                {
                    Brt.Greyed = false;
                    Brt.collider.enabled = true;
                }

                GameObject parentok = Lab_food2[0].transform.parent.parent.FindChild("0").gameObject;
                GameObject parentno = Lab_food2[0].transform.parent.parent.FindChild("1").gameObject;

                Lab_food2[1].text = m_cfg.Hp.ToString();
                Lab_food2[2].text = ((int)(m_cfg.FoodAdd * 3600)).ToString();
                Lab_food2[3].text = m_cfg.FoodMax.ToString();
                if (ncfg == null)
                {
                    Lab_food2[4].text = "+0";
                    Lab_food2[5].text = "+0";
                    Lab_food2[6].text = "+0";
                    Lab_food2[0].text = "信息";
                    parentok.SetActive(true);
                    parentno.SetActive(false);
                    Lab_food2[7].text = "已满级";
                    
                }
                else
                {
                    Lab_food2[4].text = "+" + (ncfg.Hp - m_cfg.Hp);
                    Lab_food2[5].text = "+" + (int)((ncfg.FoodAdd - m_cfg.FoodAdd) * 3600);
                    Lab_food2[6].text = "+" + (ncfg.FoodMax - m_cfg.FoodMax);
                    Lab_food2[0].text = "酒坛升至" + (level + 1) + "级";
                    if (PlayerData.Lv >= ncfg.CanUpLv)
                    {
                        parentok.SetActive(false);
                        parentno.SetActive(true);
                        Lab_food2[8].text = ccfg.CostMoney.ToString();
                        Lab_food2[9].text = ccfg.CostFood.ToString();
                    }
                    else
                    {
                        parentok.SetActive(true);
                        parentno.SetActive(false);

                        Lab_food2[7].text = "需主角等级提升至" + ncfg.CanUpLv + "级";
                    }
                    
                }
            }
            else if (BuildType == EmBuildType.Wall)
            {
                var cid2 = (int.Parse("107001")).ToString();
                var clv2 = LocalStoreData.SBuilding.GetBuildingLevel(cid2);

                var nid2 = "107001" + "_" + (clv2 + 1);
                var ncfg2 = ConfigManager.GetConfig<BuildingConfigItem>(nid2);
                if (ncfg2 == null || ncfg2.CanUpLv > PlayerData.Lv)
                {
                    Brt.Greyed = true;
                    Brt.collider.enabled = false;
                }
                else
                {
                    Brt.Greyed = false;
                    Brt.collider.enabled = true;
                }

                GameObject parentok = Lab_wall2[0].transform.parent.parent.FindChild("0").gameObject;
                GameObject parentno = Lab_wall2[0].transform.parent.parent.FindChild("1").gameObject;

                Lab_wall2[1].text = m_cfg.Hp.ToString();
                Lab_wall2[2].text = m_cfg.DefNum.ToString();
                Lab_wall2[3].text = m_cfg.AtkJiacheng + "%";
                // AtkJiacheng is shown with a percent sign. At the maximum level the DefNum
                // increase label is left empty, while the others read "+0".
                if (ncfg == null)
                {
                    Lab_wall2[4].text = "+0";
                    Lab_wall2[5].text = string.Empty;
                    Lab_wall2[6].text = "+0%";
                    Lab_wall2[0].text = "信息";
                    parentok.SetActive(true);
                    parentno.SetActive(false);
                    Lab_wall2[7].text = "已满级";
                    
                }
                else
                {
                    Lab_wall2[4].text = "+" + (ncfg.Hp - m_cfg.Hp);
                    Lab_wall2[5].text = "+" + (ncfg.DefNum - m_cfg.DefNum);
                    Lab_wall2[6].text = "+" + (ncfg.AtkJiacheng - m_cfg.AtkJiacheng) + "%";
                    Lab_wall2[0].text = "城墙升至" + (level + 1) + "级";
                    if (PlayerData.Lv >= ncfg.CanUpLv)
                    {
                        parentok.SetActive(false);
                        parentno.SetActive(true);
                        Lab_wall2[8].text = ccfg.CostMoney.ToString();
                        Lab_wall2[9].text = ccfg.CostFood.ToString();
                    }
                    else
                    {
                        parentok.SetActive(true);
                        parentno.SetActive(false);

                        Lab_wall2[7].text = "需主角等级提升至" + ncfg.CanUpLv + "级";
                    }
                    
                }
            }

        }
    }

    /// <summary>
    /// Info view: shows the DesGo child named after the type number and fills that type's labels
    /// from m_cfg. index is the type number as text, so each branch runs only for the enum member
    /// whose value equals that fixed ID. Types that match no branch only get their child activated.
    /// </summary>
    private void SetInfoShow()
    {
        DesGo.SetActive(true);
        var index = ((int)BuildType).ToString();
        var showTrans = DesGo.transform.FindChild(index);

        if (showTrans != null)
        {
            showTrans.gameObject.SetActive(true);
            if (index == "101001")
            {
                Lab_castle[0].text = m_cfg.Hp.ToString();
                Lab_castle[1].text = ((int)m_cfg.AtkMax).ToString();
                Lab_castle[2].text = ((int)m_cfg.AtkX).ToString();
                Lab_castle[3].text = m_cfg.Des;
            }
            else if (index == "103001")
            {
                Lab_camp[0].text = ( 20+2*m_curlv).ToString();
                Lab_camp[1].text = m_cfg.Des;
                Info_camp.Show(0);
            }
            else if (index == "105001")
            {
                Lab_gold[0].text = m_cfg.Hp.ToString();
                Lab_gold[1].text = ((int)(m_cfg.GoldAdd*3600)).ToString() + "";
                Lab_gold[2].text = m_cfg.GoldMax.ToString();
                Lab_gold[3].text = m_cfg.Des;
            }
            else if (index == "106001")
            {
                Lab_food[0].text = m_cfg.Hp.ToString();
                Lab_food[1].text = ((int)(m_cfg.FoodAdd*3600)).ToString()+"";
                Lab_food[2].text = m_cfg.FoodMax.ToString();
                Lab_food[3].text = m_cfg.Des;
            }
            else if (index == "107001")
            {
                Lab_wall[0].text = m_cfg.Hp.ToString();
                Lab_wall[1].text = m_cfg.DefNum.ToString();
                Lab_wall[2].text = m_cfg.AtkJiacheng + "%";
                Lab_wall[3].text = m_cfg.Des;
            }
            else if (index == "111001")
            {
                // The mail branch shows a fixed value rather than a config field.
                Lab_mail[0].text = "50";
                Lab_mail[1].text = m_cfg.Des;
            }
            else if (index == "112001")
            {
                // League capacity comes from the league config for the player's league level. With
                // no league, a fixed text is shown instead.
                if (PlayerData.M_league != null)
                {
                    LeagueConfigItem lcfg = ConfigManager.GetConfig<LeagueConfigItem>(PlayerData.M_league.level);
                    Lab_league[0].text = lcfg.Max_Members.ToString();
                }
                else
                {
                    Lab_league[0].text = "无";
                }

                Lab_league[1].text = m_cfg.Des;
            }
            else if (index == "113001")
            {
                // This branch writes only fixed texts and reads nothing from m_cfg.
                Lab_qianli[0].text = "1次/天";
                Lab_qianli[1].text = "2次/天"; 
                Lab_qianli[2].text = "据说每天这都有活动，不知道真的假的";
                
            }
        }
    }

    /// <summary>
    /// Loads the icon named in the current-level config; buildId equals m_cfg's key, because ID is
    /// the type number. MakePixelPerfect runs after the load, so both widgets take the sizes of the
    /// new sprite and texture.
    /// </summary>
    private IEnumerator ShowTitleIconDes()
    {
       
        
        Sptitle.spriteName = "title_" + (int) BuildType;

        var buildId = (int) BuildType + "_" + m_curlv;
        var cfg = ConfigManager.GetConfig<BuildingConfigItem>(buildId);

        var loader = new Loader(cfg.Icon, EmResType.BuildingImage, 9999, string.Empty);
        yield return StartCoroutine(loader.Load());
        Imgicon.mainTexture = loader.GetContent<Texture2D>();

        Sptitle.MakePixelPerfect();
        Imgicon.MakePixelPerfect();
    }

    /// <summary>
    /// BuildPanel.OnClose already calls Gui.ShowMainUI, and ShowMainUI is then called here after
    /// it.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();
        ShowMainUI();
    }

    #endregion

    #region Callback

    /// <summary>
    /// Camp and Bar return to their own build UIs; every other type just closes the panel.
    /// </summary>
    internal void OnBackClick(GameObject sender)
    {
        switch (BuildType)
        {
            case EmBuildType.Camp:
                GameUIManager.Show(EmMainUIBtnFuncType.BuildCampUI);
                break;
            case EmBuildType.Bar:
                GameUIManager.Show(EmMainUIBtnFuncType.BuildBarUI);
                break;
            case EmBuildType.Castle:
            case EmBuildType.GoldMaker:
            case EmBuildType.FoodMaker:
            case EmBuildType.Wall:
                Close();
                break;
            default:
                Close();
                break;
        }
    }

    /// <summary>
    /// Sends the upgrade request for this type; OnBuildingUpgrade handles the reply.
    /// </summary>
    internal void OnUpgradBtnClick(GameObject sender)
    {
        var networkManager = AppRoot.GetInstance<NetworkManager>();
        StartCoroutine(networkManager.BuildUpgradeRequire((int) BuildType,
            OnBuildingUpgrade));
    }

    /// <summary>
    /// Level from the last upgrade reply, later passed to TownControl.WaitShowText.
    /// </summary>
    private int m_lv;

    /// <summary>
    /// Applies an upgrade reply in order. It updates player data, then re-runs OnInitBuild in
    /// upgrade mode, then updates the town's building picture and upgrade checks, adds the effect
    /// and closes. Player data changes before the panel re-reads the level.
    /// </summary>
    private void OnBuildingUpgrade(BuildUpgradeRes obj)
    {
        m_lv = obj.build.build_level;
        PlayerData.UpgradeBuilding(obj);
        //播放升级特效
        
        OnInitBuild(BuildType, true);
        // The null check covers a /home object without a TownControl; in that case both town calls
        // are skipped.
        var bs = GameObject.Find("/home").GetComponent<TownControl>();
        if (bs != null)
        {
            bs.WaibuSetBuildPic(obj);
            bs.CheckBuildCanUp();
        }

        // Each of the five stat types clones UpPrefab under its scene building. Resetting local
        // scale and position puts the effect at the building's origin; other types get no effect.
        if (BuildType == EmBuildType.Wall)
        {
            m_buildingWall = GameObject.Find("/home/Building/bd_wall");
            var clone = (GameObject) Instantiate(UpPrefab);
            clone.transform.parent = m_buildingWall.transform;
            clone.transform.localScale = Vector3.one;
            clone.transform.localPosition = Vector3.zero;
        }
        else if (BuildType == EmBuildType.Castle)
        {
            m_buildingCastal = GameObject.Find("/home/Building/bd_castal");
            var clone = (GameObject) Instantiate(UpPrefab);
            clone.transform.parent = m_buildingCastal.transform;
            clone.transform.localScale = Vector3.one;
            clone.transform.localPosition = Vector3.zero;
        }
        else if (BuildType == EmBuildType.Camp)
        {
            m_buildingCamp = GameObject.Find("/home/Building/bd_camp");
            var clone = (GameObject)Instantiate(UpPrefab);
            clone.transform.parent = m_buildingCamp.transform;
            clone.transform.localScale = Vector3.one;
            clone.transform.localPosition = Vector3.zero;
        }
        else if (BuildType == EmBuildType.GoldMaker)
        {
            m_buildingGood = GameObject.Find("/home/Building/bd_gold");
            var clone = (GameObject)Instantiate(UpPrefab);
            clone.transform.parent = m_buildingGood.transform;
            clone.transform.localScale = Vector3.one;
            clone.transform.localPosition = Vector3.zero;
        }
        else if (BuildType == EmBuildType.FoodMaker)
        {
            m_buildingFood = GameObject.Find("/home/Building/bd_food");
            var clone = (GameObject)Instantiate(UpPrefab);
            clone.transform.parent = m_buildingFood.transform;
            clone.transform.localScale = Vector3.one;
            clone.transform.localPosition = Vector3.zero;
        }
        if (bs != null)
        {
            bs.WaitShowText(BuildType, m_lv);
        }
        
        Close();
    }
    /// <summary>
    /// Scene building objects, looked up again in OnBuildingUpgrade on every upgrade.
    /// </summary>
    private GameObject m_buildingGood;
    private GameObject m_buildingFood;
    private GameObject m_buildingWall;
    private GameObject m_buildingCamp;
    private GameObject m_buildingCastal;

    /// <summary>
    /// Effect prefab cloned onto the upgraded building.
    /// </summary>
    public GameObject UpPrefab;

    #endregion
}
