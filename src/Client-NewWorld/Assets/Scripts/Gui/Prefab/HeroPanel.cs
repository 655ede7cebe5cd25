/*
 * Drives a hero detail pop-up with three tabs (attributes, skills, artifact) and a partner
 * sub-panel, all built from one RedHeroData held in m_data. Assigning Data calls ShowData, which
 * loads the avatar, the quality effect and background, the left-hand info, attribute labels and
 * red points; the tab checkboxes pick a PanelType and ShowPanel refreshes only that tab. Clicks
 * send wear, one-key wear, star-up, skill-up and evolve requests through NetworkManager
 * coroutines, and each reply callback updates PlayerData, replaces the hero's battle data, re-runs
 * the matching refresh methods and plays the victory animation. State is handed from request to
 * reply through fields: m_curhve and m_curindex for a single wear, m_oneKeyIndex for one-key wear,
 * m_tempString and m_heroRes for the delayed evolve tip. The Lab_x1 labels hold base values as
 * plain integers and the Lab_x2 labels hold bonuses, and several methods parse these texts back,
 * so the order in which labels are rewritten matters.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using GameData;
using UnityEngine;
using SerData;
using static LocalStoreData;
using LingKingLib;

/// <summary>
/// Pop-up panel for one hero; every refresh reads m_data, so Data must be assigned before any click
/// handler or tab switch runs.
/// </summary>
public class HeroPanel : PopUIPanel
{
    /// <summary>
    /// Effect object that Update moves between the Water and UI layers each frame, depending on its
    /// world y position.
    /// </summary>
    public GameObject Texiao;

    /// <summary>
    /// Receives the hero's quality through SetSkillShow, both from ShowHeroSkill and straight from
    /// the evolve reply.
    /// </summary>
    public HeroSkillSet M_heroSkillSet; 
    public Transform[] Skill2_3;
    /// <summary>
    /// Star-up effects indexed by the current StarLevel in OnClickUpStar; since levels 0 to 4 can
    /// reach that line, the array needs at least five entries.
    /// </summary>
    public GameObject[] Shengxing;
    private bool m_soft2, m_soft3;

    /// <summary>
    /// Red point over the attribute side; CheckRedPoint1 sets it from evolve readiness, star-up
    /// readiness and wearable equipment.
    /// </summary>
    public UISprite Spr_redPoint1;
    /// <summary>
    /// Red point over the skill side, set only from RedPointManager.CheckHeroCanUpSkill.
    /// </summary>
    public UISprite Spr_redPoint2;
    /// <summary>
    /// Single wear effect; the wear reply turns it off and on again and moves it onto the slot that
    /// was clicked.
    /// </summary>
    public GameObject Tx_equip;
    /// <summary>
    /// Per-slot wear effects for one-key wear, indexed 0 to 5 in the same order as Hv_equip.
    /// </summary>
    public GameObject[] Tx_equips;
    /// <summary>
    /// Index 0 marks that all six slots are filled and evolve is possible, index 1 marks that
    /// star-up is affordable; the parent of index 0 also holds the quality effect made by
    /// SetTx_pinjie.
    /// </summary>
    public GameObject[] Tx_jinjie_upStar;
    /// <summary>
    /// Tab checkboxes; ShowInfo marks the one at nowPage as initially checked, so nowPage must be a
    /// valid index.
    /// </summary>
    public UICheckbox[] uck;
    /// <summary>
    /// Its collider is switched back on when the star-up reply arrives, matching OnClickUpStar
    /// disabling the clicked sender's collider.
    /// </summary>
    public GameObject Start;

    /// <summary>
    /// Fetched in Awake; every request coroutine goes through it, so Awake must have run before any
    /// button is used.
    /// </summary>
    NetworkManager m_net;

    public UISprite Spr_heroType;
    #region 界面元素

    /// <summary>
    /// First skill group (big skill), filled by ShowHeroSkill through ShowBigSkillData together
    /// with its level, gold cost and upgrade button sprite.
    /// </summary>
    public UISprite m_spskillicon1; //头像
    public UISprite m_spskillUp1;
    public UILabel m_lbskillname1;
    public UILabel m_lbskilldes1;
    public UILabel m_lbskilllv1;
    public UILabel m_lbskillgold1;

    /// <summary>
    /// Second skill group, driven by SmallSkillLvl and ModelData.LitSkillID.
    /// </summary>
    public UISprite m_spskillicon2; //头像
    public UISprite m_spskillUp2;
    public UILabel m_lbskillname2;
    public UILabel m_lbskilldes2;
    public UILabel m_lbskilllv2;
    public UILabel m_lbskillgold2;

    /// <summary>
    /// Third skill group, driven by SmallSkillLv2 and ModelData.LitSkillID2.
    /// </summary>
    public UISprite m_spskillicon3; //头像
    public UILabel m_lbskillname3;
    public UILabel m_lbskilldes3;
    public UILabel m_lbskilllv3;
    public UILabel m_lbskillgold3;
    public UISprite m_spskillUp3;

    /// <summary>
    /// Partner rows, parallel to LbDeses; ShuaxinYuanfen writes both by the same index, so LbDeses
    /// must be at least as long as LbNames.
    /// </summary>
    public List<UILabel> LbNames;
    public List<UILabel> LbDeses;
    /// <summary>
    /// Background behind the partner table; Update stretches its y scale to follow Table.Height.
    /// </summary>
    public UISprite PartnerBg;
    public UITable Table;

    /// <summary>
    /// Six equipment slot views; loops throughout run i from 0 to 5 and read Spr_equip and
    /// Spr_state, so at least six entries are required.
    /// </summary>
    public HeroViewEquip[] Hv_equip;
    /// <summary>
    /// Six evolve effect sprites; EvolveEffect copies each slot's equipment sprite name onto the
    /// matching entry.
    /// </summary>
    public HeroViewTexiao[] Hv_Texiao;

    /// <summary>
    /// Its first five children are the star icons SetHeroStar toggles.
    /// </summary>
    public GameObject M_star;
    /// <summary>
    /// Fill bar for star pieces; SetShuxingInfo sets it to owned pieces divided by the next star's
    /// cost, or 1 at five stars.
    /// </summary>
    public UISprite Spr_starBar;

    public UILabel Lab_name;
    public UILabel Lab_pinjie;
    public UILabel Lab_lv;
    public UILabel Lab_power;
    /// <summary>
    /// Exp pair and piece counter; Lab_piece3 shows either the separator or the max-star text.
    /// </summary>
    public UILabel Lab_exp1, Lab_exp2, Lab_piece1, Lab_piece2, Lab_piece3;

    /// <summary>
    /// Each stat has a base label (1) and a bonus label (2); the base texts are always plain
    /// integers because GetMinus and Jiesuan parse them with int.Parse, and OnHeroEvolveRes
    /// snapshots them as the old values.
    /// </summary>
    public UILabel Lab_atk1, Lab_atk2;
    public UILabel Lab_hp1, Lab_hp2;
    public UILabel Lab_def1, Lab_def2;
    public UILabel Lab_dge1, Lab_dge2;
    public UILabel Lab_crt1, Lab_crt2;
    public UILabel Lab_hit1, Lab_hit2;


    /// <summary>
    /// Static, so the last panel that ran SetTx_pinjie sets it for every reader; it is 1 only for
    /// quality 2 and 2 only for quality 6.
    /// </summary>
    public static int m_color = 0;//品阶的颜色 0橙 1红 2紫

    #endregion
    /// <summary>
    /// Its children 0, 1 and 2 are the tab pages in PanelType order; child 1 also hosts the skill
    /// guide looked up by name.
    /// </summary>
    public Transform M_list;

    [SerializeField]
    private GameData.RedHeroData m_data;
    /// <summary>
    /// For heroes below level 30 ShowData enables this collider and greys the "Sprite" child of its
    /// parent.
    /// </summary>
    public BoxCollider Box_shenqi;
    /// <summary>
    /// Holds the current quality effect so the next SetTx_pinjie call can destroy it before making
    /// another.
    /// </summary>
    private GameObject m_txPinjie;
    /// <summary>
    /// 数据
    /// </summary>
    public GameData.RedHeroData Data
    {
        // Assigning a hero always runs the full ShowData refresh, even when the same object is
        // assigned again.
        set
        {
            m_data = value;
            ShowData(m_data);
        }
        get { return m_data; }
    }

    /// <summary>
    /// Order matters here: SetLeftInfo calls ShuaxinEquip, which brings the slot views up to date,
    /// and CheckRedPoint1 reads those slot views through SetTx_jinjie, so the red points must be
    /// checked after SetLeftInfo.
    /// </summary>
    private void ShowData(GameData.RedHeroData rhd)
    {
        m_data = rhd;

        // Avatar loading runs as a coroutine and finishes on later frames; ShowAvatar serialises
        // overlapping loads with m_creating.
        StartCoroutine(ShowAvatar(rhd.ModelName));
        // Quality is cast to int and drives both the effect prefab choice and the background.
        SetTx_pinjie((int)rhd.BattleData.Quality);
        Setbg_pinjie((int)rhd.BattleData.Quality);
        SetLeftInfo(rhd);

        SetShuxingInfo();
        CheckRedPoint1();
        CheckRedPoint2();

        // Only the below-30 case is handled; at level 30 or above this block leaves the collider
        // and the sprite's grey state as they already were.
        if ((int)m_data.BattleData.Level < 30)
        {
            Box_shenqi.enabled = true;
            ObjectHelp.GetChildComponent<UISprite>(Box_shenqi.transform.parent, "Sprite").Greyed = true;
        }
    }

    /// <summary>
    /// Shows the point when any one of three holds: all six slots are filled, enough pieces exist
    /// for the next star, or RedPointManager says the hero can wear something.
    /// </summary>
    private void CheckRedPoint1()
    {
        var redInstance = AppRoot.GetInstance<RedPointManager>();
        if (SetTx_jinjie() || CheckCanUpStar() || redInstance.CheckHeroCanWear(m_data))
        {
            Spr_redPoint1.enabled = true;
        }
        else
        {
            Spr_redPoint1.enabled = false;
        }
    }
   

    /// <summary>
    /// At five stars it returns false before any lookup. Otherwise it compares owned pieces with
    /// the next star's cost, e.g. StarLevel 2 needs GetNextStarPieces(3) = 110, so 110 or more
    /// pieces gives true.
    /// </summary>
    private bool CheckCanUpStar()
    {
        if ((int)m_data.BattleData.StarLevel >= 5)
            return false;
        // Pieces are counted by the hero's own GeneralID as a prop config id.
        var num = PlayerData.GetCountByCfgID(m_data.BattleData.GeneralID);
        var cost = GetNextStarPieces((int)m_data.BattleData.StarLevel + 1);
        if (num >= cost)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Skill red point is a straight copy of the manager's verdict for this hero.
    /// </summary>
    private void CheckRedPoint2()
    {
        var redInstance = AppRoot.GetInstance<RedPointManager>();
        Spr_redPoint2.enabled = redInstance.CheckHeroCanUpSkill(m_data);
    }

    /// <summary>
    /// Replaces the quality effect for quality 1 to 12; for any other value the old effect is still
    /// destroyed, no new one is made and m_color keeps its previous value.
    /// </summary>
    private void SetTx_pinjie(int num)
    {

        // Destroying first keeps at most one quality effect alive under the parent.
        if (m_txPinjie != null)
        {
            Destroy(m_txPinjie.gameObject);
        }

        GameObject PinjieEffect = null;
        // Several qualities share one prefab; only the prefab path and the m_color value differ
        // between cases.
        switch (num)
        {
            case 1:
                PinjieEffect = Resources.Load("UIEft/UI_jiemian_eff_0014") as GameObject;
                m_color = 0;
                break;
            case 2:
                PinjieEffect = Resources.Load("UIEft/UI_jiemian_eff_0017") as GameObject;
                m_color = 1;
                break;
            case 3:
                PinjieEffect = Resources.Load("UIEft/UI_jiemian_eff_0013") as GameObject;
                m_color = 0;
                break;
            case 4:
                PinjieEffect = Resources.Load("UIEft/UI_jiemian_eff_0012") as GameObject;
                m_color = 0;
                break;
            case 5:
                PinjieEffect = Resources.Load("UIEft/UI_jiemian_eff_0012") as GameObject;
                m_color = 0;
                break;
            case 6:
                PinjieEffect = Resources.Load("UIEft/UI_jiemian_eff_0015") as GameObject;
                m_color = 2;
                break;
            case 7:
                PinjieEffect = Resources.Load("UIEft/UI_jiemian_eff_0015") as GameObject;
                m_color = 0;
                break;
            case 8:
                PinjieEffect = Resources.Load("UIEft/UI_jiemian_eff_0015") as GameObject;
                m_color = 0;
                break;
            case 9:
                PinjieEffect = Resources.Load("UIEft/UI_jiemian_eff_0016") as GameObject;
                m_color = 0;
                break;
            case 10:
                PinjieEffect = Resources.Load("UIEft/UI_jiemian_eff_0016") as GameObject;
                m_color = 0;
                break;
            case 11:
                PinjieEffect = Resources.Load("UIEft/UI_jiemian_eff_0016") as GameObject;
                m_color = 0;
                break;
            case 12:
                PinjieEffect = Resources.Load("UIEft/UI_jiemian_eff_0016") as GameObject;
                m_color = 0;
                break;
            default:
                break;
        }

        // PinjieEffect stays null for the default case or when Resources.Load finds nothing, and
        // then no effect is shown.
        if (PinjieEffect != null)
        {
            GameObject PinjieEffGo = (GameObject)Instantiate(PinjieEffect);
            // Parented next to the evolve marker and placed at a fixed local offset, so it follows
            // that UI group.
            PinjieEffGo.transform.parent = Tx_jinjie_upStar[0].transform.parent;
            PinjieEffGo.transform.localPosition = new Vector3(-225f, -115f, 0f);
            m_txPinjie = PinjieEffGo;
        }
    }

    /// <summary>
    /// Background controller; Setbg_pinjie forwards the quality number to its Show.
    /// </summary>
    public HeroBgControl HeroBc;
    //设置背景
    private void Setbg_pinjie(int num)
    {
        HeroBc.Show(num);
    }

    /// <summary>
    /// Defaults to HeroUI in Awake; OnClose re-checks hero red points only when this is MainUI.
    /// </summary>
    private EmMainUIBtnFuncType m_functype;
    /// <summary>
    /// Opaque value handed back unchanged to GameUIManager.ShowHeroUIAgain when the panel closes.
    /// </summary>
    private int m_save;
    /// <summary>
    /// Its sprite name doubles as button state: CheckOnejian_jinjie writes "50" or "9", and
    /// OnClickJinjie reads it to choose between evolve and one-key wear.
    /// </summary>
    public UISprite Btn_onejian_jinjie;//一键按钮--进阶
    /// <summary>
    /// Only sets startsChecked, which affects the checkbox's starting state, so it is meant to be
    /// called before the checkboxes initialise.
    /// </summary>
    public void ShowInfo(EmMainUIBtnFuncType ft, int nowPage = 0, int save = 0)
    {
        m_functype = ft;

        uck[nowPage].startsChecked = true;

        m_save = save;
    }

    #region 显示属性
    //设置左边武将属性
    private void SetLeftInfo(GameData.RedHeroData data)
    {
        //名字
        if (data.BattleData.GeneralID == 4999001 || data.BattleData.GeneralID == 4999000)
        {

            // For general ids 4999000 and 4999001 the name label shows PlayerData.Name; every
            // other hero shows its model's Name.
            Lab_name.text = PlayerData.Name;
        }
        else
        {
            var cfg = data.ModelData;
            Lab_name.text = cfg.Name;
        }
        //品阶
        Lab_pinjie.text = "+" + data.BattleData.Quality;
        //等级
        Lab_lv.text = "LV." + data.BattleData.Level;
        //战力
        Lab_power.text = data.FightPower.ToString();


        //武将类型
        var cfg1 = ConfigManager.GetConfig<ModelConfigItem>(data.BattleData.GeneralID);
        // Type icon comes from ModelConfigItem looked up by GeneralID, not from data.ModelData.
        Spr_heroType.spriteName = GetHeroType(cfg1.AtrType);

        //设置装备
        ShuaxinEquip();
        // Must follow ShuaxinEquip, since it reads Spr_equip on each slot view.
        CheckOnejian_jinjie();
        //进阶设置
        Tx_jinjie_upStar[0].SetActive(SetTx_jinjie());

        //星级
        SetHeroStar();
    }

    /// <summary>
    /// Uses the same test as SetTx_jinjie: any slot without an enabled equipment sprite gives "50",
    /// all six filled gives "9".
    /// </summary>
    private void CheckOnejian_jinjie()
    {
        for (int i = 0; i < 6; i++)
        {
            if (!Hv_equip[i].Spr_equip.enabled)
            {
                Btn_onejian_jinjie.spriteName = "50";
                return;
            }
        }
        Btn_onejian_jinjie.spriteName = "9";
    }

    /// <summary>
    /// 根据武将定位获得该武将的属性图标
    /// </summary>
    /// <param name="heroType">EmHeroAtrType枚举，详见EnumDefine</param>
    /// <returns></returns>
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
    /// Sets the back reference Hvp before Show so each slot can call into this panel, then redraws
    /// all six from m_data.
    /// </summary>
    public void ShuaxinEquip()
    {
        for (int i = 0; i < 6; i++)
        {
            Hv_equip[i].Hvp = this;
            Hv_equip[i].Show(m_data);
        }
    }

    /// <summary>
    /// 设置进阶是否可点
    /// </summary>
    private bool SetTx_jinjie()
    {
        for (int i = 0; i < 6; i++)
        {
            if (!Hv_equip[i].Spr_equip.enabled)
            {
                return false;
            }
        }
        return true;
    }

    //设置英雄星级评定
    private void SetHeroStar()
    {
        for (int i = 0; i < 5; i++)
        {
            M_star.transform.GetChild(i).gameObject.SetActive(i<(int)m_data.BattleData.StarLevel);
        }
    }


    #endregion
    #region 装备
    /// <summary>
    /// 通过武将ID获得武将身上装备ID
    /// </summary>
    /// <param name="cfg">武将Config</param>
    /// <param name="senderName">传入HEROVIEWEQUIP对象的Name</param>
    /// <returns></returns>
    private int GetEquipId(HeroListConfigItem cfg, string senderName)
    {
        switch (senderName)
        {
            case "0":
                return cfg.Equip1;
            case "1":
                return cfg.Equip2;
            case "2":
                return cfg.Equip3;
            case "3":
                return cfg.Equip4;
            case "4":
                return cfg.Equip5;
            default:
                return cfg.Equip6;
        }
    }

    /// <summary>
    /// 通过装备名字匹配武将装备栏Index
    /// </summary>
    /// <param name="senderName">装备名字</param>
    private int GetPartId(string senderName)
    {
        switch (senderName)
        {
            case "0":
                return 9;
            case "1":
                return 1;
            case "2":
                return 2;
            case "3":
                return 5;
            case "4":
                return 7;
            default:
                return 8;
        }
    }

    /// <summary>
    /// Three paths by slot state: an empty slot with no state sprite shows a config-built preview,
    /// a filled slot shows the worn item, and a slot with a state sprite branches on
    /// HeroViewEquip.State. m_curhve is kept so the wear reply can place its effect on this slot.
    /// </summary>
    public void OnClickEquip(GameObject sender)
    {
        DestroySoftBoot_3();
        m_curhve = sender.GetComponent<HeroViewEquip>();
        if (!m_curhve.Spr_equip.enabled && !m_curhve.Spr_state.enabled)
        {
            // Key is model id, underscore, quality; model 1001 at quality 3 gives "1001_3".
            var cfg = ConfigManager.GetConfig<HeroListConfigItem>(m_data.ModelData.ID + "_" + m_data.BattleData.Quality);
            var cfg1 = ConfigManager.GetConfig<EquipmentConfigItem>(GetEquipId(cfg, sender.name));
            // The only difference between the two previews is the last argument: 999 when the
            // equipment's level exceeds the hero's level, 888 otherwise.
            if (cfg1.Level > (int)m_data.BattleData.Level)
            {
                var prop = new EquipmentData(cfg1);
                var vb = new ViewBtn();
                vb.BtnName = "获取途径";
                vb.CallBack = Onleft;
                Gui.ShowEquipTip(prop, vb, null, 999);
            }
            else
            {
                var prop = new EquipmentData(cfg1);
                var vb = new ViewBtn();
                vb.BtnName = "获取途径";
                vb.CallBack = Onleft;
                Gui.ShowEquipTip(prop, vb, null, 888);
            }
        }
        else if (m_curhve.Spr_equip.enabled)
        {
            var vb = new ViewBtn();
            vb.BtnName = "确认";
            vb.CallBack = Onright;
            // The worn item is taken from EquipmentDatas by the key GetPartId derives from the
            // slot name, with a single confirm button calling Onright.
            Gui.ShowEquipTip(m_data.EquipmentDatas[GetPartId(sender.name)], vb, null, 0);
        }
        else
        {
            var cfg = ConfigManager.GetConfig<HeroListConfigItem>(m_data.ModelData.ID + "_" + m_data.BattleData.Quality);
            // For state 144 the item shown is the one found in the bag, while state 155 builds a
            // fresh EquipmentData from config; both show a level button calling Onleft.
            if (m_curhve.State == 144)
            {
                var prop = PlayerData.GetOnePropByCfgID(GetEquipId(cfg, sender.name));

                var vb = new ViewBtn();
                vb.BtnName = "等级不足";
                vb.CallBack = Onleft;
                Gui.ShowEquipTip(prop, vb, null, 144);
            }
            else if (m_curhve.State == 155)
            {
                var cfg1 = ConfigManager.GetConfig<EquipmentConfigItem>(GetEquipId(cfg, sender.name));
                var prop = new EquipmentData(cfg1);

                var vb = new ViewBtn();
                vb.BtnName = "等级不足";
                vb.CallBack = Onleft;
                Gui.ShowEquipTip(prop, vb, null, 155);
            }
            else if (m_curhve.State == 14)
            {
                Debug.Log("" + 14);
                var prop = PlayerData.GetOnePropByCfgID(GetEquipId(cfg, sender.name));

                var vb = new ViewBtn();
                vb.BtnName = "装备";
                vb.CallBack = Onleft;
                ViewBtn? Btl = vb;
                vb = new ViewBtn();

                vb.BtnName = "获取途径";
                vb.CallBack = Onright;
                ViewBtn? Btr = vb;
                Gui.ShowEquipTip(prop, Btl, Btr, 14);
            }
            else
            {
                Debug.Log("" + 15);
                var cfg1 = ConfigManager.GetConfig<EquipmentConfigItem>(GetEquipId(cfg, sender.name));
                var prop = new EquipmentData(cfg1);

                var vb = new ViewBtn();
                vb.BtnName = "可合成";
                vb.CallBack = Onleft;
                Gui.ShowEquipTip(prop, vb, null, 15);

            }
        }
    }

    /// <summary>
    /// Set by OnClickEquip and read by OnHeroWearEquipmentRes to place Tx_equip.
    /// </summary>
    private HeroViewEquip m_curhve;
    /// <summary>
    /// Bag index of the item being worn, saved by Onleft so the reply deletes exactly that bag
    /// entry.
    /// </summary>
    private int m_curindex;//当前武将装备装备的背包index;
    /// <summary>
    /// Finds a bag prop with the same RealID; if none exists nothing happens. If the hero's level
    /// reaches the prop's configured level, it stores the bag index and sends the wear request;
    /// otherwise it shows a message.
    /// </summary>
    private void Onleft(GameData.IProp obj)
    {
        var prop = PlayerData.GetOnePropByCfgID(obj.RealID);
        if (prop != null)
        {
            var cfg = ConfigManager.GetConfig<PropConfigItem>(obj.RealID);
            if ((int)m_data.BattleData.Level >= cfg.Level)
            {
                m_curindex = prop.Index;
                StartCoroutine(m_net.HeroWearEquipment(OnHeroWearEquipmentRes, m_curindex, m_data.BattleData.GeneralID.ToString()));
            }
            else
            {
                GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
                ui.ShowWord("等级不足无法穿戴");
            }
        }
    }

    private void Onright(GameData.IProp obj)
    {
    }

    /// <summary>
    /// Differences are computed from the battle data captured before ChangeHero replaces it, so
    /// OldData must be read first. Each positive difference schedules one Fuzi half a second after
    /// the previous, e.g. gains in HP and defence only give 0.5 s and 1.0 s.
    /// </summary>
    private void OnHeroWearEquipmentRes(SerData.HeroRes obj)
    {
        //战力
        var OldData = m_data.BattleData;

        AttributeStruct attributeStruct = new AttributeStruct()
        {
            HpMax = obj.general.hp_max - (int)OldData.HpMax,
            Atk = obj.general.attack_max - (int)OldData.Atk,
            Def = obj.general.defense - (int)OldData.Def,
            Hit = (float)(obj.general.agile - (float)OldData.Hit),
            Dge = (float)(obj.general.dodge - (float)OldData.Dge),
            Crit = (float)(obj.general.crit - (float)OldData.Crit),
        };
        float del = 0f;
        if (attributeStruct.HpMax > 0)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "血量+", attributeStruct.HpMax.ToString()));
        }
        if (attributeStruct.Atk > 0)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "攻击+", attributeStruct.Atk.ToString()));
        }
        if (attributeStruct.Def > 0)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "防御+", attributeStruct.Def.ToString()));
        }
        // Float stats are truncated to int before the test, so a dodge gain of 0.7 schedules
        // nothing.
        if ((int)attributeStruct.Dge > 0)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "躲闪+", ((int)attributeStruct.Dge).ToString()));
        }
        if ((int)attributeStruct.Crit > 0)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "暴击+", ((int)attributeStruct.Crit).ToString()));
        }
        if ((int)attributeStruct.Hit > 0)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "命中+", ((int)attributeStruct.Hit).ToString()));
        }
        if (m_data != null)
        {
            PlayerData.ChangeHero(m_data, new RedHeroBattleData(obj.general));
        }
        //删除指定下标的prop
        PlayerData.DelPropByBindex(m_curindex, 1);

        // Turning the effect off and on again makes it play again each time a wear reply arrives.
        Tx_equip.SetActive(false);
        Tx_equip.SetActive(true);
        Tx_equip.transform.localPosition = m_curhve.transform.localPosition;

        //重设装备图标
        ShuaxinShuxing();
        ShuaxinEquip();
        CheckOnejian_jinjie();

        Lab_power.text = m_data.FightPower.ToString();

        Tx_jinjie_upStar[0].SetActive(SetTx_jinjie());

        //播放一个动画
        StartCoroutine(PlayWinAnim());

        CheckRedPoint1();
    }

    #endregion

    /// <summary>
    /// Exp is shown against the LevelConfigItem exp for the hero's level. With StarLevel 1 and 15
    /// pieces, the cost is GetNextStarPieces(2) = 30, the bar fills to 0.5 and the labels read 15 /
    /// 30. The smallest cost any caller sees is 10, so the division never uses zero.
    /// </summary>
    private void SetShuxingInfo()
    {
        var cfg = ConfigManager.GetConfig<LevelConfigItem>((int)m_data.Data.Level);

        Lab_exp1.text = m_data.BattleData.Exp.ToString();
        Lab_exp2.text = cfg.Exp.ToString();
        var num = PlayerData.GetCountByCfgID(m_data.BattleData.GeneralID);
        var cost = GetNextStarPieces((int)m_data.BattleData.StarLevel + 1);
        // At five stars the computed cost is ignored and the bar is forced full.
        if ((int)m_data.BattleData.StarLevel < 5)
        {
            Spr_starBar.fillAmount = (float)num / (float)cost;
            Lab_piece1.text = num.ToString();
            Lab_piece2.text = cost.ToString();
            Lab_piece3.text = "/";
        }
        else
        {
            Spr_starBar.fillAmount = 1;
            Lab_piece1.text = string.Empty;
            Lab_piece2.text = string.Empty;
            Lab_piece3.text = "星级已满";
        }

        // The attribute refresh runs after the star bar so CheckTexiao_Up uses the same piece
        // count.
        CheckTexiao_Up();
        ShuaxinShuxing();
        ShuaxinYuanfen();
    }

    /// <summary>
    /// 判断升星按钮是否可点
    /// </summary>
    private void CheckTexiao_Up()
    {
        var num = PlayerData.GetCountByCfgID(m_data.BattleData.GeneralID);
        var cost = GetNextStarPieces((int)m_data.BattleData.StarLevel + 1);
        if ((int)m_data.BattleData.StarLevel >= 5)
        {
            Tx_jinjie_upStar[1].SetActive(false);
        }
        else if (num >= cost)
        {
            Tx_jinjie_upStar[1].SetActive(true);
        }
        else
        {
            Tx_jinjie_upStar[1].SetActive(false);
        }
    }

    /// <summary>
    /// Skips partner ids that are 0 or have no PairsConfigItem and packs the rest into consecutive
    /// rows, so ids {0, 12, 0, 15} fill rows 0 and 1. LbNames must have at least as many rows as
    /// valid partner ids.
    /// </summary>
    private void ShuaxinYuanfen()
    {
        Heropartner.ShuaxinLab(m_data);
        //刷新缘分
        var idlist = m_data.ModelData.Partner;
        var index = -1;
        foreach (var id in idlist)
        {
            if (id == 0)
            {
                continue;
            }
            var cfg = ConfigManager.GetConfig<PairsConfigItem>(id);
            if (cfg == null)
            {
                continue;
            }
            index++;
            LbNames[index].text = "[" + cfg.Name + "]";
            LbDeses[index].text = cfg.Describe;
        }
        // Blanks every row after the last filled one; with no valid partners index is -1, so
        // blanking starts at row 0.
        while (true)
        {
            index++;
            if (index >= LbNames.Count)
            {
                break;
            }
            LbNames[index].text = string.Empty;
            LbDeses[index].text = string.Empty;
        }

        //设置table
        if (Partner[0].activeSelf)
        {
            Table.Reposition();
        }
    }

    public HeroPartner Heropartner;
    /// <summary>
    /// Instantiated under avatar when star-up starts, with zero local scale and a fixed local
    /// position.
    /// </summary>
    public GameObject UpPrefab;
    public UnityEngine.GameObject avatar;
    /// <summary>
    /// Instantiated under avatar at the same offset after each skill upgrade reply.
    /// </summary>
    public UnityEngine.GameObject SkillUpEff;
  

    #region //神器
    /// <summary>
    /// Artifact tab widgets, filled by UpdateShenqiInfo and, for the stat labels, also by
    /// ShuaxinShuxing.
    /// </summary>
    public UITexture Spr_wuqi;
    public UILabel Lab_wuqiName_lv;
    public UILabel Lab_wuqiAtk;
    public UILabel Lab_wuqiDef;
    public UILabel Lab_wuqiHp;
    public UILabel Lab_wuqiCrt;
    public UILabel Lab_wuqiHit;
    public UILabel Lab_wuqiDge;
    public UISprite Spr_wuqiExpBar;
    public UILabel Lab_wuqiExp;
    public Transform Trs_wuqiStar;
    #endregion

    /// <summary>
    /// Model host; ShowAvatar creates the model on it and PlayWinAnim and ControlModel play its
    /// animations.
    /// </summary>
    public AvatarCreator Avatar = null;
    /// <summary>
    /// True while a model load is in progress; further ShowAvatar calls wait until it clears.
    /// </summary>
    private bool m_creating = false;
    //正在播放11动画
    private bool m_isVictory11Ing;

    #region 装备穿戴


    /// <summary>
    /// Runs every frame while the panel is enabled, so both checks track scrolling and table
    /// changes without any explicit call.
    /// </summary>
    void Update()
    {

        //美工修改特效
        if (Texiao.activeSelf)
        {
            // Outside the band from -250 to 150 in world y the effect goes to the Water layer,
            // inside it to UI; y = 200 gives Water.
            if (Texiao.transform.position.y > 150f || Texiao.transform.position.y < -250f)
            {
                ObjectHelp.SetLayer(Texiao, CoreLayers.Water.ToString());
            }
            else
            {
                ObjectHelp.SetLayer(Texiao, CoreLayers.UI.ToString());
            }
        }

        //改变缘分bg高度
        if (PartnerBg != null && Table != null)
        {
            // The background's y scale is Table.Height plus 30, never below 198: a height of 100
            // gives 198 and a height of 300 gives 330.
            var temp = PartnerBg.transform.localScale;
            var height = Table.Height + 30;
            var height2 = 198;
            temp.y = height > 198 ? height : height2;
            PartnerBg.transform.localScale = temp;
        }
    }

    /// <summary>
    /// Rebuilds artifact stat labels and the base and bonus label pairs. Base is battle attributes
    /// minus summed equipment, and bonus is the equipment sum; when the player level is 30 or more
    /// and the artifact is levelled, the artifact's share moves from base to bonus. Passive skill
    /// buffs are then summed and folded into the bonus labels through GetMinus and SetLab2.
    /// </summary>
    private void ShuaxinShuxing()
    {
        var cfg = ConfigManager.GetConfig<ModelConfigItem>(m_data.BattleData.GeneralID);
        var cfg1 = ConfigManager.GetConfig<HeroEquipLevelConfigItem>((int)m_data.BattleData.WeaponLevel + 1);//估计神器等级是从0开始,所以加1
        // Without a config row every artifact stat label shows 0.
        if (cfg1 == null)
        {
            Lab_wuqiAtk.text = "0";
            Lab_wuqiDef.text = "0";
            Lab_wuqiHp.text = "0";
            Lab_wuqiCrt.text = "0";
            Lab_wuqiHit.text = "0";
            Lab_wuqiDge.text = "0";
        }
        else
        {
            // Each artifact stat is the model's per-stat factor times the level row's value, e.g.
            // HeAtk 2 and row Atk 15 give 30.
            Lab_wuqiAtk.text = "" + cfg.HeAtk * cfg1.Atk;
            Lab_wuqiDef.text = "" + cfg.HeDef * cfg1.Def;
            Lab_wuqiHp.text = "" + cfg.HeHp * cfg1.HP;
            Lab_wuqiCrt.text = "" + cfg.HeCrit * cfg1.Crit;
            Lab_wuqiHit.text = "" + cfg.HeHit * cfg1.Hit;
            Lab_wuqiDge.text = "" + cfg.HeDge * cfg1.Dge;
        }

        // Summed from m_data.EquipmentDatas, not from the slot views.
        var data = GetAllEquipAttribute(m_data);

        // The gate uses PlayerData.Lv, the player's level, not the hero's level.
        if (PlayerData.Lv >= 30 && (int)m_data.BattleData.WeaponLevel != 0 && cfg1 != null)
        {
            var wuqiAtk = cfg.HeAtk * cfg1.Atk;
            var wuqiHp = cfg.HeHp * cfg1.HP;
            var wuqiCrit = cfg.HeCrit * cfg1.Crit;
            var wuqiDef = cfg.HeDef * cfg1.Def;
            var wuqiDge = cfg.HeDge * cfg1.Dge;
            var wuqiHit = cfg.HeHit * cfg1.Hit;




            // With Atk 500, equipment 80 and artifact 30 this branch shows base 390 and bonus 110.
            var tempStruct = m_data.BattleData.Attributes - data.Attributes;
            Lab_atk1.text = ((int)(tempStruct.Atk - wuqiAtk)).ToString();
            Lab_hp1.text = ((int)(tempStruct.HpMax - wuqiHp)).ToString();
            Lab_def1.text = ((int)(tempStruct.Def - wuqiDef)).ToString();
            Lab_dge1.text = ((int)(tempStruct.Dge - wuqiDge)).ToString();
            Lab_crt1.text = ((int)(tempStruct.Crit - wuqiCrit)).ToString();
            Lab_hit1.text = ((int)(tempStruct.Hit - wuqiHit)).ToString();

            var addAtk = (int)(data.Attributes.Atk + wuqiAtk);
            var addHp = (int)(data.Attributes.HpMax + wuqiHp);
            var addCrit = (int)(data.Attributes.Crit + wuqiCrit);
            var addDef = (int)(data.Attributes.Def + wuqiDef);
            var addDge = (int)(data.Attributes.Dge + wuqiDge);
            var addHit = (int)(data.Attributes.Hit + wuqiHit);

            // Zero or negative bonuses leave the label empty; GetMinus and SetLab2 treat an empty
            // bonus as 0.
            Lab_atk2.text = addAtk > 0 ? addAtk.ToString() : string.Empty;
            Lab_hp2.text = addHp > 0 ? addHp.ToString() : string.Empty;
            Lab_crt2.text = addCrit > 0 ? addCrit.ToString() : string.Empty;
            Lab_def2.text = addDef > 0 ? addDef.ToString() : string.Empty;
            Lab_dge2.text = addDge > 0 ? addDge.ToString() : string.Empty;
            Lab_hit2.text = addHit > 0 ? addHit.ToString() : string.Empty;
        }
        else
        {
            var tempStruct = m_data.BattleData.Attributes - data.Attributes;
            Lab_atk1.text = ((int)tempStruct.Atk).ToString();
            Lab_hp1.text = ((int)tempStruct.HpMax).ToString();
            Lab_def1.text = ((int)tempStruct.Def).ToString();
            Lab_dge1.text = ((int)tempStruct.Dge).ToString();
            Lab_crt1.text = ((int)tempStruct.Crit).ToString();
            Lab_hit1.text = ((int)tempStruct.Hit).ToString();


            var addAtk = (int)data.Attributes.Atk;
            var addHp = (int)data.Attributes.HpMax;
            var addCrit = (int)data.Attributes.Crit;
            var addDef = (int)data.Attributes.Def;
            var addDge = (int)data.Attributes.Dge;
            var addHit = (int)data.Attributes.Hit;

            Lab_atk2.text = addAtk > 0 ? addAtk.ToString() : string.Empty;
            Lab_hp2.text = addHp > 0 ? addHp.ToString() : string.Empty;
            Lab_crt2.text = addCrit > 0 ? addCrit.ToString() : string.Empty;
            Lab_def2.text = addDef > 0 ? addDef.ToString() : string.Empty;
            Lab_dge2.text = addDge > 0 ? addDge.ToString() : string.Empty;
            Lab_hit2.text = addHit > 0 ? addHit.ToString() : string.Empty;
        }

        //更改技能属性
        var atkHeroTemp = (int)m_data.BattleData.Atk;
        var defHeroTemp = (int)m_data.BattleData.Def;
        var hitHeroTemp = m_data.BattleData.Hit;
        var dgeHeroTemp = m_data.BattleData.Dge;
        var hpmaxHeroTemp = (int)m_data.BattleData.HpMax;
        var critHeroTemp = m_data.BattleData.Crit;
        float attrAtk = 0;
        float attrDef = 0;
        float attrHit = 0;
        float attrDge = 0;
        float attrHpmax = 0;
        float attrCrit = 0;
        // The second small skill counts from quality 6 up and only when its SkillType is "2"; each
        // of its up to three buffs adds to every stat whose Apd flag is set.
        if ((int)m_data.BattleData.Quality >= 6)
        {
            var cfgTemp2 = ConfigManager.GetConfig<SkillConfigItem>(cfg.LitSkillID2);
            if (cfgTemp2.SkillType == "2")
            {
                if (cfgTemp2.BufferID != 0)
                {
                    var buff = ConfigManager.GetConfig<BuffConfigItem>(cfgTemp2.BufferID);
                    // Coefficient is c1 squared plus c2 times SmallSkillLv2 plus c3; c1 2, c2 3,
                    // c3 1 at level 4 gives 4 + 12 + 1 = 17.
                    var coefficient1 = Mathf.Pow((buff.Coefficient1), 2) + buff.Coefficient2 * (int)m_data.BattleData.SmallSkillLv2 +
                                         buff.Coefficient3;
                    if (buff.ApdAtk)
                    {
                        attrAtk += GetTemp(atkHeroTemp, coefficient1, buff.Percentage);
                    }
                    if (buff.ApdDef)
                    {
                        attrDef += GetTemp(defHeroTemp, coefficient1, buff.Percentage);
                    }
                    if (buff.ApdHp)
                    {
                        attrHpmax += GetTemp(hpmaxHeroTemp, coefficient1, buff.Percentage);
                    }
                    if (buff.ApdCrit)
                    {
                        attrCrit += GetTemp(critHeroTemp, coefficient1, buff.Percentage);
                    }
                    if (buff.ApdHit)
                    {
                        attrHit += GetTemp(hitHeroTemp, coefficient1, buff.Percentage);
                    }
                    if (buff.ApdDge)
                    {
                        attrDge += GetTemp(dgeHeroTemp, coefficient1, buff.Percentage);
                    }
                }
                if (cfgTemp2.BufferID2 != 0)
                {
                    var b = ConfigManager.GetConfig<BuffConfigItem>(cfgTemp2.BufferID2);
                    var coefficient1 = Mathf.Pow((b.Coefficient1), 2) + b.Coefficient2 * (int)m_data.BattleData.SmallSkillLv2 +
                                         b.Coefficient3;
                    if (b.ApdAtk)
                    {
                        attrAtk += GetTemp(atkHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdDef)
                    {
                        attrDef += GetTemp(defHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdHp)
                    {
                        attrHpmax += GetTemp(hpmaxHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdCrit)
                    {
                        attrCrit += GetTemp(critHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdHit)
                    {
                        attrHit += GetTemp(hitHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdDge)
                    {
                        attrDge += GetTemp(dgeHeroTemp, coefficient1, b.Percentage);
                    }
                }
                if (cfgTemp2.BufferID3 != 0)
                {
                    var b = ConfigManager.GetConfig<BuffConfigItem>(cfgTemp2.BufferID3);
                    var coefficient1 = Mathf.Pow((b.Coefficient1), 2) + b.Coefficient2 * (int)m_data.BattleData.SmallSkillLv2 +
                                         b.Coefficient3;
                    if (b.ApdAtk)
                    {
                        attrAtk += GetTemp(atkHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdDef)
                    {
                        attrDef += GetTemp(defHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdHp)
                    {
                        attrHpmax += GetTemp(hpmaxHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdCrit)
                    {
                        attrCrit += GetTemp(critHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdHit)
                    {
                        attrHit += GetTemp(hitHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdDge)
                    {
                        attrDge += GetTemp(dgeHeroTemp, coefficient1, b.Percentage);
                    }
                }
            }
        }
        // The first small skill counts from quality 2 up, with the same three-buff pattern but
        // scaled by SmallSkillLvl.
        if ((int)m_data.BattleData.Quality >= 2)
        {
            var cfgTemp = ConfigManager.GetConfig<SkillConfigItem>(cfg.LitSkillID);
            if (cfgTemp.SkillType == "2")
            {
                if (cfgTemp.BufferID != 0)
                {
                    var buff = ConfigManager.GetConfig<BuffConfigItem>(cfgTemp.BufferID);
                    var coefficient1 = Mathf.Pow((buff.Coefficient1), 2) + buff.Coefficient2 * (int)m_data.BattleData.SmallSkillLvl +
                                         buff.Coefficient3;
                    if (buff.ApdAtk)
                    {
                        attrAtk += GetTemp(atkHeroTemp, coefficient1, buff.Percentage);
                    }
                    if (buff.ApdDef)
                    {
                        attrDef += GetTemp(defHeroTemp, coefficient1, buff.Percentage);
                    }
                    if (buff.ApdHp)
                    {
                        attrHpmax += GetTemp(hpmaxHeroTemp, coefficient1, buff.Percentage);
                    }
                    if (buff.ApdCrit)
                    {
                        attrCrit += GetTemp(critHeroTemp, coefficient1, buff.Percentage);
                    }
                    if (buff.ApdHit)
                    {
                        attrHit += GetTemp(hitHeroTemp, coefficient1, buff.Percentage);
                    }
                    if (buff.ApdDge)
                    {
                        attrDge += GetTemp(dgeHeroTemp, coefficient1, buff.Percentage);
                    }
                }
                if (cfgTemp.BufferID2 != 0)
                {
                    var b = ConfigManager.GetConfig<BuffConfigItem>(cfgTemp.BufferID2);
                    var coefficient1 = Mathf.Pow((b.Coefficient1), 2) + b.Coefficient2 * (int)m_data.BattleData.SmallSkillLvl +
                                         b.Coefficient3;
                    if (b.ApdAtk)
                    {
                        attrAtk += GetTemp(atkHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdDef)
                    {
                        attrDef += GetTemp(defHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdHp)
                    {
                        attrHpmax += GetTemp(hpmaxHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdCrit)
                    {
                        attrCrit += GetTemp(critHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdHit)
                    {
                        attrHit += GetTemp(hitHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdDge)
                    {
                        attrDge += GetTemp(dgeHeroTemp, coefficient1, b.Percentage);
                    }
                }
                if (cfgTemp.BufferID3 != 0)
                {
                    var b = ConfigManager.GetConfig<BuffConfigItem>(cfgTemp.BufferID3);
                    var coefficient1 = Mathf.Pow((b.Coefficient1), 2) + b.Coefficient2 * (int)m_data.BattleData.SmallSkillLvl +
                                         b.Coefficient3;
                    if (b.ApdAtk)
                    {
                        attrAtk += GetTemp(atkHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdDef)
                    {
                        attrDef += GetTemp(defHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdHp)
                    {
                        attrHpmax += GetTemp(hpmaxHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdCrit)
                    {
                        attrCrit += GetTemp(critHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdHit)
                    {
                        attrHit += GetTemp(hitHeroTemp, coefficient1, b.Percentage);
                    }
                    if (b.ApdDge)
                    {
                        attrDge += GetTemp(dgeHeroTemp, coefficient1, b.Percentage);
                    }
                }
            }
        }

        // Each result is roughly the buff sum, because base plus bonus already add up to the
        // battle value apart from truncation.
        var atk = GetMinus(atkHeroTemp, attrAtk, Lab_atk1.text, Lab_atk2.text);
        var def = GetMinus(defHeroTemp, attrDef, Lab_def1.text, Lab_def2.text);
        var hpmax = GetMinus(hpmaxHeroTemp, attrHpmax, Lab_hp1.text, Lab_hp2.text);
        var hit = GetMinus(hitHeroTemp, attrHit, Lab_hit1.text, Lab_hit2.text);
        var dge = GetMinus(dgeHeroTemp, attrDge, Lab_dge1.text, Lab_dge2.text);
        var crit = GetMinus(critHeroTemp, attrCrit, Lab_crt1.text, Lab_crt2.text);


        //把加上buff的值附上去
        SetLab2(Lab_atk2, atk);
        SetLab2(Lab_def2, def);
        SetLab2(Lab_hp2, hpmax);
        SetLab2(Lab_hit2, hit);
        SetLab2(Lab_dge2, dge);
        SetLab2(Lab_crt2, crit);
    }

    /// <summary>
    /// Returns aa + bb minus the parsed labels; with Atk 500, buff 25, base "420" and bonus "80" it
    /// gives 25, and with an empty bonus only the base is subtracted. str1 must hold an integer.
    /// </summary>
    private float GetMinus(float aa, float bb, string str1, string str2)
    {
        return string.IsNullOrEmpty(str2) ? aa + bb - int.Parse(str1) : (aa + bb) - (int.Parse(str1) + int.Parse(str2));
    }

    /// <summary>
    /// Adds the buff part to the bonus label, then wraps a positive result in green markup with a
    /// plus sign or clears it: "80" plus 25 becomes "[00FF00]+105[-]", and an empty label with 0
    /// stays empty.
    /// </summary>
    private void SetLab2(UILabel lab, float minus)
    {
        lab.text = string.IsNullOrEmpty(lab.text) ? ((int)minus).ToString() : ((int)(float.Parse(lab.text) + minus)).ToString();
        lab.text = int.Parse(lab.text) > 0 ? "[00FF00]" + "+" + lab.text + "[-]" : string.Empty;
    }

    /// <summary>
    /// With the percent flag the coefficient is a percentage of the base, e.g. base 500 and 17 give
    /// 85; without it the coefficient itself is the flat amount.
    /// </summary>
    private float GetTemp(float jichu, float xishu, bool prefect)
    {
        return prefect ? jichu * xishu / 100 : xishu;
    }

    //得到升到下一星級所需的碎片數
    public static int GetNextStarPieces(int starLevel)
    {
        return starLevel < SPiecesStar.Length ? SPiecesStar[starLevel] : 999;
    }

    /// <summary>
    /// Per-star piece costs; index 0 is never reached by callers that pass the current star plus
    /// one.
    /// </summary>
    private static readonly int[] SPiecesStar = new int[] { 0, 10, 30, 110, 180, 350 };


    /// <summary>
    /// Sums GetAtr of every equipment value; a null collection gives an empty AttributeData, which
    /// ShuaxinShuxing treats as no equipment.
    /// </summary>
    private AttributeData GetAllEquipAttribute(GameData.RedHeroData container)
    {
        AttributeData attrdata = new AttributeData();
        if (container.EquipmentDatas != null)
        {
            foreach (var item in container.EquipmentDatas)
            {
                var m_Equip = item.Value;
                attrdata.AddValue(m_Equip.GetAtr());
            }
        }
        return attrdata;
    }
    #endregion


    /// <summary>
    /// At five stars it only shows a message. With enough pieces it spawns UpPrefab, disables the
    /// clicked collider so the request cannot be repeated, lights Shengxing at the current star and
    /// sends the request two seconds later through Invoke.
    /// </summary>
    public void OnClickUpStar(GameObject sender)
    {
        if ((int)m_data.BattleData.StarLevel >= 5)
        {
            GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
            ui.ShowWord("武将星级已满", new Vector3(0f, 140f, 0f), new Vector3(0f, 200f, 0f), Color.green);
            return;
        }
        Debug.Log("升星");
        var num = PlayerData.GetCountByCfgID(m_data.BattleData.GeneralID);
        var cost = GetNextStarPieces((int)m_data.BattleData.StarLevel + 1);
        if (num >= cost)
        {
            GameObject mPartObj = (GameObject)Instantiate(UpPrefab);
            mPartObj.transform.parent = avatar.transform;
            mPartObj.transform.localScale = Vector3.zero;
            mPartObj.transform.localPosition = new Vector3(-230f, -11f, 0f);

            sender.collider.enabled = false;
            Shengxing[(int)m_data.BattleData.StarLevel].SetActive(true);
            // Invoke finds the method by the string "Showeff", so renaming that method would
            // silently stop the request.
            Invoke("Showeff", 2);
        }
        else
        {
            GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
            ui.ShowWord("未满足升星条件", new Vector3(0f, 140f, 0f), new Vector3(0f, 200f, 0f), Color.green);
        }
    }

    private void Showeff()
    {

        StartCoroutine(m_net.HeroStarUpgrade(OnHeroStarUpgradeRes, m_data.BattleData.GeneralID.ToString()));
    }

    /// <summary>
    /// Looks the hero up again in PlayerData by the id in the reply and captures its old battle
    /// data before ChangeHero. It then deducts pieces, points m_data at that hero and refreshes.
    /// All six stat differences are scheduled at 0.5 s steps up to 3 s, whatever their sign.
    /// </summary>
    void OnHeroStarUpgradeRes(HeroRes obj)
    {
        DestroySoftBoot_3();
        SerRedHeroData resData = obj.general;
        var data = PlayerData.GetRedHero(obj.general.general_id);
        var OldData = data.BattleData;

        PlayerData.ChangeHero(data, new RedHeroBattleData(resData));

        StartCoroutine(PlayWinAnim());

        // The new star level from the reply picks the cost, e.g. reaching star 3 deducts 110
        // pieces.
        int cost = GetNextStarPieces(obj.general.star_level);
        PlayerData.SubtractHeroSomePiece(obj.general.general_id, cost);

        m_data = data;

        SetShuxingInfo();

        GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
        ui.ShowWord("武将升星成功", new Vector3(0f, 140f, 0f), new Vector3(0f, 200f, 0f), Color.green);
        ui.ShowEft("UI_jiemian_eff_0005", new Vector3(-210f, 0f, -450f));


        int hpMax = resData.hp_max - (int)OldData.HpMax;
        int atk = resData.attack_max - (int)OldData.Atk;
        int def = resData.defense - (int)OldData.Def;
        double dodge = resData.dodge - (float)OldData.Dge;
        double crit = resData.crit - (float)OldData.Crit;
        double agile = resData.agile - (float)OldData.Hit;

        // Re-enabling Start here undoes the collider lock set in OnClickUpStar.
        Start.collider.enabled = true;
        float del = 0.5f;
        StartCoroutine(Fuzi(del, "血量+", Mathf.CeilToInt(hpMax).ToString()));

        del += 0.5f;
        StartCoroutine(Fuzi(del, "攻击+", Mathf.CeilToInt(atk).ToString()));

        del += 0.5f;
        StartCoroutine(Fuzi(del, "防御+", Mathf.CeilToInt(def).ToString()));

        del += 0.5f;
        StartCoroutine(Fuzi(del, "躲闪+", Mathf.CeilToInt((float)dodge).ToString()));

        del += 0.5f;
        StartCoroutine(Fuzi(del, "暴击+", Mathf.CeilToInt((float)crit).ToString()));

        del += 0.5f;
        StartCoroutine(Fuzi(del, "命中+", Mathf.CeilToInt((float)agile).ToString()));
        Lab_power.text = m_data.FightPower.ToString();
        CheckRedPoint1();

        ui.ShowHeroUpStarDesTip(obj);
    }

    /// <summary>
    /// Yields a WaitForSeconds of waitTime and then ends.
    /// </summary>
    IEnumerator Fuzi(float waitTime, string str1, string num)
    {

        yield return new WaitForSeconds(waitTime);
    }

    //升星 flytxtstr
    private void ShowHeroUpStarDesTip(HeroRes obj)
    {
        GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
        ui.ShowHeroUpStarDesTip(obj);
       
    }


    #region 武将技能
    //显示技能信息
    private void ShowHeroSkill()
    {
        var data = m_data.ModelData;
        ShowBigSkillData(data.BigSkillID, m_spskillicon1, m_lbskillname1, m_lbskilldes1);
        ShowLitSkillData(data.LitSkillID, m_spskillicon2, m_lbskillname2, m_lbskilldes2);
        ShowLit2SkillData(data.LitSkillID2, m_spskillicon3, m_lbskillname3, m_lbskilldes3);

        var temp = m_data.BattleData;
        m_lbskilllv1.text = temp.BigSkillLvl + "级";
        m_lbskilllv2.text = temp.SmallSkillLvl + "级";
        m_lbskilllv3.text = temp.SmallSkillLv2 + "级";

        int skillCost1 = (int)(0.3f * Mathf.Pow(temp.BigSkillLvl, 3) + 20 * (int)temp.BigSkillLvl + 80);
        int skillCost2 = (int)(0.3f * Mathf.Pow(temp.SmallSkillLvl, 3) + 20 * (int)temp.SmallSkillLvl + 80);
        int skillCost3 = (int)(0.3f * Mathf.Pow(temp.SmallSkillLv2, 3) + 20 * (int)temp.SmallSkillLv2 + 80);

        m_lbskillgold1.text = PlayerData.RoleData.gold >= skillCost1
            ? "[00FF00]" + skillCost1 + "[-]"
            : "[FF0000]" + skillCost1 + "[-]";
        m_lbskillgold2.text = PlayerData.RoleData.gold >= skillCost2
             ? "[00FF00]" + skillCost2 + "[-]"
             : "[FF0000]" + skillCost2 + "[-]";
        m_lbskillgold3.text = PlayerData.RoleData.gold >= skillCost3
             ? "[00FF00]" + skillCost3 + "[-]"
             : "[FF0000]" + skillCost3 + "[-]";
        //升级按钮
        m_spskillUp1.spriteName = (int)temp.BigSkillLvl < (int)temp.Level ? "22" : "23";
        m_spskillUp2.spriteName = (int)temp.SmallSkillLvl < (int)temp.Level ? "22" : "23";
        m_spskillUp3.spriteName = (int)temp.SmallSkillLv2 < (int)temp.Level ? "22" : "23";
        M_heroSkillSet.SetSkillShow((int)m_data.BattleData.Quality);
    }


    //显示技能1的数据
    private void ShowBigSkillData(int skillid, UISprite icon, UILabel skillname, UILabel skilldes)
    {
        //获得技能等级
        var skilllvl = m_data.BattleData.BigSkillLvl;

        var tempColor = icon.color;
        tempColor.a = 1;
        icon.color = tempColor;
        icon.spriteName = skillid.ToString();
        var skill = ConfigManager.GetConfig<SkillConfigItem>(skillid);
        if (skill == null)
        {
            return;
        }
        skilldes.text = skill.Des;
        if (skill.BufferID != 0)
        {
            var b = ConfigManager.GetConfig<BuffConfigItem>(skill.BufferID);
            var val = Mathf.Pow(b.Coefficient1, 2f) * (int)skilllvl + b.Coefficient2 * (int)skilllvl + b.Coefficient3;
            val = Mathf.Abs((int)val);
            skilldes.text = skilldes.text.Replace("#", val.ToString());
        }
        if (skill.BufferID2 != 0)
        {
            var b = ConfigManager.GetConfig<BuffConfigItem>(skill.BufferID2);
            var val = Mathf.Pow(b.Coefficient1, 2f) * (int)skilllvl + b.Coefficient2 * (int)skilllvl + b.Coefficient3;
            val = Mathf.Abs((int)val);
            skilldes.text = skilldes.text.Replace("&", val.ToString());
        }

        var temp = Mathf.Pow(skill.HurtCoefficient1, 2f) * (int)skilllvl + skill.HurtCoefficient2 * (int)skilllvl + skill.HurtCoefficient3;
        temp = Mathf.Abs((int)temp);
        skilldes.text = skilldes.text.Replace("@", temp.ToString());
        skillname.text = skill.SkillName;
    }

    //显示技能2的数据
    private void ShowLitSkillData(int skillid, UISprite icon, UILabel skillname, UILabel skilldes)
    {
        //获得技能等级
        var skilllvl = m_data.BattleData.SmallSkillLvl;

        var tempColor = icon.color;
        tempColor.a = 1;
        icon.color = tempColor;
        icon.spriteName = skillid.ToString();
        float val = 0;
        float val2 = 0;
        var skill = ConfigManager.GetConfig<SkillConfigItem>(skillid);
        if (skill == null)
        {
            return;
        }
        if (skill.BufferID != 0)
        {
            var b = ConfigManager.GetConfig<BuffConfigItem>(skill.BufferID);
            val = b.Coefficient1 * b.Coefficient1 * (int)skilllvl + b.Coefficient2 * (int)skilllvl + b.Coefficient3;
            val = (int)val;
            val = Mathf.Abs(val);
        }
        if (skill.BufferID2 != 0)
        {
            var b = ConfigManager.GetConfig<BuffConfigItem>(skill.BufferID2);
            val2 = b.Coefficient1 * b.Coefficient1 * (int)skilllvl + b.Coefficient2 * (int)skilllvl + b.Coefficient3;
            val2 = (int)val2;
            val2 = Mathf.Abs(val2);
        }
        var temp = skill.HurtCoefficient1 * skill.HurtCoefficient1 * (int)skilllvl + skill.HurtCoefficient2 * (int)skilllvl + skill.HurtCoefficient3;
        temp = (int)temp;
        temp = Mathf.Abs((int)temp);

        skillname.text = skill.SkillName;
        skilldes.text = skill.Des;
        skilldes.text = skilldes.text.Replace("@", temp.ToString());
        skilldes.text = skilldes.text.Replace("#", val.ToString());
        skilldes.text = skilldes.text.Replace("&", val2.ToString());
    }

    //显示技能3的数据
    private void ShowLit2SkillData(int skillid, UISprite icon, UILabel skillname, UILabel skilldes)
    {
        //获得技能等级
        var skilllvl = m_data.BattleData.SmallSkillLv2;
        var tempColor = icon.color;
        tempColor.a = 1;
        icon.color = tempColor;
        icon.spriteName = skillid.ToString();
        float val = 0;
        float val2 = 0;
        var skill = ConfigManager.GetConfig<SkillConfigItem>(skillid);
        if (skill == null)
        {
            return;
        }
        if (skill.BufferID != 0)
        {
            var b = ConfigManager.GetConfig<BuffConfigItem>(skill.BufferID);
            val = b.Coefficient1 * b.Coefficient1 * (int)skilllvl + b.Coefficient2 * (int)skilllvl + b.Coefficient3;
            val = (int)val;
            val = Mathf.Abs(val);
        }
        if (skill.BufferID2 != 0)
        {
            var b = ConfigManager.GetConfig<BuffConfigItem>(skill.BufferID2);
            val2 = b.Coefficient1 * b.Coefficient1 * (int)skilllvl + b.Coefficient2 * (int)skilllvl + b.Coefficient3;
            val2 = (int)val2;
            val2 = Mathf.Abs(val2);
        }
        var temp = skill.HurtCoefficient1 * skill.HurtCoefficient1 * (int)skilllvl + skill.HurtCoefficient2 * (int)skilllvl + skill.HurtCoefficient3;
        temp = (int)temp;
        temp = Mathf.Abs((int)temp);
        skillname.text = skill.SkillName;
        skilldes.text = skill.Des;
        skilldes.text = skilldes.text.Replace("@", temp.ToString());
        skilldes.text = skilldes.text.Replace("#", val.ToString());
        skilldes.text = skilldes.text.Replace("&", val2.ToString());
    }

    /// <summary>
    /// Picks the skill by the parent object's name; names other than skill1, skill2 and skill3 do
    /// nothing.
    /// </summary>
    public void OnClickSkillIcon(GameObject sender)
    {
        switch (sender.transform.parent.name)
        {
            case "skill1":
                GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
                ui.ShowSkillTip(m_data, 1);
                break;
            case "skill2":
                GameUIManager ui1 = AppRoot.GetInstance<GameUIManager>();
                ui1.ShowSkillTip(m_data, 2);
                break;
            case "skill3":
                GameUIManager ui2 = AppRoot.GetInstance<GameUIManager>();
                ui2.ShowSkillTip(m_data, 3);
                break;
        }
    }

    /// <summary>
    /// The skill1 button is checked on its parent and the other two on their grandparent, so the
    /// hierarchy depth of the buttons must match these lookups.
    /// </summary>
    public void OnClickSkillUpBtn(GameObject sender)
    {
        if (sender.transform.parent.name == "skill1")
        {
            UpSkillFun(1);
        }
        else if (sender.transform.parent.parent.name == "skill2")
        {
            UpSkillFun(2);
        }
        else if (sender.transform.parent.parent.name == "skill3")
        {
            UpSkillFun(3);
        }
    }
    /// <summary>
    /// A skill can be upgraded only while its level is below the hero level; otherwise a message
    /// shows. In either case it then asks the TownControl on the root object "/home" to re-check
    /// buildings, so that object must exist.
    /// </summary>
    private void UpSkillFun(int choose)
    {
        if (choose == 1)
        {
            if ((int)m_data.BattleData.BigSkillLvl < (int)m_data.BattleData.Level)
            {
                StartCoroutine(m_net.HeroSkillUpgrade(OnHeroSkill1UpgradeRes, m_data.BattleData.GeneralID.ToString(), m_data.ModelData.BigSkillID.ToString()));
            }
            else
            {
                GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
                ui.ShowWord("技能等级最多与武将等级持平", new Vector3(0f, 140f, 0f), new Vector3(0f, 200f, 0f), Color.green);
            }
        }
        else if (choose == 2)
        {
            if ((int)m_data.BattleData.SmallSkillLvl < (int)m_data.BattleData.Level)
            {
                StartCoroutine(m_net.HeroSkillUpgrade(OnHeroSkill2UpgradeRes, m_data.BattleData.GeneralID.ToString(), m_data.ModelData.LitSkillID.ToString()));
            }
            else
            {
                GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
                ui.ShowWord("技能等级最多与武将等级持平", new Vector3(0f, 140f, 0f), new Vector3(0f, 200f, 0f), Color.green);
            }
        }
        else if (choose == 3)
        {
            if ((int)m_data.BattleData.SmallSkillLv2 < (int)m_data.BattleData.Level)
            {
                StartCoroutine(m_net.HeroSkillUpgrade(OnHeroSkill3UpgradeRes, m_data.BattleData.GeneralID.ToString(), m_data.ModelData.LitSkillID2.ToString()));
            }
            else
            {
                GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
                ui.ShowWord("技能等级最多与武将等级持平", new Vector3(0f, 140f, 0f), new Vector3(0f, 200f, 0f), Color.green);
            }
        }

        TownControl mTownControl = GameObject.Find("/home").GetComponent<TownControl>();
        mTownControl.CheckBuildCanUp();
    }


    //大技能
    private void OnHeroSkill1UpgradeRes(SkillUpRes obj)
    {
        GameObject mPartObj = (GameObject)Instantiate(SkillUpEff);
        mPartObj.transform.parent = avatar.transform;
        mPartObj.transform.localScale = Vector3.zero;
        mPartObj.transform.localPosition = new Vector3(-230f, -11f, 0f);
        //删除攻击提示
        DestroySoftBoot_2();
        //如果不是胜利动画执行升级动画
        if (!m_isVictory11Ing)
        {
            StartCoroutine(PlayWinAnim());
        }

        PlayerData.RoleData.gold = obj.gold;
        m_data.BattleData.BigSkillLvl += 1;
        PlayerData.ChangeHero();//更改等级 刷新页面(技能上部的等级刷新)
        ShowHeroSkill();//刷新技能等级
        GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
        ui.ShowWord("技能升级成功", new Vector3(210f, 140f, 0f), new Vector3(210f, 200f, 0f), Color.green);
        CheckRedPoint2();
    }
    //小技能
    private void OnHeroSkill2UpgradeRes(SkillUpRes obj)
    {
        GameObject mPartObj = (GameObject)Instantiate(SkillUpEff);
        mPartObj.transform.parent = avatar.transform;
        mPartObj.transform.localScale = Vector3.zero;
        mPartObj.transform.localPosition = new Vector3(-230f, -11f, 0f);
        //删除攻击提示
        DestroySoftBoot_2();
        //如果不是胜利动画执行升级动画
        if (!m_isVictory11Ing)
        {
            StartCoroutine(PlayWinAnim());
        }


        PlayerData.RoleData.gold = obj.gold;
        m_data.BattleData.SmallSkillLvl += 1;
        PlayerData.ChangeHero();//更改等级 刷新页面(技能上部的等级刷新)
        ShowHeroSkill();//刷新技能等级
        GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
        ui.ShowWord("技能升级成功", new Vector3(210f, 140f, 0f), new Vector3(210f, 200f, 0f), Color.green);
        CheckRedPoint2();

        ShuaxinShuxing();
    }
    //共鸣技能
    private void OnHeroSkill3UpgradeRes(SkillUpRes obj)
    {
        GameObject mPartObj = (GameObject)Instantiate(SkillUpEff);
        mPartObj.transform.parent = avatar.transform;
        mPartObj.transform.localScale = Vector3.zero;
        mPartObj.transform.localPosition = new Vector3(-230f, -11f, 0f);
        //删除攻击提示
        DestroySoftBoot_2();
        //如果不是胜利动画执行升级动画
        if (!m_isVictory11Ing)
        {
            StartCoroutine(PlayWinAnim());
        }

        PlayerData.RoleData.gold = obj.gold;
        m_data.BattleData.SmallSkillLv2 += 1;
        PlayerData.ChangeHero();//更改等级 刷新页面(技能上部的等级刷新)
        ShowHeroSkill();//刷新技能等级
        GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
        ui.ShowWord("技能升级成功", new Vector3(210f, 140f, 0f), new Vector3(210f, 200f, 0f), Color.green);
        CheckRedPoint2();

        ShuaxinShuxing();
    }
    #endregion

    /// <summary>
    /// Loads the image from Resources at "WeaponImage/" plus GeneralID and reads the level row
    /// keyed by WeaponLevel as stored. Needed exp is 3 L² + 30 L + 96: level 2 needs 168, so 84 exp
    /// fills half the bar. needExp is a float, so the fill uses float division.
    /// </summary>
    private void UpdateShenqiInfo()
    {
        var texture = Resources.Load("WeaponImage/" + m_data.BattleData.GeneralID);
        Spr_wuqi.enabled = true;
        Spr_wuqi.mainTexture = texture as Texture2D;
        var cfg = ConfigManager.GetConfig<ModelConfigItem>(m_data.BattleData.GeneralID);
        //神器
        var cfg1 = ConfigManager.GetConfig<HeroEquipLevelConfigItem>((int)m_data.BattleData.WeaponLevel);
        if (cfg1 == null)
        {
            Lab_wuqiAtk.text = "0";
            Lab_wuqiDef.text = "0";
            Lab_wuqiHp.text = "0";
            Lab_wuqiCrt.text = "0";
            Lab_wuqiHit.text = "0";
            Lab_wuqiDge.text = "0";
        }
        else
        {
            Lab_wuqiAtk.text = "" + cfg.HeAtk * cfg1.Atk;
            Lab_wuqiDef.text = "" + cfg.HeDef * cfg1.Def;
            Lab_wuqiHp.text = "" + cfg.HeHp * cfg1.HP;
            Lab_wuqiCrt.text = "" + cfg.HeCrit * cfg1.Crit;
            Lab_wuqiHit.text = "" + cfg.HeHit * cfg1.Hit;
            Lab_wuqiDge.text = "" + cfg.HeDge * cfg1.Dge;
        }
        Lab_wuqiName_lv.text = cfg.HeName + "  LV.  " + m_data.BattleData.WeaponLevel;

        UpdateWuqiStar((int)m_data.BattleData.WeaponLevel);

        var exp = m_data.BattleData.WeaponExp;
        var needExp = 3 * Mathf.Pow((int)m_data.BattleData.WeaponLevel, 2) + 30 * (int)m_data.BattleData.WeaponLevel + 96;
        Spr_wuqiExpBar.fillAmount = (int)exp / needExp;
        Lab_wuqiExp.text = exp + "/" + ((int)needExp).ToString();
    }

    /// <summary>
    /// Each star covers two levels. An even level shows L/2 stars with sprite "27"; an odd level
    /// shows ceil(L/2) stars with the last one as "28". Level 5 shows stars 0 and 1 as "27" and
    /// star 2 as "28"; levels above 10 still show five.
    /// </summary>
    private void UpdateWuqiStar(int wuqiLevel)
    {
        for (var i = 0; i < 5; i++)
        {
            if (wuqiLevel % 2 == 0)
            {
                var tempStar = Trs_wuqiStar.GetChild(i).GetComponent<UISprite>();
                if (wuqiLevel / 2 > i)
                {
                    tempStar.enabled = true;
                    tempStar.spriteName = "27";
                }
                else
                {
                    tempStar.enabled = false;
                }

            }
            else
            {
                var tempStar = Trs_wuqiStar.GetChild(i).GetComponent<UISprite>();
                if (Mathf.CeilToInt(wuqiLevel / 2f) > i)
                {
                    tempStar.enabled = true;
                    tempStar.spriteName = Mathf.CeilToInt(wuqiLevel / 2f) > i + 1 ? "27" : "28";
                }
                else
                {
                    tempStar.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Opens the smelt UI only while the artifact level is below the hero level.
    /// </summary>
    public void OnSmeltBtnClick()
    {
        GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
        if ((int)m_data.BattleData.WeaponLevel < (int)m_data.BattleData.Level)
        {
            ui.ShowSmeltUi(m_data);
        }
        else
        {
            ui.ShowWord("神器等级不能超过武将等级！", new Vector3(100f, 140f, 0f), new Vector3(100f, 160f, 0f), Color.red);
        }
    }
    /// <summary>
    /// Waits a frame at a time while another load runs, then creates the model and switches it to
    /// the idle animation.
    /// </summary>
    IEnumerator ShowAvatar(string mname)
    {
        while (m_creating)
            yield return 1;
        m_creating = true;
        yield return StartCoroutine(Avatar.CreateModel(mname, true));
        Avatar.PlayAni(EmAnimation.Idle12);
        m_creating = false;
    }

    /// <summary>
    /// PlayAni returns the clip length, which is used as the wait before going back to idle.
    /// </summary>
    IEnumerator PlayWinAnim()
    {
        m_isVictory11Ing = true;
        float delay = Avatar.PlayAni(EmAnimation.Victory11.ToString().ToLower());
        yield return new WaitForSeconds(delay);
        m_isVictory11Ing = false;
        Avatar.PlayAni(EmAnimation.Idle12);
    }

    /// <summary>
    /// Values 0 to 2 match the child index in M_list, the pair position in Spr_topLab and the
    /// checkbox names "0" to "2".
    /// </summary>
    enum PanelType
    {
        Shuxing,
        Jineng,
        Shenqi,
    }
    /// <summary>
    /// 初始化
    /// </summary>
    internal override void Awake()
    {
        base.Awake();
        m_net = AppRoot.GetInstance<NetworkManager>();
        m_functype = EmMainUIBtnFuncType.HeroUI;
    }

    /// <summary>
    /// Re-checks hero red points only when opened from MainUI, always hands m_save back to
    /// ShowHeroUIAgain, and calls the base close last.
    /// </summary>
    protected override void OnClose()
    {
        DestroySoftBoot_3();
        if (m_functype == EmMainUIBtnFuncType.MainUI)
        {
            var red = AppRoot.GetInstance<RedPointManager>();
            red.CheckHeroRed();

        }

        GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
        ui.ShowHeroUIAgain(m_save);

        base.OnClose();
    }

    /// <summary>
    /// Closes through the base only, skipping the red point check and the reopen call made by
    /// OnClose.
    /// </summary>
    public void OnClose2()
    {

        base.OnClose();
    }
    private PanelType m_ftype;
    /// <summary>
    /// Unchecked events are ignored, so a tab change acts once on the newly checked box; an unknown
    /// name keeps the previous tab but still refreshes it.
    /// </summary>
    internal void OnOperationSelect(UICheckbox sender)
    {
        if (!sender.isChecked)
            return;
        switch (sender.name)
        {
            case "0":
                m_ftype = PanelType.Shuxing;
                break;
            case "1":
                m_ftype = PanelType.Jineng;
                break;
            case "2":
                m_ftype = PanelType.Shenqi;
                break;
        }
        ShowPanel();
    }

    /// <summary>
    /// Shows exactly one of the two partner views by checkbox name.
    /// </summary>
    internal void OnOperationSelect2(UICheckbox sender)
    {
        if (!sender.isChecked)
            return;
        switch (sender.name)
        {
            case "0":
                Partner[0].SetActive(true);
                Partner[1].SetActive(false);
                break;
            case "1":
                Partner[0].SetActive(false);
                Partner[1].SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Hides the base ShowPanel with new. The skill guide appears only when its SSoftBoot key is
    /// absent, the hero is level 2 or higher, the big skill is below the hero level and no guide
    /// child already exists.
    /// </summary>
    private new void ShowPanel()
    {
        SetVisible(m_ftype);
        switch (m_ftype)
        {
            case PanelType.Shuxing:
                CheckTexiao_Up();
                break;
            case PanelType.Jineng:
                DestroySoftBoot_3();
                Tx_jinjie_upStar[1].SetActive(false);
                ShowHeroSkill();
                if (!SSoftBoot.HasKey("SoftBoot_skill") && (int)m_data.BattleData.Level >= 2 && (int)m_data.BattleData.BigSkillLvl < (int)m_data.BattleData.Level)
                {
                    var go = M_list.GetChild(1);
                    var goS = go.FindChild("SoftBoot_skill");
                    if (goS == null)
                    {
                        var yinc = new List<float> { 0, 0, 200, 155, 110, 200 };
                        GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
                        ui.ShowSoftBootPanel2("SoftBoot_skill", "武将升级时别忘了升级武将技能", go, yinc, "Guide", 1, "up");
                    }
                }
                break;
            case PanelType.Shenqi:
                DestroySoftBoot_3();
                Tx_jinjie_upStar[1].SetActive(false);
                UpdateShenqiInfo();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private SoftBootPanel mSoftBootSkill = null;
    /// <summary>
    /// Destroys the skill guide under tab 1 and records its SSoftBoot key, so ShowPanel never
    /// creates it again.
    /// </summary>
    private void DestroySoftBoot_2()
    {
        if (ObjectHelp.GetChildComponent<SoftBootPanel>(M_list.GetChild(1), "SoftBoot_skill") != null)
        {
            mSoftBootSkill = ObjectHelp.GetChildComponent<SoftBootPanel>(M_list.GetChild(1), "SoftBoot_skill");
            Destroy(mSoftBootSkill.gameObject);

            if (!SSoftBoot.HasKey("SoftBoot_skill"))
            {
                SSoftBoot.SetInt("SoftBoot_skill", 1);
            }

        }
    }

    private void DestroySoftBoot_3()
    {

    }
    #region jingjie
    //猛将界面切换
    public UISprite[] Spr_topLab;
    /// <summary>
    /// For each tab i, Spr_topLab[2i] is on when selected and Spr_topLab[2i+1] when not: selecting
    /// tab 1 turns on indices 1, 2 and 5.
    /// </summary>
    private void SetVisible(PanelType childType)
    {
        for (int i = 0; i < 3; i++)
        {
            var go = M_list.GetChild(i);
            if (i == (int)childType)
            {
                go.gameObject.SetActive(true);
                Spr_topLab[i * 2].enabled = true;
                Spr_topLab[i * 2 + 1].enabled = false;
            }
            else
            {
                go.gameObject.SetActive(false);
                Spr_topLab[i * 2].enabled = false;
                Spr_topLab[i * 2 + 1].enabled = true;
            }
        }
    }
    /// <summary>
    /// 装备规则
    /// 1:如果所有装备可穿,才可进阶
    /// 2:如果6个身上装备可穿才可一键装备
    /// </summary>

    private void OneClickWear() //一键装备
    {
        // Only slots whose state sprite is enabled and named "14" are considered; for each, the
        // bag prop for that slot's config equipment adds its index to a comma list such as
        // "3,7,12". If nothing is collected a message shows and no request is sent.
        m_oneKeyIndex = string.Empty;
        //先查询武将身上6件装备
        for (var i = 0; i < 6; i++)
        {
            //判断身上是否有装备
            if (!Hv_equip[i].Spr_state.enabled || Hv_equip[i].Spr_state.spriteName != "14")
                continue;
            //获得装备的ID
            var cfg = ConfigManager.GetConfig<HeroListConfigItem>(m_data.ModelData.ID + "_" + m_data.BattleData.Quality);
            //判断装备背包是否有装备
            var container = PlayerData.GetOnePropByCfgID(GetEquipString(cfg, i));
            if (container == null)
                continue;

            if (m_oneKeyIndex == string.Empty)
            {
                m_oneKeyIndex = container.Index.ToString();
            }
            else
            {
                m_oneKeyIndex = m_oneKeyIndex + "," + container.Index;
            }

        }
        if (m_oneKeyIndex == string.Empty)
        {
            GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
            ui.ShowWord("当前没有可穿戴装备");
            return;
        }
        StartCoroutine(WaitSubmitOneWear(m_oneKeyIndex));
    }
    private bool m_submitting;
    /// <summary>
    /// m_submitting drops a second call while one request is still waiting, so only one one-key
    /// wear is in flight.
    /// </summary>
    IEnumerator WaitSubmitOneWear(string m_oneKeyIndex)
    {
        if (m_submitting)
        {
            yield break;
        }
        m_submitting = true;
        yield return StartCoroutine(m_net.WearGeneralWeaponOneKey(OnWearGeneralWeaponOneKeyRes, m_oneKeyIndex, m_data.BattleData.GeneralID.ToString()));
        m_submitting = false;
    }
    /// <summary>
    /// Shows stat gains like the single wear reply, then deletes one unit at each bag index in
    /// m_oneKeyIndex, so that field must not change between the request and this reply. Every
    /// filled slot then plays its own wear effect.
    /// </summary>
    void OnWearGeneralWeaponOneKeyRes(HeroRes obj)
    {
        var OldData = m_data.BattleData;
        AttributeStruct attributeStruct = new AttributeStruct()
        {
            HpMax = obj.general.hp_max - (int)OldData.HpMax,
            Atk = obj.general.attack_max - (int)OldData.Atk,
            Def = obj.general.defense - (int)OldData.Def,
            Hit = (float)(obj.general.agile - (float)OldData.Hit),
            Dge = (float)(obj.general.dodge - (float)OldData.Dge),
            Crit = (float)(obj.general.crit - (float)OldData.Crit),
        };
        float del = 0f;
        if (attributeStruct.HpMax > 0)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "血量+", attributeStruct.HpMax.ToString()));
        }
        if (attributeStruct.Atk > 0)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "攻击+", attributeStruct.Atk.ToString()));
        }
        if (attributeStruct.Def > 0)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "防御+", attributeStruct.Def.ToString()));
        }
        if ((int)attributeStruct.Dge > 0)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "躲闪+", ((int)attributeStruct.Dge).ToString()));
        }
        if ((int)attributeStruct.Crit > 0)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "暴击+", ((int)attributeStruct.Crit).ToString()));
        }
        if ((int)attributeStruct.Hit > 0)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "命中+", ((int)attributeStruct.Hit).ToString()));
        }
        PlayerData.ChangeHero(m_data, new RedHeroBattleData(obj.general));

        //删除数组所有下标的装备
        var index = m_oneKeyIndex.Split(',');
        foreach (var item in index)
        {
            PlayerData.DelPropByBindex(int.Parse(item), 1);
        }


        //重设装备图标
        ShuaxinShuxing();
        ShuaxinEquip();
        CheckOnejian_jinjie();
        Lab_power.text = m_data.FightPower.ToString();
        Tx_jinjie_upStar[0].SetActive(SetTx_jinjie());

        //播放一个动画
        StartCoroutine(PlayWinAnim());
        CheckRedPoint1();

        for (var i = 0; i < 6; i++)
        {
            //判断身上是否有装备
            if (!Hv_equip[i].Spr_equip.enabled)
                continue;
            Tx_equips[i].SetActive(false);
            Tx_equips[i].SetActive(true);
            Tx_equips[i].transform.localPosition = Hv_equip[i].transform.localPosition;
        }
    }


    /// <summary>
    /// Integer slot 0 to 5 maps to Equip1 to Equip6; any other value falls back to Equip1.
    /// </summary>
    private int GetEquipString(HeroListConfigItem cfg, int num)
    {
        switch (num)
        {
            case 0:
                return cfg.Equip1;
            case 1:
                return cfg.Equip2;
            case 2:
                return cfg.Equip3;
            case 3:
                return cfg.Equip4;
            case 4:
                return cfg.Equip5;
            case 5:
                return cfg.Equip6;
            default:
                return cfg.Equip1;
        }
    }

    /// <summary>
    /// 一键穿装备
    /// </summary>
    private string m_oneKeyIndex;
    /// <summary>
    /// 进阶
    /// </summary>
    public void OnClickJinjie(GameObject sender)
    {
        if (sender.GetComponent<UISprite>().spriteName == "9")
        {
            Debug.Log("进阶");
            for (var i = 0; i < 6; i++)
            {
                if (Hv_equip[i].Spr_equip.enabled)
                    continue;
                Debug.Log("进阶装备不足");
                return;
            }

            BoxCollider mCJid = Btn_onejian_jinjie.GetComponent<BoxCollider>();
            mCJid.enabled = false;
            Invoke("OpenJinjieBox", 2);

            StartCoroutine(m_net.HeroEvolve(
               OnHeroEvolveRes, m_data.BattleData.GeneralID.ToString()));
        }
        else
        {
            OneClickWear();
        }
    }

    void OpenJinjieBox() {
        Btn_onejian_jinjie.GetComponent<BoxCollider>().enabled = true;
    }

    void GuanbiTexiao() {
        Texiao_jinjie.SetActive(false);
    }


    /// <summary>
    /// Needs both the reply and the six old base values saved by OnHeroEvolveRes, read in attack,
    /// defence, HP, hit, dodge, crit order.
    /// </summary>
    void OpenUpgrandPanel()
    {
        if (m_heroRes == null || m_tempString == null)
            return;
        GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
        ui.ShowHeroUpgrandDesTip(m_heroRes,
            m_tempString[0], m_tempString[1],
            m_tempString[2], m_tempString[3], m_tempString[4], m_tempString[5]);
    }
    public GameObject Gb_jjTexiao;
    public GameObject Texiao_jinjie;
    private List<string> m_tempString;
    private HeroRes m_heroRes;
    /// <summary>
    /// Order matters: the old base labels are saved and Jiesuan reads them before ChangeHero and
    /// ShuaxinShuxing rewrite them, and EvolveEffect copies slot sprites before EquipmentDatas is
    /// cleared and the slots redrawn empty. A pending button unlock is moved to one second from
    /// now, and the evolve effect timer restarts.
    /// </summary>
    private void OnHeroEvolveRes(HeroRes obj)
    {
        Setbg_pinjie(obj.general.quality);

        if (IsInvoking("OpenJinjieBox")) {
            CancelInvoke("OpenJinjieBox");
            Invoke("OpenJinjieBox", 1f);
        }
        if (IsInvoking("GuanbiTexiao")) {
            CancelInvoke("GuanbiTexiao");
        }
        Texiao_jinjie.SetActive(false);
        Texiao_jinjie.SetActive(true);
        Invoke("GuanbiTexiao", 2f);

        if (m_tempString == null)
        {
            m_tempString = new List<string>();
        }
        else
        {
            m_tempString.Clear();
        }
        m_tempString.Add(Lab_atk1.text);
        m_tempString.Add(Lab_def1.text);
        m_tempString.Add(Lab_hp1.text);
        m_tempString.Add(Lab_hit1.text);
        m_tempString.Add(Lab_dge1.text);
        m_tempString.Add(Lab_crt1.text);


        m_heroRes = obj;
        Invoke("OpenUpgrandPanel", 1);

        Debug.Log("OnHeroEvolveRes");
        Jiesuan(obj);
        Gb_jjTexiao.SetActive(true);
        EvolveEffect();

        PlayerData.ChangeHero(m_data, new RedHeroBattleData(obj.general));

        // After evolve the hero's local equipment is emptied, so slots, attributes and the one-key
        // button show no equipment.
        m_data.EquipmentDatas.Clear();
        ShuaxinEquip();
        CheckOnejian_jinjie();

        Tx_jinjie_upStar[0].SetActive(false);

        ShuaxinShuxing();
        //播放
        StartCoroutine(Bofangdonghua());

        GameUIManager ui = AppRoot.GetInstance<GameUIManager>();

        ui.ShowEft("UI_jiemian_eff_0007", new Vector3(-210f, 0f, -450f));

        SetTx_pinjie(obj.general.quality);//进阶设置 进阶特效
        CheckRedPoint1();
        CheckRedPoint2();
        Lab_pinjie.text = "+" + obj.general.quality;
        M_heroSkillSet.SetSkillShow(obj.general.quality);
        ui.Invoke("ShowHeroUpgrand", 2f);
        ShowHeroSkill();
        // For the two general ids 4999000 and 4999001 the reply is also sent to RedPointManager by
        // message name, with no error if it has no receiver.
        if (obj.general.general_id == 4999000 || obj.general.general_id == 4999001)
        {
            var red = AppRoot.GetInstance<RedPointManager>();
            red.SendMessage("OnHeroEvolveRes", obj, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Waits for the model to be rebuilt before starting the victory animation on it.
    /// </summary>
    IEnumerator Bofangdonghua()
    {
        yield return StartCoroutine(ShowAvatar(m_data.ModelName));
        StartCoroutine(PlayWinAnim());
    }

    /// <summary>
    /// Compares the new server values with the base labels still on screen; a label "1200" and a
    /// new HP of 1350 give +150. Differences of 1 or less show as 0, and six popups are scheduled
    /// at 0.5 s steps. Each base label must still hold a plain integer.
    /// </summary>
    void Jiesuan(HeroRes obj)
    {
        int hpMax = obj.general.hp_max - int.Parse(Lab_hp1.text);
        int atk = obj.general.attack_max - int.Parse(Lab_atk1.text);
        int def = obj.general.defense - int.Parse(Lab_def1.text);
        double dodge = obj.general.dodge - int.Parse(Lab_dge1.text);
        double crit = obj.general.crit - int.Parse(Lab_crt1.text);
        double agile = obj.general.agile - int.Parse(Lab_hit1.text);

        float del = 0f;

        if (hpMax > 1)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "血量+", hpMax.ToString()));
        }
        else
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "血量+", "0"));
        }


        if (atk > 1)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "攻击+", atk.ToString()));
        }
        else
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "攻击+", "0"));
        }


        if (def > 1)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "防御+", def.ToString()));
        }
        else
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "防御+", "0"));
        }


        if ((int)dodge > 1)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "躲闪+", ((int)dodge).ToString()));
        }
        else
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "躲闪+", "0"));
        }

        if ((int)crit > 1)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "暴击+", ((int)crit).ToString()));
        }
        else
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "暴击+", "0"));
        }


        if ((int)agile > 1)
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "命中+", ((int)agile).ToString()));
        }
        else
        {
            del += 0.5f;
            StartCoroutine(Fuzi(del, "命中+", "0"));
        }

    }

    //进阶的特效显示
    private void EvolveEffect()
    {
        for (int i = 0; i < 6; i++)
        {
            Hv_Texiao[i].gameObject.SetActive(true);
            Hv_Texiao[i].GetComponent<UISprite>().spriteName = Hv_equip[i].Spr_equip.spriteName;
        }
    }
    #endregion


    /// <summary>
    /// Two partner views switched by OnOperationSelect2; ShuaxinYuanfen repositions the table only
    /// while index 0 is active.
    /// </summary>
    public GameObject[] Partner;
    /// <summary>
    /// Shows or hides the model, and returns it to idle when shown.
    /// </summary>
    public void ControlModel(bool bo)
    {
        Avatar.gameObject.SetActive(bo);
        if (bo)
        {
            Avatar.PlayAni(EmAnimation.Idle12);
        }
    }
}
