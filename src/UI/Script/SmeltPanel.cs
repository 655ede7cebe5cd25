/*
 * Popup panel that feeds up to six selected bag items into the weapon of the static M_data hero.
 * Awake and OnUIShow find labels and bars by fixed child paths and load the weapon image. InitBags
 * fills the static bag once the game and the bag data are ready. OnItemClick puts a clicked bag
 * item into the first free right slot, darkens its bag icon and records its b_index, and
 * OnRightSpiconClick reverses this. UpdateExpInfo recomputes the preview after each change.
 * OnHeroWeaponUpgradeRes applies the server result, removes the consumed items and shows the stat
 * gains.
 */
using System.Collections;
using GameData;
using LingKingLib;
using SerData;
using UnityEngine;

public class SmeltPanel : PopUIPanel
{
    public ParticleSystem ps;
    /// <summary>
    /// This field is static and shared by every instance. It must be set before the panel wakes,
    /// because Awake reads M_data.BattleData.GeneralID.
    /// </summary>
    public static RedHeroData M_data;
    private UILabel lab_exp1;
    private UILabel lab_exp2;
    private UILabel lab_gold;
    /// <summary>
    /// Set true when InitBags has finished filling the bag.
    /// </summary>
    private bool m_init;
    /// <summary>
    /// The new stats are filled by SetNewInfo after the upgrade response. Jiesuan subtracts the old
    /// stats from them.
    /// </summary>
    private float m_newAtk;
    private float m_newCrit;
    private float m_newDef;
    private float m_newDge;
    private float m_newHit;
    private float m_newHp;
    /// <summary>
    /// The old stats are filled by SetOldInfo when the smelt button is pressed with at least one
    /// slot in use.
    /// </summary>
    private float m_oldAtk;
    private float m_oldCrit;
    private float m_oldDef;
    private float m_oldDge;
    private float m_oldHit;
    private float m_oldHp;
    private bool m_equiped;
    /// <summary>
    /// The bag item selected at the moment. Clicking it a second time opens its equipment tip.
    /// </summary>
    private PropUIData m_drag;
    private StaticBagControl m_bag;
    private UISprite m_spselect;
    /// <summary>
    /// The bar scaled by the previewed experience after adding the selected items, clamped to the
    /// level requirement.
    /// </summary>
    private Transform exp_jipin;
    /// <summary>
    /// The bar scaled by the weapon's current experience.
    /// </summary>
    private Transform exp_wuqi;
    public UILabel Lab_wuqiName;
    public UITexture Spr_wuqi;
    public UISprite[] Spr_Texiao;
    /// <summary>
    /// The six right-hand slots. A slot counts as used when its UISprite is enabled, and every loop
    /// here assumes at least six entries.
    /// </summary>
    public PropUIData[] prop_spicon;

    #region 父类方法
    internal override void Awake()
    {
        base.Awake();
        //从布局中得到静态背包
        m_bag = ObjectHelp.GetChildComponent<StaticBagControl>(gameObject, "ani/left/bag");
        
        lab_exp1 = ObjectHelp.GetChildComponent<UILabel>(gameObject, "ani/right/Lab/Lab_exp");
        lab_exp2 = ObjectHelp.GetChildComponent<UILabel>(gameObject, "ani/right/Lab/Lab_exp2");
        lab_gold = ObjectHelp.GetChildComponent<UILabel>(gameObject, "ani/right/Lab/Lab_yuanbao");
        exp_wuqi = ObjectHelp.GetChildComponent<Transform>(gameObject, "ani/right/Spr/Spr_exp/exp");
        exp_jipin = ObjectHelp.GetChildComponent<Transform>(gameObject, "ani/right/Spr/Spr_exp/exp2");

        // Resources.Load returns null when no asset exists at the path, and then the texture
        // becomes null.
        var tex = Resources.Load("WeaponImage/" + M_data.BattleData.GeneralID);
        Spr_wuqi.mainTexture = tex as Texture2D;
    }
    /// <summary>
    /// 从其它面板传数据过来，打开窗口刷新方法
    /// </summary>
    /// <param name="args">The arguments.</param>
    public override void OnUIShow(object[] args)
    {
        base.OnUIShow(args);

        // Clears the recorded b_index values before the bag reloads, so picks from an earlier
        // showing are not carried over.
        m_bag.b_indexList.Clear();
        StartCoroutine(InitBags());
        m_spselect = ObjectHelp.GetChildComponent<UISprite>(gameObject, "ani/left/spselect");
        m_spselect.enabled = false;
        ModelConfigItem model = ConfigManager.GetConfig<ModelConfigItem>(M_data.BattleData.GeneralID);
        Lab_wuqiName.text = model.HeName;
        // Loaded again on every show and not only in Awake, so the image follows whatever M_data
        // holds now.
        var tex = Resources.Load("WeaponImage/" + M_data.BattleData.GeneralID);
        Spr_wuqi.mainTexture = tex as Texture2D;
        UpdateExpInfo();
    }
    #endregion

    private void UpdateExpInfo()
    {
        int exp1 = (int)M_data.BattleData.WeaponExp;
        // The requirement is 3L²+30L+96 for weapon level L. For L=2 this is 12+60+96=168.
        int exp2 = (int)(3f*Mathf.Pow((float)(int)M_data.BattleData.WeaponLevel, 2) + 30*(int)M_data.BattleData.WeaponLevel + 96);
        lab_exp2.text = "/" + exp2.ToString();
        // The numerator is an integer product that is then divided as a float. With 84 of 168
        // experience the bar width is 223*84/168=111.5 and its height stays at 23.
        exp_wuqi.localScale = new Vector3((223 * exp1) / ((float) exp2), 23, 1);

        float exp3 = 0;
        //计算加经验
        for (int k = 0; k < 6; k++)
        {
            if (prop_spicon[k].GetComponent<UISprite>().enabled == true)
            {
                SerBagPropData sbp = prop_spicon[k].Prop as SerBagPropData;
                PropConfigItem pitem = ConfigManager.GetConfig<PropConfigItem>(sbp.item_id);
                // The float cast makes the division fractional, so a level 5 item adds
                // 10*(1+0.5)=15 experience.
                exp3 += 10*(1 + (float) (pitem.Level)/10);
            }
        }
        // This label shows the unclamped sum, while the bar below is clamped to exp2.
        lab_exp1.text = ((int) (exp1 + exp3)).ToString();
        // The cost is 100 gold per point, so 15 experience shows as 1500. OnHeroWeaponUpgradeRes
        // parses this label as the gold to charge.
        lab_gold.text = (exp3*100).ToString();
        // Caps the preview at the requirement: 84+100 against 168 draws a full 223 bar.
        exp3 = exp1 + exp3 > exp2 ? exp2 : exp1 + exp3;
        exp_jipin.localScale = new Vector3(223 * exp3 / ((float)exp2), 23, 1);
    }

    /// <summary>
    /// 得到所有装备数据并放入静态背包中
    /// </summary>
    /// <returns></returns>
    private IEnumerator InitBags()
    {
        // Waits one frame at a time until the game reports ready, then waits for the bag props.
        while (!GameManager.GameReady)
        {
            yield return 1;
        }
        //等待服务器发装备协议数据
        yield return StartCoroutine(PlayerData.WaitGetBagProps());
        //这里拿到的是服务器发过来的装备协议
        var eqs = PlayerData.GetBagEquips();
        //带着参数更新静态背包
        m_bag.UpdateProps(eqs);
        m_init = true;
    }
    /// <summary>
    /// 点击静态方格按钮
    /// </summary>
    /// <param name="sender">The sender.</param>
    internal void OnItemClick(GameObject sender)
    {
        var prop = ObjectHelp.GetChildComponent<PropUIData>(sender, "spicon");
        if (prop.Prop == null)
        {
            return;
        }
        // A second click on the selected item only shows its tip and changes no slot.
        if (m_drag != null && m_drag == prop)
        {
            ShowPropPanel();
        }
        else
        {
            if (m_drag != null)
            {
                m_drag.Select(false);
            }
            m_drag = prop;
            m_spselect.enabled = true;
            m_spselect.transform.position = sender.transform.position;
            m_spselect.transform.localPosition += new Vector3(0, 3, -5);
            m_drag.Select(true);
            // If the item already sits in a used slot (same RealID), the selection moves but
            // nothing is added again.
            for (int i=0; i<6; i++)
            {
                if (prop_spicon[i].GetComponent<UISprite>().enabled == true)
                {
                    if (prop_spicon[i].Prop != null)
                    {
                        if (prop_spicon[i].Prop.RealID == prop.Prop.RealID)
                            return;
                    }
                }
            }
            PropUIData temp = null;
            // Uses the first unused slot only. When all six are used, temp stays null and nothing
            // changes.
            for (int j = 0; j < 6; j++)
            {
                if (prop_spicon[j].GetComponent<UISprite>().enabled == false)
                {
                    prop_spicon[j].GetComponent<UISprite>().enabled = true;
                    if (temp == null)
                    {
                        temp = prop_spicon[j];
                        // The 0.2 grey marks the bag cell as chosen. RemoveJipin later finds
                        // consumed items by this exact red value.
                        ObjectHelp.GetChildComponent<UISprite>(sender, "spicon").color = new Color(0.2f, 0.2f, 0.2f, 1f);
                    }
                    break;
                }
            }
            if (temp != null)
            {
                // ChangeIcon runs before UpdateExpInfo, so the slot's content is in place when the
                // preview is recomputed.
                PropGridHelp.ChangeIcon(temp, prop.Prop);
                UpdateExpInfo();
                ChangeBIndexList(temp, "add");
            }
        }
    }

    private void ChangeBIndexList(PropUIData pp, string str)
    {
        // Props that are not SerBagPropData leave the list untouched.
        SerBagPropData sbp = pp.Prop as SerBagPropData;
        if (sbp == null)
        {
            return;
        }
        int count = m_bag.b_indexList.Count;
        bool hasBindex = false;
        // "add" appends the b_index only when it is absent, so the list holds no duplicates. Any
        // other string removes the entries.
        if (str == "add")
        {
            for (int j = 0; j < count; j++)
            {
                if (m_bag.b_indexList[j] == sbp.b_index)
                    hasBindex = true;
            }
            if (!hasBindex)
                m_bag.b_indexList.Add(sbp.b_index);
        }
        else
        {
            // Walks backward so RemoveAt does not shift entries still to be checked, and every
            // matching entry is removed.
            for (int j = count - 1; j >= 0; j--)
            {
                if (m_bag.b_indexList[j] == sbp.b_index)
                    m_bag.b_indexList.RemoveAt(j);
            }
        }
    }

    private void ShowPropPanel()
    {
        //显示物品信息
        if (m_drag != null && m_drag.Prop != null)
        {
            Gui.ShowEquipTip(m_drag.Prop, null, null, 0);
        }
    }

    /// <summary>
    /// 根据参数来实现背包数据更新
    /// </summary>
    /// <param name="prop">The prop.</param>
    internal void OnPropUpdate(IProp prop)
    {
        // The argument is ignored. The whole bag is reloaded from PlayerData.
        var bagEquips = PlayerData.GetBagEquips();
        m_bag.UpdateProps(bagEquips);
    }

    public void OnReturnBtnClick()
    {
        init_prop_spicon();
        m_drag = null;
        GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
        gui.ShowHeroViewUi(M_data, EmMainUIBtnFuncType.HeroUI, 0, 0);
    }

    private void init_prop_spicon()
    {
        // Hides every slot and resets its frame. Slot Prop values and the grey bag icons are left
        // as they are.
        for (int i = 0; i < 6; i++)
        {
            prop_spicon[i].GetComponent<UISprite>().enabled = false;
            ObjectHelp.GetChildComponent<UISprite>(prop_spicon[i].transform.parent, "spframe").spriteName = "frame1";
        }
    }

    public void OnSmeltBtnClick()
    {
        string str_sbp = string.Empty;
        // Builds a comma-joined b_index list from the used slots, for example "3,7,12".
        for (int k = 0; k < 6; k++)
        {
            if (prop_spicon[k].GetComponent<UISprite>().enabled == true)
            {
                SerBagPropData sbp = prop_spicon[k].Prop as SerBagPropData;
                if (str_sbp == string.Empty)
                {
                    str_sbp += sbp.b_index.ToString();
                }
                else
                {
                    str_sbp = str_sbp + "," + sbp.b_index.ToString();
                }
            }
        }
        if (str_sbp != string.Empty)
        {
            // The old stats are recorded here, so Jiesuan can compare them with the values after
            // the response.
            SetOldInfo();
            NetworkManager netWork = AppRoot.GetInstance<NetworkManager>();
            Debug.Log(M_data.BattleData.GeneralID);
        }
        else
        {
            GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
            gui.ShowConfirm("请选择祭品", null, null);
        }
    }

    private void SetOldInfo()
    {
        // Each stat is the model's base value times the multiplier for the current weapon level.
        // SetNewInfo uses the same formula after the level is updated.
        ModelConfigItem model = ConfigManager.GetConfig<ModelConfigItem>(M_data.BattleData.GeneralID);
        HeroEquipLevelConfigItem HelConfig = ConfigManager.GetConfig<HeroEquipLevelConfigItem>((int)M_data.BattleData.WeaponLevel);
        m_oldAtk = model.HeAtk * HelConfig.Atk;
        m_oldDef = model.HeDef * HelConfig.Def;
        m_oldHp = model.HeHp * HelConfig.HP;
        m_oldCrit = model.HeCrit * HelConfig.Crit;
        m_oldHit = model.HeHit * HelConfig.Hit;
        m_oldDge = model.HeDge * HelConfig.Dge;

    }

    private void SetNewInfo()
    {
        ModelConfigItem model = ConfigManager.GetConfig<ModelConfigItem>(M_data.BattleData.GeneralID);
        HeroEquipLevelConfigItem HelConfig = ConfigManager.GetConfig<HeroEquipLevelConfigItem>((int)M_data.BattleData.WeaponLevel);
        m_newAtk = model.HeAtk * HelConfig.Atk;
        m_newDef = model.HeDef * HelConfig.Def;
        m_newHp = model.HeHp * HelConfig.HP;
        m_newCrit = model.HeCrit * HelConfig.Crit;
        m_newHit = model.HeHit * HelConfig.Hit;
        m_newDge = model.HeDge * HelConfig.Dge;
    }

    private void SuccessSmeltEffect()
    {
        // Each used slot sends an effect sprite with its icon springing toward the weapon image,
        // which Miss then hides after 0.5 s. Unused slots hide their effect sprite.
        for (int i = 0; i < 6; i++)
        {
            UISprite spr = prop_spicon[i].GetComponent<UISprite>();
            if (spr.enabled == true)
            {
                Spr_Texiao[i].enabled = true;
                Spr_Texiao[i].transform.position = spr.transform.position;
                Spr_Texiao[i].spriteName = spr.spriteName;
                SpringPosition.Begin(Spr_Texiao[i].gameObject, Spr_wuqi.transform.position, 5f);
                Spr_Texiao[i].GetComponent<SmeltTexiao>().Miss();
            }
            else
            {
                Spr_Texiao[i].enabled = false;
            }
        }
    }

    #region 协议接收
    private void OnHeroWeaponUpgradeRes(HeroRes obj)
    {
        // The smelt count is increased only while the task's isequipSmelt flag is false.
        TaskManager task = AppRoot.GetInstance<TaskManager>();
        if(!task.isequipSmelt)
            task.m_equipSmeltCount++;
        ps.Play();
        PlayerCost cost;
        cost = new PlayerCost();
        // Gold is charged from the preview label, which is read before the slots are cleared.
        cost.Gold = int.Parse(lab_gold.text);
        cost.Food = 0;
        cost.Ingot = 0;
        PlayerData.Cost(cost);
        // Weapon data is copied only when the response carries a general. Without one, SetNewInfo
        // sees the old level and Jiesuan shows no gains.
        if (obj.general != null)
        {
            M_data.BattleData.Level = obj.general.level;
            M_data.BattleData.Exp = obj.general.exp;
            M_data.BattleData.WeaponExp = obj.general.weapon_exp;
            M_data.BattleData.WeaponLevel = obj.general.weapon_level;
        }
        // SuccessSmeltEffect must run before init_prop_spicon, because it reads which slots are
        // enabled.
        SuccessSmeltEffect();
        init_prop_spicon();
        // RemoveJipin relies on the grey bag icons, which init_prop_spicon does not reset.
        RemoveJipin();
        UpdateExpInfo();
        m_bag.b_indexList.Clear();
        // SetNewInfo runs after M_data is updated, so the new weapon level drives the new stats.
        SetNewInfo();
        Jiesuan();
        m_drag = null;
    }

    private void Jiesuan()
    {
        // Only gains above zero are shown, truncated to whole numbers.
        float m_subAtk = m_newAtk - m_oldAtk;
        float m_subDef = m_newDef - m_oldDef;
        float m_subHp = m_newHp - m_oldHp;
        float m_subCrit = m_newCrit - m_oldCrit;
        float m_subHit = m_newHit - m_oldHit;
        float m_subDge = m_newDge - m_oldDge;
        float waitTime = 0.2f;
        StartCoroutine(Fuzi(waitTime, "熔炼成功!", string.Empty));
        // The success text appears at 0.2 s. Each positive gain then follows 0.5 s after the
        // previous one: with only attack and HP up, they appear at 1.3 s and 1.8 s.
        waitTime = 0.8f;
        if (m_subAtk > 0)
        {
            waitTime += 0.5f;
            StartCoroutine(Fuzi(waitTime, "攻击力+", ((int)m_subAtk).ToString()));
        }
        if (m_subDef > 0)
        {
            waitTime += 0.5f;
            StartCoroutine(Fuzi(waitTime, "防御力+", ((int)m_subDef).ToString()));
        }
        if (m_subHp > 0)
        {
            waitTime += 0.5f;
            StartCoroutine(Fuzi(waitTime, "血量+", ((int)m_subHp).ToString()));
        }
        if (m_subCrit > 0)
        {
            waitTime += 0.5f;
            StartCoroutine(Fuzi(waitTime, "暴击+", ((int)m_subCrit).ToString()));
        }
        if (m_subHit > 0)
        {
            waitTime += 0.5f;
            StartCoroutine(Fuzi(waitTime, "命中+", ((int)m_subHit).ToString()));
        }
        if (m_subDge > 0)
        {
            waitTime += 0.5f;
            StartCoroutine(Fuzi(waitTime, "躲闪+", ((int)m_subDge).ToString()));
        }
    }

    private static IEnumerator Fuzi(float waitTime, string str1, string num)
    {
        // Started through this panel's StartCoroutine, so it stops if the panel's object is
        // deactivated before the wait ends.
        yield return new WaitForSeconds(waitTime);

        GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
        gui.ShowWord(str1 + num, new Vector3(250, 140, 0), new Vector3(250, 200, 0), Color.green);
    }

    private void RemoveJipin()
    {
        // Scans bag cells item1 to item16 by path. Each cell carrying the exact 0.2f red set in
        // OnItemClick loses one item from PlayerData.
        for (int i = 0; i < 16; i++)
        {
            PropUIData pp = ObjectHelp.GetChildComponent<PropUIData>(m_bag.transform, "items/item" + (i + 1).ToString() + "/spicon");
            if (pp.GetComponent<UISprite>().color.r == 0.2f)
            {
                SerBagPropData sbp = pp.Prop as SerBagPropData;
                if (sbp != null)
                {
                    PlayerData.DelPropByBindex(sbp.b_index, 1);
                }
                m_spselect = ObjectHelp.GetChildComponent<UISprite>(gameObject, "ani/left/spselect");
                m_spselect.enabled = false;
            }
        }
        // The bag is rebuilt afterwards so the deleted items disappear.
        StartCoroutine(InitBags());
    }
    #endregion

    public void OnRightSpiconClick(GameObject sender)
    {
        PropUIData pp = sender.GetComponent<PropUIData>();
        if (pp.Prop != null)
        {
            SerBagPropData spp = pp.Prop as SerBagPropData;
            // A bag cell with the same b_index gets its icon back to white, and the selection is
            // dropped if it pointed at that cell. Each bag cell with no prop also clears the
            // clicked slot and drops its b_index.
            for (int i = 0; i < 16; i++)
            {
                PropUIData sp = ObjectHelp.GetChildComponent<PropUIData>(m_bag.transform, "items/item" + (i + 1).ToString() + "/spicon");
                if (sp.Prop != null)
                {
                    SerBagPropData sp16 = sp.Prop as SerBagPropData;
                    if (sp16.b_index == spp.b_index)
                    {
                        sender.GetComponent<UISprite>().enabled = false;
                        ObjectHelp.GetChildComponent<UISprite>(sender.transform.parent, "spframe").spriteName = "frame1";
                        sp.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
                        if (m_drag == sp)
                        {
                            m_drag = null;
                            m_spselect.enabled = false;
                        }
                        UpdateExpInfo();
                        ChangeBIndexList(pp, "jian");
                    }
                }
                else
                {
                    sender.GetComponent<UISprite>().enabled = false;
                    ObjectHelp.GetChildComponent<UISprite>(sender.transform.parent, "spframe").spriteName = "frame1";
                    UpdateExpInfo();
                    ChangeBIndexList(pp, "jian");
                }
            }
        }
    }
}
