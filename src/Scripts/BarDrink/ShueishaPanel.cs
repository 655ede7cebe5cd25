/*
 * Runs a popup where the player recruits heroes they do not yet own. Once the game and the hero
 * list are ready, it builds one tile for each ShueishaConfig entry the player lacks. Selecting a
 * tile fills the stat, star, skill, rank-lock and food labels and loads a 3D avatar. The buy
 * button sends a purchase request that is blocked against repeats for one second. The reply
 * removes the bought tile, registers the hero, charges food and moves the selection to the first
 * remaining tile. isCanDrink, selectRole and m_selectObj are shared between selecting, buying and
 * re-showing the panel, and a first-recruit guide is raised on selection when CheckCan_bar_zhaomu
 * has found a recruitable hero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameData;
using SerData;
using UnityEngine;

public partial class ShueishaPanel : PopUIPanel
{
    public AvatarCreator Avatar;

    public UILabel HP;
    public UILabel Attack;
    public UILabel Def;
    public UILabel Dodge;
    public UILabel Agi;
    public UILabel Cri;
    public GameObject Bg5;

    public GameObject Xiaoguanjie;

    public UISprite ImgSkill1;
    public UISprite ImgSkill2;
    public UISprite ImgSkill3;

    public List<GameObject> stars;

    /// <summary>
    /// Tiles of the heroes the player did not own when the panel was built, in config order. A
    /// bought tile is removed, so Roles[0] is always the next tile to select.
    /// </summary>
    public List<GameObject> Roles = new List<GameObject>();

    public UILabel LockText;
    public UILabel WineText;

    public GameObject m_jiyingsheRole;
    public GameObject m_roleGrid;
    public UILabel m_name;
    /// <summary>
    /// Numeric config ID of the selected hero, as a string. It is emptied when the last tile is
    /// bought.
    /// </summary>
    private string selectRole;
    private GameObject m_selectObj;

    /// <summary>
    /// Set by SetRoleProperty. It is true only when both the rank requirement and the food cost of
    /// the selected hero are met.
    /// </summary>
    private bool isCanDrink;
    /// <summary>
    /// Blocks new purchase requests. Update clears it a little over one second after it is set,
    /// whether or not a reply has arrived.
    /// </summary>
    private bool isSendMsg;
    private float time;

    internal override void Awake()
    {
        base.Awake();
        // Labels stay blank until a hero is selected.
        ClearAllLabel();
    }

    protected override IEnumerator OnWaitStart()
    {
        // Waits for the game and the hero list, so the owned-hero check in IninShueishaRole sees
        // the player's current heroes.
        while (!GameManager.GameReady)
        {
            yield return 1;
        }
        yield return StartCoroutine(PlayerData.WaitGetHero());
        IninShueishaRole();
    }

    private void SetPropertyText(UILabel lab, float data)
    {
        lab.color = new Color(1f, 0.05f, 0.88f, 1f);
        lab.text = data.ToString();
    }

    /// <summary>
    /// num goes up once per config entry, owned or not, so it equals the entry's index in Datas and
    /// becomes each tile's selectIndex. FirstChoice is the index just after the latest owned entry,
    /// and an unowned tile is picked when its index equals it. For example, with entry 0 owned and
    /// entries 1 and 2 unowned, FirstChoice becomes 1 and tile 1 is picked. If entry 0 is unowned
    /// it is picked at FirstChoice 0, and a later unowned entry right after another owned one
    /// replaces that pick.
    /// </summary>
    private void IninShueishaRole()
    {
        ShueishaConfig rolelst = ConfigManager.GetConfigs<ShueishaConfig>();
        int num = 0;
        GameObject selectObj = null;
        int FirstChoice = 0;

        foreach (ShueishaConfigItem itemData in rolelst.Datas)
        {
            bool isHas = false;

            if (PlayerData.RedHeros != null)
            {
                foreach (RedHeroData redHeroData in PlayerData.RedHeros)
                {
                    if (redHeroData.ModelData.ID == itemData.ID)
                    {
                        isHas = true;
                        num++;
                        FirstChoice = num;
                        break;
                    }
                }
            }
            if (!isHas)
            {
                // Only unowned heroes get a tile. Its name is the config ID, which SelectRole
                // later parses as an int, so IDs must be numeric.
                GameObject ShuiRolePrefab = (GameObject)Instantiate(m_jiyingsheRole);
                ShuiRolePrefab.transform.parent = m_roleGrid.transform;
                ShuiRolePrefab.transform.localScale = Vector3.one;
                ShuiRolePrefab.transform.localPosition = Vector3.zero;
                UIButtonMessage rolebtn = ShuiRolePrefab.GetComponent<UIButtonMessage>();
                // Button messages from the tile are sent to this panel.
                rolebtn.target = gameObject;
                ShuiRolePrefab.name = itemData.ID;
                Roles.Add(ShuiRolePrefab);
                ModelConfigItem item = ConfigManager.GetConfig<ModelConfigItem>(ShuiRolePrefab.name);
                ShueishaRole role = ShuiRolePrefab.GetComponent<ShueishaRole>();
                role.SetShueishaUI(item.Name, ShuiRolePrefab.name);
                role.selectIndex = num;
                role.CheckRoleData(rolelst.Datas[num]);
                UIForwardEvents events = ShuiRolePrefab.GetComponent<UIForwardEvents>();

                if (events != null)
                {
                    // Forwarded events go to the grid's parent object.
                    events.target = ShuiRolePrefab.transform.parent.parent.gameObject;
                }
                if (num == FirstChoice)
                {
                    selectObj = ShuiRolePrefab;
                }

                num++;
            }
        }
        // num is above zero whenever the config has entries. selectObj can still be null, and
        // SelectRole ignores that.
        if (num > 0)
        {
            SelectRole(selectObj);
        }
        UIGrid m_uigrid = m_roleGrid.GetComponent<UIGrid>();
        // Asks the NGUI grid to lay out the newly added tiles.
        m_uigrid.repositionNow = true;
    }

    private void SelectRole(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        // Picking the tile that is already selected is ignored, so the avatar is not reloaded.
        if (m_selectObj == obj)
        {
            return;
        }
        // Raises the first-recruit guide if CheckCan_bar_zhaomu allowed it.
        CheckRuanyindao();
        //点击角色时候，把数据刷新
        int roleid = Convert.ToInt32(obj.name);
        ShueishaRole role = obj.GetComponent<ShueishaRole>();
        SetRoleProperty(roleid, role.selectIndex);
        ModelConfigItem item = ConfigManager.GetConfig<ModelConfigItem>(roleid);
        // Stopping by name only stops coroutines that were started by name, which is why
        // ShowAvatar is started with the string overload. This cancels any model load still
        // running for the previous pick.
        StopCoroutine("ShowAvatar");
        StartCoroutine("ShowAvatar", item.DefaultModel);
        m_name.text = item.Name;
        selectRole = roleid.ToString();
        m_selectObj = obj;
        //刷新选中角色头像是否显示高亮
        foreach (GameObject o in Roles)
        {
            ShueishaRole mrole = o.GetComponent<ShueishaRole>();
            mrole.SetMaskImgShow(m_selectObj == o);
        }
    }

    internal void OnSelectRoleClick(GameObject obj)
    {
        SelectRole(obj);
    }

    private void OnStartDrink()
    {
        // A request is already out or was sent less than a second ago.
        if (isSendMsg)
        {
            return;
        }
        GameUIManager uim = AppRoot.GetInstance<GameUIManager>();
        // isCanDrink stays false until a hero has been selected, so with no selection the
        // "condition not met" message appears. The "no hero selected" message is shown when
        // isCanDrink is still true after the last tile was bought and selectRole was cleared.
        if (isCanDrink)
        {
            if (string.IsNullOrEmpty(selectRole))
            {
                uim.ShowConfirm("没有选中英雄", OnYesBtnClick, null);
                return;
            }
            else
            {
                NetworkManager nm = AppRoot.GetInstance<NetworkManager>();
                StartCoroutine(nm.BuyHero(selectRole, OnRefreshGetHero));
                isSendMsg = true;
            }
        }
        else
        {
            uim.ShowConfirm("条件不足无法购买", OnYesBtnClick, null);
        }
    }

    private void OnYesBtnClick()
    {
    }

    void Update()
    {
        if (isSendMsg)
        {
            time += Time.deltaTime;
            // Once more than one second has built up, the guard is lifted and the timer restarts
            // from zero.
            if (time > 1)
            {
                isSendMsg = false;
                time = 0f;
            }
        }
    }

    private void OnRefreshGetHero(BuyHero obj)
    {
        ClearAllLabel();
        // Only state 0 is handled. Any other reply just leaves the labels blanked by
        // ClearAllLabel.
        if (obj.state == 0)
        {

            // Removes the guide overlay and tells the town scene the recruit succeeded. It then
            // stores 1 under the guide key, so CheckRuanyindao does not raise the guide again.
            Transform m_masktans = this.transform.FindChild("SoftBoot_bar_zhaomu");
            if (m_masktans != null)
            {
                Destroy(m_masktans.gameObject);
            }
            TownControl ss = GameObject.Find("/home").GetComponent<TownControl>();
            if (ss != null)
            {
                ss.Bar_zhaomu_success();
            }
            if (LocalStoreData.SSoftBoot.HasKey("SoftBoot_bar_zhaomu") == false || LocalStoreData.SSoftBoot.GetInt("SoftBoot_bar_zhaomu") == 0)
            {
                //收服第一个英雄，之前是否有完成
                LocalStoreData.SSoftBoot.SetInt("SoftBoot_bar_zhaomu", 1);
            }


            if (m_selectObj)
            {
                // DestroyObject takes effect at the end of the frame. The reference is still used
                // below to remove the tile from Roles.
                DestroyObject(m_selectObj);
            }
            UIGrid collectionGrid = m_roleGrid.GetComponent<UIGrid>();
            collectionGrid.repositionNow = true;
            GameUIManager uim = AppRoot.GetInstance<GameUIManager>();
            if (!string.IsNullOrEmpty(selectRole))
            {
                ModelConfigItem item = ConfigManager.GetConfig<ModelConfigItem>(selectRole);
                uim.ShowGetHeroPanel(item.DefaultModel, null, Convert.ToInt32(item.ID), gameObject);
                Roles.Remove(m_selectObj);
                if (Avatar.Model != null)
                {
                    Destroy(Avatar.Model);
                }
                if (Roles.Count > 0)
                {
                    // Roles[0] is not the bought tile, so SelectRole skips its early return and
                    // reloads the labels and the avatar.
                    SelectRole(Roles[0]);
                    Avatar.gameObject.SetActive(false);
                }
                else
                {
                    selectRole = string.Empty;
                }
                // The hero is registered and food is charged only after the server reply. The
                // charge is the config's DrinkMaxCount, the same value SetRoleProperty checked.
                PlayerData.AddHero(new RedHeroBattleData[] { new RedHeroBattleData(obj.general) });
                PlayerCost cs = new PlayerCost();
                cs.Food = item.DrinkMaxCount;
                PlayerData.Cost(cs);
            }
        }
    }

    private void ClearAllLabel()
    {
        HP.text = string.Empty;
        Attack.text = string.Empty;
        Def.text = string.Empty;
        Dodge.text = string.Empty;
        Agi.text = string.Empty;
        Cri.text = string.Empty;
        m_name.text = string.Empty;
        WineText.text = string.Empty;
        LockText.text = string.Empty;
        // SetStar(0) hides every star.
        SetStar(0);
    }

    //设置角色的属性
    public void SetRoleProperty(int id, int selectIndex)
    {
        // Starts out buyable and is cleared by either of the two failed checks below.
        isCanDrink = true;
        ModelConfigItem item = ConfigManager.GetConfig<ModelConfigItem>(id);
        SetPropertyText(HP, item.GrowHp);
        SetPropertyText(Def, item.GrowDef);
        SetPropertyText(Attack, item.GrowAtk);
        SetPropertyText(Dodge, item.GrowDge);
        // The Agi label is filled from GrowHit.
        SetPropertyText(Agi, item.GrowHit);
        SetPropertyText(Cri, item.GrowCrt);
        SetStar(item.Star);
        SetSkill(item.BigSkillID, ImgSkill1);
        SetSkill(item.LitSkillID, ImgSkill2);
        SetSkill(item.LitSkillID2, ImgSkill3);
        ShueishaConfig rolelst = ConfigManager.GetConfigs<ShueishaConfig>(); //解锁
        // selectIndex indexes ShueishaConfig.Datas, whose CheckPoint names the rank that unlocks
        // this hero. The hero stays locked while Honor is below that rank's level.
        RankConfigItem rankConfigItem = ConfigManager.GetConfig<RankConfigItem>(rolelst.Datas[selectIndex].CheckPoint);
        if (PlayerData.Honor < rankConfigItem.level)
        {
            LockText.text = "需要官职：" + rankConfigItem.Name;
            LockText.color = new Color(1f, 0f, 0);
            isCanDrink = false;
            Bg5.GetComponent<UISprite>().spriteName = rankConfigItem.img; //旗       
            Bg5.GetComponent<UISprite>().MakePixelPerfect();
            Bg5.SetActive(true);
            // Sprite "601" hides the small badge. "101", "201" and "301" share one position, "401"
            // and "501" share another, and any other value keeps the badge's current position. The
            // badge's sprite name is the rank's Num.
            if (rankConfigItem.img != "601")
            {
                if (rankConfigItem.img == "101" || rankConfigItem.img == "201" || rankConfigItem.img == "301")
                {
                    Xiaoguanjie.transform.localPosition = new Vector3(-141.6443f, 87.27325f, 0f);
                }
                else if (rankConfigItem.img == "401" || rankConfigItem.img == "501")
                {
                    Xiaoguanjie.transform.localPosition = new Vector3(-138f, 66.25195f, 0f);
                }
                else
                {
                    Xiaoguanjie.SetActive(true);
                }
                Xiaoguanjie.GetComponent<UISprite>().spriteName = rankConfigItem.Num.ToString();
                Xiaoguanjie.GetComponent<UISprite>().MakePixelPerfect();
                Xiaoguanjie.SetActive(true);
            }
            else
            {
                Xiaoguanjie.SetActive(false);
            }
        }
        else
        {
            LockText.text = "[已解锁]";
            LockText.color = new Color(0.29f, 0.87f, 0.26f);
            Bg5.SetActive(false);
            Xiaoguanjie.SetActive(false);
        }
        // WineText always shows the food cost. It turns red and blocks buying when PlayerData.Food
        // is below the cost, for example 40 food against a cost of 50.
        if (PlayerData.Food >= item.DrinkMaxCount)
        {
            WineText.color = new Color(0.29f, 0.87f,0.26f);
        }
        else
        {
            WineText.color = new Color(1f, 0, 0);
            isCanDrink = false;
        }
        WineText.text = item.DrinkMaxCount.ToString ();
    }

    void SetSkill(int skillid, UISprite sp)
    {
        // The slot object is renamed to the skill ID so OnShowSkillInfo can look the skill up from
        // the clicked object's name. ID 0 hides the slot.
        if (skillid != 0)
        {
            sp.spriteName = skillid.ToString();
            sp.gameObject.SetActive(true);
            sp.gameObject.name = skillid.ToString();
        }
        else
        {
            sp.gameObject.SetActive(false);
        }
    }

    //设置星星显示的 num 是 星星的个数
    void SetStar(int num)
    {
        // Turns on the first num entries and hides the rest. For example, num 3 with five stars
        // shows stars 0 to 2. A value of 0 hides them all, and a value above the count shows them
        // all.
        int i = 0;
        foreach (GameObject item in stars)
        {
            if (i < num)
            {
                item.SetActive(true);
            }
            else
            {
                item.SetActive(false);
            }
            i++;
        }
    }

    public IEnumerator ShowAvatar(string mname)
    {
        // Rotation is reset before the model loads, and the idle animation starts only after
        // CreateModel has finished.
        Avatar.transform.localEulerAngles = Vector3.zero;
        yield return StartCoroutine(Avatar.CreateModel(mname, true));
        Avatar.PlayAni(EmAnimation.Idle12);
    }

    protected override void OnClose()
    {
        ShowMainUI();
        base.OnClose();
        if (Avatar.Model != null)
        {
            Destroy(Avatar.Model);
        }
    }

    internal void OnShowSkillInfo(GameObject obj)
    {
        SkillConfigItem skillInfo = ConfigManager.GetConfig<SkillConfigItem>(obj.name);
        GameUIManager uiManager = AppRoot.GetInstance<GameUIManager>();
        // Only skills found in the config show a tip; an unknown name does nothing.
        if (skillInfo != null)
        {
            uiManager.ShowSkillTip(skillInfo, 1, CloseSkillInfo, null);
        }
    }

    private void CloseSkillInfo()
    {
    }

    public override void OnUIShow(object[] args)
    {
        base.OnUIShow(args);
        // Re-runs the guide check and refreshes the selected hero's labels, so rank and food
        // checks use the player's current values.
        CheckCan_bar_zhaomu();
        if (m_selectObj != null)
        {
            SetRoleProperty(Convert.ToInt32(m_selectObj.name), m_selectObj.GetComponent<ShueishaRole>().selectIndex);
        }
        base.OnUIShow(args);
    }

    private void ActiveAvatar()
    {
        Avatar.gameObject.SetActive(true);
        Avatar.PlayAni(EmAnimation.Idle12);
        Transform[] tansAll = Avatar.transform.GetComponentsInChildren<Transform>();
        foreach (Transform t in tansAll)
        {
            ObjectHelp.SetLayer(t.gameObject, "InsPlayer1");
        }
    }

    private bool bool_bar_zhaomu = false; //用来表示酒馆英雄，是否可以招募出来            

    private void CheckRuanyindao()
    {
        // The guide opens only when a recruitable hero exists, the guide key is unset or 0, and no
        // child named like the guide overlay is already present. This keeps repeated selections
        // from stacking overlays.
        if (bool_bar_zhaomu == false)
        {
            return;
        }
        //这里是新手引导，从这个入口进去的为这一块
        if (LocalStoreData.SSoftBoot.HasKey("SoftBoot_bar_zhaomu") && LocalStoreData.SSoftBoot.GetInt("SoftBoot_bar_zhaomu") != 0)
        {
            return;
        }
        Transform m_maintrans = this.transform;
        Transform m_masktans = m_maintrans.FindChild("SoftBoot_bar_zhaomu");
        if (m_masktans != null)
        {
            return;
        }
        List<float> m_maskposlst = new List<float>() { 0f, 0f, 200f, 430f, -400f, 200f };
        GameUIManager uiManager = AppRoot.GetInstance<GameUIManager>();
        uiManager.ShowSoftBootPanel2("SoftBoot_bar_zhaomu", string.Empty, m_maintrans, m_maskposlst, "Guide", 1, "up", 0);

    }


    private void CheckCan_bar_zhaomu()
    {
        // Sets bool_bar_zhaomu to true at the first config entry that meets all of these: it has a
        // rank entry, the player's food covers its Alcohol, Honor reaches the rank level, and the
        // player does not own it. A null hero list counts as owning none. If no entry qualifies,
        // the flag ends false.
        ShueishaConfig rolelst = ConfigManager.GetConfigs<ShueishaConfig>();
        Dictionary<string, int> dic = new Dictionary<string, int>();
        foreach (ShueishaConfigItem item in rolelst.Datas)
        {
            // Add throws on a duplicate key, so IDs in ShueishaConfig must be unique.
            dic.Add(item.ID, 1);
        }
        foreach (ShueishaConfigItem itemData in rolelst.Datas)
        {   //遍历所有的酒鬼，是否可以招募
            RankConfigItem rankConfigItem = ConfigManager.GetConfig<RankConfigItem>(itemData.CheckPoint);
            if (rankConfigItem == null)
            {
                continue;
            }
            if (PlayerData.RoleData.food < itemData.Alcohol)
            {
                continue;
            }
            if (PlayerData.Honor < rankConfigItem.level)
            {
                continue;
            }
            if (PlayerData.RedHeros != null)
            {
                RedHeroData redHeroData = PlayerData.GetRedHero(itemData.ID);

                if (redHeroData == null)
                {
                    if (dic.ContainsKey(itemData.ID))
                    {
                        //引导条件已经满足，可以开启引导
                        bool_bar_zhaomu = true;
                        return;
                    }
                }
            }
            else
            {
                bool_bar_zhaomu = true;
                return;
            }

        }

        bool_bar_zhaomu = false;
    }


    private int shibing_renkou(int type)
    {
        // Each listed type returns its own value, and any other type returns 0.
        switch (type)
        {
            case 4100001: //铜氏
                return 2;
            case 4100002: //火狼
                return 3;
            case 4100003: // 傀儡
                return 4;
            case 4100004: // 蝎子
                return 6;
            case 4100005: //黑羽
                return 8;
            case 4100006: //牧场的
                return 8;
            default:
                return 0;
        }
    }
}
