/*
 * Popup for one level at a chosen difficulty, showing its rewards, gold, energy, remaining
 * attempts, stars, the Hard and Very Hard unlocks and the sweep button. MapNodeUI calls Show, then
 * SetMapPassData, then SetStarCount, in that order. Ticking a difficulty checkbox rewrites the
 * fourth character of the config ID to the difficulty digit and reloads the config. Attacking
 * hands off to the team UI and closes the popup. Sweeping raises the node's attCount, posts a
 * sweep request and, on the reply, updates the cache, the sweep count and the labels.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic; using System.Linq; public class MapPassUI : PopUIPanel {

    /// <summary>
    /// Level ID from Show; SetStarCount looks up its config by this.
    /// </summary>
    public int M_gkId;

    public UISprite Sprite2;

    public UISprite Sprite3;

    public UISprite Star;

    public UISprite[] ItemIds;

    public UISprite[] ItemFrames;

    public GameObject[] Frames;

    public GameObject[] Levels;

    public GameObject BtnSaodang;

    public GameObject[] StarObjs;

    public GameObject HardBtn;

    public GameObject VeryHardBtn;

    public UILabel GoldLab;

    public UILabel PowerLab;

    public UILabel AttCountLab;

    public UILabel LevelLab;

    public UISprite HeroImg;

    public GameObject LockImgH;

    public GameObject LockImgVH;

    public GameObject LockBtnImg;

    public UILabel Lable;

    public UILabel SaodangCount;

    public UILabel SaodangLab;

    /// <summary>
    /// Stars earned on this level; they decide which difficulties unlock and which may be swept.
    /// </summary>
    private int m_starCount;

    /// <summary>
    /// Replaced by SelectLevel with the config of the chosen difficulty.
    /// </summary>
    private MapHardConfigItem m_mhci;

    /// <summary>
    /// Difficulty 1 to 3 sent with a sweep; it stays 0 until a checkbox is ticked.
    /// </summary>
    private int m_wantAttLevel;

    /// <summary>
    /// Node whose attCount this popup reads and raises.
    /// </summary>
    private MapNodeUI mapNodeUI;

    /// <summary>
    /// Grades of the reward props from the first config; SelectLevel reuses these for another
    /// difficulty's icons.
    /// </summary>
    private int m_quality1;

    private int m_quality2;

    private int m_quality3;

    private int m_quality4;

    private int m_quality5;

    /// <summary>
    /// Config ID of the latest sweep, read again by OnBattleRewardRes.
    /// </summary>
    private int LastSaodangId;

    static Dictionary<string, int> zj;

    public void SetMapPassData(MapHardConfigItem mhci, MapNodeUI mni)
    {
        m_mhci = mhci;
        mapNodeUI = mni;

        // An empty icon slot leaves its grade at its previous value, 0 at first.
        if (mhci.ItemIcon1 != string.Empty)
        {
            PropConfigItem pi = ConfigManager.GetConfig<PropConfigItem>(mhci.ItemIcon1);
            m_quality1 = pi.Grade;
        }
        if (mhci.ItemIcon2 != string.Empty)
        {
            PropConfigItem pi = ConfigManager.GetConfig<PropConfigItem>(mhci.ItemIcon2);
            m_quality2 = pi.Grade;
        }
        if (mhci.ItemIcon3 != string.Empty)
        {
            PropConfigItem pi = ConfigManager.GetConfig<PropConfigItem>(mhci.ItemIcon3);
            m_quality3 = pi.Grade;
        }
        if (mhci.ItemIcon4 != string.Empty)
        {
            PropConfigItem pi = ConfigManager.GetConfig<PropConfigItem>(mhci.ItemIcon4);
            m_quality4 = pi.Grade;
        }
        if (mhci.ItemIcon5 != string.Empty)
        {
            PropConfigItem pi = ConfigManager.GetConfig<PropConfigItem>(mhci.ItemIcon5);
            m_quality5 = pi.Grade;
        }

        SetActiveImg(mhci.ItemIcon1, ItemIds[0], m_quality1, ItemFrames[0]);
        SetActiveImg(mhci.ItemIcon2, ItemIds[1], m_quality2, ItemFrames[1]);
        SetActiveImg(mhci.ItemIcon3, ItemIds[2], m_quality3, ItemFrames[2]);
        SetActiveImg(mhci.ItemIcon4, ItemIds[3], m_quality4, ItemFrames[3]);
        SetActiveImg(mhci.ItemIcon5, ItemIds[4], m_quality5, ItemFrames[4]);

        foreach (var frame in Frames)
        {
            frame.SetActive(false);
        }
        // All frames are hidden, then FrameQuality is used as an index, so it must lie within
        // Frames.
        Frames[mhci.FrameQuality].SetActive(true);

        GoldLab.text = mhci.Gold;
        PowerLab.text = mhci.Energy.ToString();
        // Remaining attempts over the total, e.g. PassCount 5 and attCount 2 gives "3/5".
        AttCountLab.text = (mhci.PassCount - mni.attCount).ToString() + "/" + mhci.PassCount.ToString();
        HeroImg.spriteName = mhci.HeroIcon;
        HeroImg.MakePixelPerfect();
        LevelLab.text = mhci.Name;
        SaodangCount.text = GetVipSweepCount().ToString();
    }

    int GetVipSweepCount()
    {
        // Fixed daily cap minus sweeps done, never below zero, e.g. 53 sweeps gives 0.
        int sweepCount = 50;
        int remainCount = sweepCount - PlayerData.SweepCount;
        if (remainCount < 0)
        {
            remainCount = 0;
        }
        return remainCount;
    }

    void SetActiveImg(string imgname, UISprite usp, int qname, UISprite qsp)
    {
        Transform t = usp.transform.parent;
        // The slot's parent is renamed to the item ID so OnShowWeaponClick can read it from
        // obj.name; empty IDs hide the slot.
        t.name = imgname;
        if (!string.IsNullOrEmpty(imgname))
        {
            usp.spriteName = imgname;
            // IDs starting with "42000" get the special frame, others "frame" plus the grade, e.g.
            // grade 3 gives "frame3"; non-empty IDs need at least five characters.
            if (imgname.Substring(0, 5) == "42000")
            {
                qsp.spriteName = "framepis";
            }
            else
            {
                qsp.spriteName = "frame" + qname;
            }
            t.gameObject.SetActive(true);
        }
        else
        {
            t.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置星级数量
    /// </summary>
    /// <param name="num"></param>
    public void SetStarCount(MapHardConfigItem mh, int num = 0)
    {
        // All stars are hidden first; a num outside 1 to 3 leaves them hidden and m_starCount
        // unchanged.
        foreach (var go in StarObjs)
        {
            go.SetActive(false);
        }
        if (num > 0 && num <= 3)
        {
            m_starCount = num;

            int index = 0;

            // LockCount chooses one of three layouts for the two lock sprites and the star sprite;
            // any value other than 1 or 2 uses the last.
            if (mh.LockCount == 1)
            {
                Sprite2.spriteName = "1_0010";
                Sprite2.transform.localPosition = new Vector3(-133f, -338.0444f, 0f);
                Sprite3.spriteName = "1_0010";
                Sprite3.transform.localPosition = new Vector3(5f, -338.0444f, 0f);
                Star.spriteName = "1_0024_4";
                Star.transform.localPosition = new Vector3(-191.5195f, -121.4261f, 0f);
            }
            else if (mh.LockCount == 2)
            {
                Sprite2.spriteName = "1_0003";
                Sprite2.transform.localPosition = new Vector3(-133f, -361.6647f, 0f);
                Sprite3.spriteName = "1_0010";
                Sprite3.transform.localPosition = new Vector3(5f, -338.0444f, 0f);
                Star.spriteName = "1_0024_5";
                Star.transform.localPosition = new Vector3(-167.2072f, -118.5f, 0f);
            }
            else
            {
                Sprite2.spriteName = "1_0003";
                Sprite2.transform.localPosition = new Vector3(-133f, -361.6647f, 0f);
                Sprite3.spriteName = "1_0003";
                Sprite3.transform.localPosition = new Vector3(5f, -361.6647f, 0f);
                Star.spriteName = "1_0009";
                Star.transform.localPosition = new Vector3(-131.9863f, -118.5f, 0f);
            }

            Sprite2.MakePixelPerfect();
            Sprite3.MakePixelPerfect();
            Star.MakePixelPerfect();
            MapHardConfigItem LastLevel = ConfigManager.GetConfig<MapHardConfigItem>(M_gkId);
            CacheData cd = AppRoot.GetInstance<CacheData>();
            // Integer division by 100000 tests whether the previous level (LastID) lies on the
            // same map, e.g. 1234567 / 100000 = 12.
            int beforeMap = M_gkId / 100000;
            int beforeMap2 = LastLevel.LastID / 100000;
            string str = LastLevel.LastID.ToString();
            if (beforeMap == beforeMap2)
            {
                // Hard unlocks when the previous level has more than one star and this one has at
                // least one; Very Hard needs more than two and at least two. The buttons are only
                // ever turned on here.
                if (cd.MapData[cd.SelectMapName].infos[str].star > 1 && m_starCount > 0)
                {
                    HardBtn.SetActive(true);
                    LockImgH.SetActive(false);
                }
                if (cd.MapData[cd.SelectMapName].infos[str].star > 2 && m_starCount > 1)
                {
                    VeryHardBtn.SetActive(true);
                    LockImgVH.SetActive(false);
                }
            }
            else
            {
                if (LastLevel.LastID != -1)
                {
                    // Derives the previous map's name by decrementing the last character, which
                    // must be a digit, e.g. "Map3(Clone)" becomes "Map2(Clone)".
                    string mapname = cd.SelectMapName.Replace("(Clone)", string.Empty);
                    beforeMap = System.Convert.ToInt32(mapname[mapname.Length - 1].ToString());
                    beforeMap2 = beforeMap - 1;
                    mapname = mapname.Replace(beforeMap.ToString(), beforeMap2.ToString()); ;
                    mapname += "(Clone)";
                    if (cd.MapData.ContainsKey(mapname))
                    {
                        if (cd.MapData[mapname].infos[str].star > 1 && m_starCount > 0)
                        {
                            HardBtn.SetActive(true);
                            LockImgH.SetActive(false);
                        }
                        if (cd.MapData[mapname].infos[str].star > 2 && m_starCount > 1)
                        {
                            VeryHardBtn.SetActive(true);
                            LockImgVH.SetActive(false);
                        }
                    }
                    else
                    {
                        // When the previous map's data is not in MapData, MapBData keyed by level
                        // ID is used instead.
                        if (cd.MapBData[str].star > 1 && m_starCount > 0)
                        {
                            HardBtn.SetActive(true);
                            LockImgH.SetActive(false);
                        }
                        if (cd.MapBData[str].star > 2 && m_starCount > 1)
                        {
                            VeryHardBtn.SetActive(true);
                            LockImgVH.SetActive(false);
                        }
                    }
                }
                else
                {
                    // With no previous level (LastID -1), unlocking depends only on this level's
                    // stars and its LockCount.
                    if (m_starCount > 0 && mh.LockCount >= 2)
                    {
                        HardBtn.SetActive(true);
                        LockImgH.SetActive(false);
                    }
                    if (m_starCount > 1 && mh.LockCount >= 3)
                    {
                        VeryHardBtn.SetActive(true);
                        LockImgVH.SetActive(false);
                    }
                }
            }

            // Turns on the first num star objects, e.g. num 2 shows the first two.
            foreach (var star in StarObjs)
            {
                if (index < num)
                {
                    star.SetActive(true);
                    index++;
                }
                else
                {
                    return;
                }
            }
        }
    }

    #region 事件监听

    /// <summary>
    /// Checks run in order: attempts left, player level 7, energy, sweeps left; the first one that
    /// fails shows a message and stops.
    /// </summary>
    internal void OnSaodangClick()
    {
        if (m_mhci.PassCount - mapNodeUI.attCount <= 0)
        {
            var game_ui_manager = AppRoot.GetInstance<GameUIManager>();
            game_ui_manager.ShowWord("攻打次数不足");
            return;
        }

        if (PlayerData.Lv < 7)
        {
            var game_ui_manager = AppRoot.GetInstance<GameUIManager>();
            game_ui_manager.ShowWord("未达到解锁等级");
            return;
        }

        if (m_mhci.Energy > PlayerData.RoleData.energy)
        {
            var game_ui_manager = AppRoot.GetInstance<GameUIManager>();
            game_ui_manager.ShowConfirm("体力值不足 无法攻打！", OnYesBtnClick);
            return;
        }
        if (GetVipSweepCount() == 0)
        {
            GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
            gm.ShowWord("扫荡次数不足");
        }
        else
        {
            DoSweep();
        }
    }

    void Cancel()
    {
    }

    void CheckSweep()
    {
        GameUIManager pGameUIManager = AppRoot.GetInstance<GameUIManager>();
        // Spends 5 ingots, then sweeps; with fewer it only shows a message.
        if (PlayerData.Ingot >= 5)
        {
            PlayerCost cost = new PlayerCost() { Ingot = 5 };
            PlayerData.Cost(cost);
            DoSweep();
        }
        else
        {
            pGameUIManager.ShowWord("元宝不足无法扫荡");
        }
    }

    void DoSweep()
    {
        string attConfigId = m_mhci.ID;
        string preConfigId = m_mhci.ID.Substring(0, 4);

        // Replaces the first four characters with the first three plus "1", e.g. "1234567" becomes
        // "1231567", so the ID sent is always the normal-difficulty one; the difficulty travels
        // separately in m_wantAttLevel.
        string attConfigId2 = (attConfigId.Replace(preConfigId, m_mhci.ID.Substring(0, 3) + (1)));
        int configId2 = System.Convert.ToInt32(attConfigId2);

        StartCoroutine(AttackLevelRequire(configId2));

    }

    void OnYesBtnClick()
    {
    }

    internal void OnAttClick()
    {
        // Checks the level limit, attempts and energy before opening the team UI.
        if (PlayerData.Lv < m_mhci.LimitLv)
        {
            var game_ui_manager = AppRoot.GetInstance<GameUIManager>();
            game_ui_manager.ShowWord("需要提升等级到" + m_mhci.LimitLv + "后才能攻打");
            return;
        }
        if (m_mhci.PassCount - mapNodeUI.attCount <= 0)
        {
            var game_ui_manager = AppRoot.GetInstance<GameUIManager>();
            game_ui_manager.ShowWord("攻打次数不足");
            return;
        }
        if (m_mhci.Energy > PlayerData.RoleData.energy)
        {
            var game_ui_manager = AppRoot.GetInstance<GameUIManager>();
            game_ui_manager.ShowConfirm("体力值不足 无法攻打！", OnYesBtnClick);
            return;
        }
        string interactiveType = "Game_MapS1";
        // Hides the popup, opens team selection with the GetHeros filter, stores the star count on
        // BattleManager, then destroys the popup.
        this.gameObject.SetActive(false);
        GameUIManager game_ui = AppRoot.GetInstance<GameUIManager>();
        game_ui.ShowTeamUI(m_mhci, interactiveType, false, GetHeros, M_gkId);
        AppRoot.GetInstance<BattleManager>().CurMapStar = this.m_starCount;
        OnClose();
    }

    private bool GetHeros(GameData.RedHeroData arg)
    {
        // Only entries that are heroes and not the player pass the filter.
        if (arg.IsPlayer)
        {
            return false;
        }
        if (!arg.IsHero)
        {
            return false;
        }
        return true;
    }

    internal void OnShowWeaponClick(GameObject obj)
    {
        // "item" is the name of an unfilled slot; any other name is a prop ID set by SetActiveImg,
        // and PropType 1 gets the equipment tip.
        if (obj.name != "item")
        {
            var prop_data = new GameData.ModelPropData(obj.name, 1, 1);
            var pc_item = ConfigManager.GetConfig<PropConfigItem>(obj.name);
            if (pc_item.PropType == 1)
            {
                AppRoot.GetInstance<GameUIManager>().ShowEquipTip(prop_data, null, null, NewEquipTipOperation.OnlyShow);
            }
            else
            {
                AppRoot.GetInstance<GameUIManager>().ShowPropTip(prop_data, null, null, false);
            }

        }
    }

    IEnumerator AttackLevelRequire(int cid)
    {
        // Waits for hero data before building the request.
        yield return this.StartCoroutine(PlayerData.WaitGetHero());
        NetworkManager net = AppRoot.GetInstance<NetworkManager>();
        BattleConsume con = new BattleConsume() { result = 1, heros = new List<int>() };
        con.heros.Add(PlayerData.PlayerHeroID);
        LastSaodangId = cid;
        // The node's attempt count goes up before the request is sent.
        mapNodeUI.attCount = mapNodeUI.attCount + 1;

        yield return this.StartCoroutine(net.SweepBattlePost(cid, m_wantAttLevel, con, OnBattleRewardRes));
    }

    void OnBattleRewardRes(SerData.BattleRewardRes obj)
    {
        var cd = AppRoot.GetInstance<CacheData>();
        cd.Num_add(10, 1);
        var bm = AppRoot.GetInstance<BattleManager>();
        var rewards = bm.DealResultValueInPVE(obj, true, m_mhci.Energy, true);
        AppRoot.GetInstance<GameUIManager>().ShowMultyAtkRewardPanel(obj, rewards, obj.exp, this);
        this.gameObject.SetActive(false);
        RedPointManager redpoint = AppRoot.GetInstance<RedPointManager>();
        redpoint.OnMapNodeSaodang(LastSaodangId.ToString());

        if (obj.roleUpgradeAwards != null)
        {
            var game_ui_manager = AppRoot.GetInstance<GameUIManager>();
            game_ui_manager.ShowLevelUpUI(0, PlayerData.RoleData, obj.roleUpgradeAwards);
            // Destroy takes effect at the end of the frame, so the updates below still run after
            // OnClose.
            OnClose();
        }

        var cacheData = AppRoot.GetInstance<CacheData>();
        // The attack count for the swept ID must already exist in atkInfos for the current map.
        cacheData.MapData[cacheData.SelectMapName].atkInfos[LastSaodangId.ToString()] += 1;

        PlayerData.SweepCount += 1;

        AttCountLab.text = (m_mhci.PassCount - mapNodeUI.attCount).ToString() + "/" + m_mhci.PassCount.ToString();
        SaodangCount.text = GetVipSweepCount().ToString();
    }

    internal void OnOperationSelect(UICheckbox sender)
    {
        // Only the checkbox being ticked reacts; its name maps to difficulty 1, 2 or 3.
        if (sender.isChecked)
        {
            switch (sender.name)
            {
                case "nomal":
                    SelectLevel(1);
                    break;
                case "hard":
                    SelectLevel(2);
                    break;
                case "veryhard":
                    SelectLevel(3);
                    break;
            }
        }
    }

    void SelectLevel(int index)
    {
        // Level index is 0-based here, e.g. difficulty 2 passes 1.
        SetSaoDangActive(index - 1);
        string attConfigId = m_mhci.ID;
        string preConfigId = m_mhci.ID.Substring(0, 4);
        // Sets the fourth character to the difficulty, e.g. "1231567" with index 3 becomes
        // "1233567".
        string attConfigId2 = (attConfigId.Replace(preConfigId, m_mhci.ID.Substring(0, 3) + (index)));
        m_mhci = ConfigManager.GetConfig<MapHardConfigItem>(attConfigId2);
        m_wantAttLevel = index;
        foreach (var go in Levels)
        {
            go.SetActive(false);
        }
        Levels[index - 1].SetActive(true);
        SetActiveImg(m_mhci.ItemIcon1, ItemIds[0], m_quality1, ItemFrames[0]);
        SetActiveImg(m_mhci.ItemIcon2, ItemIds[1], m_quality2, ItemFrames[1]);
        SetActiveImg(m_mhci.ItemIcon3, ItemIds[2], m_quality3, ItemFrames[2]);
        SetActiveImg(m_mhci.ItemIcon4, ItemIds[3], m_quality4, ItemFrames[3]);
        SetActiveImg(m_mhci.ItemIcon5, ItemIds[4], m_quality5, ItemFrames[4]);

        GoldLab.text = m_mhci.Gold;
    }

    void SetSaoDangActive(int level)
    {
        // A difficulty can be swept once the stars earned exceed its 0-based index, e.g. 2 stars
        // allow normal and hard.
        if (m_starCount > level)
        {
            if (PlayerData.Lv < 7)
            {
                LockBtnImg.SetActive(true);
                Lable.gameObject.SetActive(true);
                SaodangLab.gameObject.SetActive(false);
                SaodangCount.gameObject.SetActive(false);
                BtnSaodang.collider.enabled = false;
            }
            else
            {
                SaodangLab.gameObject.SetActive(true);
                SaodangCount.gameObject.SetActive(true);
            }
            LockBtnImg.SetActive(false);
            BtnSaodang.SetActive(true);
            BtnSaodang.collider.enabled = true;
        }
        else
        {
            // Below player level 7 the lock label stays visible; the sweep button is shown but
            // cannot be clicked.
            if (PlayerData.Lv >= 7)
            {
                this.Lable.gameObject.SetActive(false);
            }
            else
            {
                Lable.gameObject.SetActive(true);
            }
            BtnSaodang.SetActive(true);
            BtnSaodang.collider.enabled = false;
            LockBtnImg.SetActive(true);
            SaodangLab.gameObject.SetActive(false);
            SaodangCount.gameObject.SetActive(false);
        }
    }
    #endregion

    #region 美术修饰

    void OnClose()
    {
        base.OnClose();
        // Calls the base close, then removes the popup's GameObject.
        Destroy(gameObject);
    }

    public void Show(int gkId)
    {
        this.M_gkId = gkId;
    }


    #endregion
}
