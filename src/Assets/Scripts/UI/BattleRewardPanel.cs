/*
 * Shows the end-of-battle reward panel: Show copies gold, food and exp from the battle result into
 * fields and records any pending level-up. PlayUIAnim then starts a chain of iTween scale-ins in
 * which each "oncomplete" callback, called by string name, turns on the next panel: star image,
 * then background, then the text panel (count-up numbers and role slider), then heroes, then
 * items. The m_ain flag gates each next tween. Stop clears it and calls PalyPoint, which snaps
 * every panel to its final place and writes the final values at once. The close collider stays
 * locked while a level-up notice is pending. Its UIButtonMessage function name is switched so that
 * a click opens the level-up UI first and then closes.
 */
using System.Collections;
using System.Collections.Generic;
using GameData;
using SerData;
using UnityEngine;


    /// <summary>
    /// OnClose is overridden so the battle is exited before the base panel closes.
    /// </summary>
    public class BattleRewardPanel : GamePanel
    {
        public UILabel Exp;
        public UILabel Food;
        public UILabel Gold;
        public UILabel Honor;
        public UILabel Lv;
        public UISlider RoleSlider;
        /// <summary>
        /// Shows the sprite "two" or "three" for a reward multiple of 2 or 3 and is hidden for any
        /// other value.
        /// </summary>
        public UISprite Multiple;
        public UIGrid ItemGrid;
        public UILabel ItemDes;
        public UIGrid HeroGrid;
        public GameObject Eff;
        public GameObject StarWinImg;
        public GameObject bgImg;
        public GameObject textPanel;
        public GameObject heroPanel;
        public GameObject itemPanel;
        public GameObject burningPanel;
        /// <summary>
        /// Click area for closing. Its UIButtonMessage functionName is switched between
        /// OnActiveLevelUp and OnClose, and it is disabled while a level-up is pending.
        /// </summary>
        public BoxCollider collider;
        /// <summary>
        /// Enabled only by OnBurningOver, after the burning panel has finished scaling in.
        /// </summary>
        public BoxCollider burningColl;
        public BoxCollider fastShowColl;

        /// <summary>
        /// Slot lists indexed in parallel with the reward item list. Item i uses Items[i],
        /// ItemEffsFrist[i] and ItemEffsNext[i], so each list needs at least as many entries as
        /// rewarded items.
        /// </summary>
        public List<PropUIData> Items = new List<PropUIData>();
        public List<GameObject> ItemEffsFrist = new List<GameObject>();
        public List<GameObject> ItemEffsNext = new List<GameObject>();
        /// <summary>
        /// Filled from index 0 upward, skipping the player's own hero, so used slots stay
        /// contiguous.
        /// </summary>
        public List<BattleRewardHeroControl> Heros = new List<BattleRewardHeroControl>();

        /// <summary>
        /// Set once the level-up UI has been opened, so later checks do not redirect the collider
        /// to it again.
        /// </summary>
        private bool isShowLevelUI;
        /// <summary>
        /// Set by Show when level-up data exists. While true, OnClose returns early and Stop leaves
        /// the collider off. OnActiveWin clears it.
        /// </summary>
        private bool isLockCollider;
        private BattleField m_battle;
        private LevelUpData m_levelUpData;
        private RewardOldData m_olddata;
        private List<RedHeroBattleData> m_oldhero;
        private List<SerRedHeroData> m_newhero;
        private IReward m_res;

        /// <summary>
        /// Targets of the count-up tweens and of PalyPoint. CurLv is the base level that
        /// SlideChange adds whole slider units to.
        /// </summary>
        private int AddExp;
        private int AddGold;
        private int AddFood;
        private int CurLv;

        private PropUIData m_selldata;

        /// <summary>
        /// True while the animation chain is running. After Stop clears it, callbacks still
        /// activate their panel but schedule no further tween, so the chain ends.
        /// </summary>
        private bool m_ain = true;
        private bool time = true;

        /// <summary>
        /// The burning panel only animates when fastShowColl is assigned, but the battle is stored
        /// either way. OnBurningOver runs after the 0.5 s scale-in.
        /// </summary>
        public void PlayBurningWinAnim(BattleField battle)
        {
            if (fastShowColl)
            {
                fastShowColl.enabled = false;
                burningPanel.SetActive(true);
                iTween.ScaleFrom(burningPanel, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "oncomplete", "OnBurningOver", "oncompletetarget", gameObject));
            }
            m_battle = battle;
        }

        /// <summary>
        /// 播放回合制结算界面
        /// </summary>
        /// <param name="oldhero"></param>
        /// <param name="newhero"></param>
        /// <param name="addexp"></param>
        /// <param name="res"></param>
        public void PlayUIAnim(List<RedHeroBattleData> oldhero, List<SerRedHeroData> newhero, int addexp, IReward res)
        {
            // addexp is not stored. The chain reads AddExp, which Show has already set.
            m_oldhero = oldhero;
            m_newhero = newhero;
            m_res = res;
            // PlayAnim waits 0.5 s before the first scale-in starts the callback chain.
            StartCoroutine(PlayAnim());
        }

        /// <summary>
        /// 所有动画完成后，动画之间用字符串调用函数播放
        /// </summary>
        public void OnStarWinImgShowOK()
        {
            // Runs when StarWinImg finishes scaling in. The effect and background are shown even
            // when m_ain is false, but the next step is queued only when it is true.
            Eff.SetActive(true);
            bgImg.SetActive(true);
            if (m_ain)
            {
                iTween.ScaleFrom(bgImg, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "oncomplete", "OnBgImgShowOK", "oncompletetarget", gameObject));
            }
        }
        public void OnBgImgShowOK()
        {
            textPanel.SetActive(true);
            // The counters start from 0 while the panel scales in.
            TextAnim(m_oldhero, m_newhero);
            if (m_ain)
            {
                iTween.ScaleFrom(textPanel, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "oncomplete", "TextPanelShowOK", "oncompletetarget", gameObject));
            }
        }
        public void TextPanelShowOK()
        {
            heroPanel.SetActive(true);
            if (m_ain)
            {
                iTween.ScaleFrom(heroPanel, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "oncomplete", "HeroPanelShowOK", "oncompletetarget", gameObject));
            }
            // Hero slots are filled whether or not the panel animates.
            HeroAnim(m_oldhero, m_newhero, AddExp);
        }
        public void HeroPanelShowOK()
        {
            itemPanel.SetActive(true);
            if (m_ain)
            {
                iTween.ScaleFrom(itemPanel, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "oncomplete", "ItemPanelShowOK", "oncompletetarget", gameObject));
            }
            // The 0.5 s item delay equals the panel's 0.5 s scale-in.
            ItemAnim(m_res, 0.5f);
            if (isLockCollider)
                return;
        }

        /// <summary>
        /// 关闭所有动画
        /// </summary>
        public void Stop()
        {
            // The collider is re-enabled only when no level-up lock is active, so a pending
            // level-up still blocks closing.
            if (isLockCollider)
            {
            }
            else
            {
                collider.enabled = true;
            }
            fastShowColl.enabled = false;
            // Running tweens continue for 1.5 s. After that, iTween.Stop() with no arguments stops
            // every iTween in the scene.
            StartCoroutine(iTweenStop());
            PalyPoint();
            // m_ain is cleared after PalyPoint. Any ShowItemsGet coroutine still running sees
            // false at its next check and finishes without waits.
            m_ain = false;
        }
        IEnumerator iTweenStop()
        {
            yield return new WaitForSeconds(1.5f);
            iTween.Stop();
        }
        public void PalyPoint()
        {
            // Snaps every panel to fixed local positions and full scale, then writes final values
            // instead of counting up.
            bgImg.SetActive(true);
            bgImg.transform.localPosition = new Vector3(0, 0, 0);
            bgImg.transform.localScale = new Vector3(1, 1, 1);
            Eff.SetActive(true);
            Eff.transform.localPosition = new Vector3(0, 170, 59.37f);

            textPanel.SetActive(true);
            textPanel.transform.localPosition = new Vector3(-209.9f, 162.2f, -66.33f);
            heroPanel.SetActive(true);
            heroPanel.transform.localPosition = new Vector3(-234.6484f, 38.9f, -80);
            itemPanel.SetActive(true);
            itemPanel.transform.localPosition = new Vector3(-247.4f, -146.7f, -60.06f);

            Gold.text = AddGold.ToString();
            Food.text = AddFood.ToString();
            Exp.text = AddExp.ToString();
            Lv.text = "Lv. " + CurLv;
            // Text sets the level label and slider directly. With a pending level-up it may open
            // the level-up UI at once.
            Text(m_oldhero, m_newhero);
            // Runs the hero fill again. Slots are reassigned from index 0, so the earlier fill is
            // overwritten, not duplicated.
            StartCoroutine(ShowHeroChange(m_oldhero, m_newhero, AddExp));
            if (m_res != null)
            {
                // Shows all item icons without the two-step effect sequence.
                ItemsGet(m_res.items, m_res.itemsCount);
            }
        }

        /// <summary>
        /// Index i runs over items, itemsCount and Items in parallel. A null entry is skipped and
        /// its slot stays hidden. ItemDes appears only when there are no items.
        /// </summary>
        private void ItemsGet(List<SerBagPropData> items, List<int> itemsCount)
        {
            if (items != null && items.Count > 0)
            {
                if (ItemDes != null) ItemDes.gameObject.SetActive(false);

                int len = items.Count;
                for (int i = 0; i < len; ++i)
                {
                    SerBagPropData data = items[i];
                    if (data == null)
                        continue;
                    int ct = itemsCount[i];
                    Items[i].transform.parent.gameObject.SetActive(true);
                    BagPropData item = new BagPropData(data);
                    PropGridHelp.ShowIcon(Items[i], item, ct, 1);
                    iTween.ScaleFrom(Items[i].transform.parent.gameObject, iTween.Hash("scale", Vector3.zero, "time", 1));
                }
            }
            else if (ItemDes != null)
                ItemDes.gameObject.SetActive(true);

            //等级升级显示
            if (m_levelUpData != null && !isShowLevelUI)
            {
                // Routes the next collider click to OnActiveLevelUp instead of closing.
                UIButtonMessage ubm = collider.GetComponent<UIButtonMessage>();
                ubm.functionName = "OnActiveLevelUp";
            }
        }

        /// <summary>
        /// Finds the player's hero position a in oldHeros and uses the same a in generals, so both
        /// lists must share order. If the hero is absent, a equals Count and the method returns.
        /// </summary>
        private void Text(List<RedHeroBattleData> oldHeros, List<SerRedHeroData> generals)
        {
            
            if (oldHeros != null && generals != null)
            {
                int a = 0;
                foreach (RedHeroBattleData tem in oldHeros)
                {
                    if (tem.GeneralID == PlayerData.PlayerHeroID)
                        break;
                    a++;
                }
                if (a >= oldHeros.Count || a >= generals.Count)
                    return;
                if (generals.Count > 0)
                {                   
                    Lv.text = "Lv" + (generals[a].level).ToString();
                    Debug.Log("lv:"+generals[a].level);
                }
                RedHeroBattleData oldhero = null;
                if (oldHeros.Count > 0)
                {
                    oldhero = oldHeros[a];
                }
                else
                {
                    oldhero = new RedHeroBattleData(new SerRedHeroData());
                }
                                      
                if (generals.Count > 0)
                {
                    SerRedHeroData datas = generals[a];
                    LevelConfigItem cfg = ConfigManager.GetConfig<LevelConfigItem>(datas.level);
                    // Overwrites the label set above with the player's current level, which CurLv
                    // also takes.
                    Lv.text = "Lv. " + PlayerData.Lv;
                    CurLv = PlayerData.Lv;
                    float sli;
                    if (oldhero.Level != datas.level)
                    {
                        LevelConfigItem oldcfg = ConfigManager.GetConfig<LevelConfigItem>(datas.level);
                        // Slider value is the fraction of the new level plus whole levels gained.
                        // For example, 30 of 120 exp after going from level 5 to 6 gives 0.25 + 1
                        // = 1.25.
                        sli = ((float)datas.exp / (float)oldcfg.Exp) + (datas.level - oldhero.Level);
                    }
                    else
                    {
                        sli = ((float)datas.exp / (float)cfg.Exp);
                    }
                    if (m_levelUpData != null && !isShowLevelUI)
                    {
                        // Opens the level-up UI immediately when it is pending and not yet shown.
                        OnActiveLevelUp();
                    }
                    // Set directly here, so a value of 1 or more is not split the way SlideChange
                    // splits it.
                    RoleSlider.gameObject.GetComponent<UISlider>().sliderValue = sli;
                }
                HeroGrid.Reposition();
            }
        }

        IEnumerator PlayAnim()
        {
            yield return new WaitForSeconds(0.5f);
            StarWinImg.SetActive(true);
            // Starts the callback chain; OnStarWinImgShowOK runs on completion.
            iTween.ScaleFrom(StarWinImg, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "oncomplete", "OnStarWinImgShowOK", "oncompletetarget", gameObject));
        }
        /// <summary>
        /// 等动画完成后解除碰撞体的锁定
        /// </summary>
        private void OnActiveWin()
        {
            // Restores the scale that OnActiveLevelUp set to zero, and unlocks closing.
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            isLockCollider = false;
            collider.enabled = true;
        }

        /// <summary>
        /// 显示战斗结局
        /// </summary>
        /// <param name="iswin"></param>
        /// <param name="res"></param>
        /// <param name="battle"></param>
        /// <param name="olddata"></param>
        public void Show(bool iswin, BattleRewardRes res, BattleField battle, RewardOldData olddata)
        {
            m_battle = battle;
            m_levelUpData = null;//用来显示升级公告的
            m_olddata = olddata;
            // consume is only read for PVP results.
            BattleConsume consume = (BattleConsume)m_battle.Consume;
            // On a loss, only the battle and old data are stored and nothing is shown.
            if (!iswin)
                return;

            if (res != null)
            {
                m_levelUpData = res.roleUpgradeAwards;
                Honor.text = res.tokens.ToString();
                // Arg types not listed leave AddGold, AddFood and AddExp with their previous
                // values.
                switch (m_battle.Arg.ArgType)
                {
                    case EmBattleArgType.PVP:
                        AddGold = consume.get_gold;
                        AddFood = consume.get_food;
                        break;

                    case EmBattleArgType.PVENormal:
                    case EmBattleArgType.Tutorials:
                        if (res.multiple == 2)
                        {
                            Multiple.spriteName = "two";
                        }
                        else if (res.multiple == 3)
                        {
                            Multiple.spriteName = "three";
                        }
                        else
                        {
                            Multiple.gameObject.SetActive(false);
                        }
                        AddGold = res.gold;
                        AddFood = res.food;
                        AddExp = res.exp;
                        break;

                }

                // Locks closing until the level-up flow has run.
                if (m_levelUpData != null)
                {
                    isLockCollider = true;
                    collider.enabled = false;
                }

                // The animation gets the old heroes from before the update and the new server
                // heroes. The PlayerData update below runs first, because PlayAnim waits before
                // anything is shown.
                PlayUIAnim(olddata.OldHeros, res.generals, res.exp, res);
                if (res.generals != null)
                {
                    foreach(SerData.SerRedHeroData hero in res.generals)
                    {
                        // Heroes with no PlayerData entry are skipped.
                        RedHeroData redata = PlayerData.GetRedHero(hero.general_id);
                        if (redata != null)
                        {
                            PlayerData.ChangeHero(redata, new RedHeroBattleData(hero));
                        }
                    }
                }
            }
            else
            {
                //战败状态
                List<RedHeroBattleData> oldHeros = new List<RedHeroBattleData>();
                List<SerRedHeroData> generals = new List<SerRedHeroData>();
                // With empty lists, Text, TextAnim and ShowHeroChange find no hero and skip hero
                // work.
                PlayUIAnim(oldHeros, generals,0,res);
            }
        }
        /// <summary>
        /// 数字上变的效果
        /// </summary>
        /// <param name="oldHeros"></param>
        /// <param name="generals"></param>
        private void TextAnim(List<RedHeroBattleData> oldHeros, List<SerRedHeroData> generals)
        {
            // Each counter tweens from 0 to its target over 1 s, and the LabNumChange callbacks
            // write each step into the label.
            iTween.ValueTo(Gold.gameObject, iTween.Hash("from", 0, "to", AddGold, "time", 1, "onupdate", "LabNumChange1", "onupdatetarget", gameObject));
            iTween.ValueTo(Food.gameObject, iTween.Hash("from", 0, "to", AddFood, "time", 1, "onupdate", "LabNumChange2", "onupdatetarget", gameObject));
            iTween.ValueTo(Exp.gameObject, iTween.Hash("from", 0, "to", AddExp, "time", 1, "onupdate", "LabNumChange3", "onupdatetarget", gameObject));
            if (oldHeros != null && generals != null)
            {
                int a = 0;
                foreach (RedHeroBattleData tem in oldHeros)
                {
                    if (tem.GeneralID == PlayerData.PlayerHeroID)
                        break;
                    a++;
                }
                // Same player-hero lookup as Text, with the same parallel-order requirement.
                if (a >= oldHeros.Count || a >= generals.Count)
                    return;
                RedHeroBattleData oldhero = null;
                if (oldHeros.Count > 0)
                {
                    oldhero = oldHeros[a];
                }
                else
                {
                    oldhero = new RedHeroBattleData(new SerRedHeroData());
                }
                if (generals.Count > 0)
                {
                    SerRedHeroData datas = generals[a];
                    LevelConfigItem cfg = ConfigManager.GetConfig<LevelConfigItem>(datas.level);
                    // The start fraction is measured against the exp requirement of the new level
                    // from cfg.
                    float oldSli = (float)oldhero.Exp / (float)cfg.Exp;
                    // The label starts at the old level and SlideChange raises it as the value
                    // passes whole numbers.
                    Lv.text = "Lv. " + oldhero.Level;
                    CurLv = oldhero.Level;
                    float sli;
                    if (oldhero.Level != datas.level)
                    {
                        LevelConfigItem oldcfg = ConfigManager.GetConfig<LevelConfigItem>(datas.level);
                        sli = ((float)datas.exp / (float)oldcfg.Exp) + (datas.level - oldhero.Level);
                    }
                    else
                    {
                        sli = ((float)datas.exp / (float)cfg.Exp);
                    }
                    // Without animation, Text sets the slider from PalyPoint instead.
                    if (m_ain)
                        iTween.ValueTo(RoleSlider.gameObject, iTween.Hash("from", oldSli, "to", sli, "time", 1, "onupdate", "SlideChange", "onupdatetarget", gameObject));
                }
            }
        }
        private void HeroAnim(List<RedHeroBattleData> oldhero, List<SerRedHeroData> newhero, int addexp)
        {
            StartCoroutine(ShowHeroChange(oldhero, newhero, addexp));
        }
        /// <summary>
        /// With a null res, no item sequence runs, so the collider is not re-enabled here.
        /// </summary>
        private void ItemAnim(IReward res, float delay)
        {
            if (res != null)
            {
                StartCoroutine(ShowItemsGet(res.items, res.itemsCount, delay));
            }
        }

        private void LabNumChange1(int value)
        {
            Gold.text = value.ToString();
        }
        private void LabNumChange2(int value)
        {
            Food.text = value.ToString();
        }
        private void LabNumChange3(int value)
        {
            Exp.text = value.ToString(); 
        }
        /// <summary>
        /// Splits whole levels from the fraction. For example, CurLv 5 and value 1.25 show "Lv. 6"
        /// and a slider of 0.25. Values below 1 leave the label unchanged.
        /// </summary>
        private void SlideChange(float value)
        {
            if (value >= 1)
            {
                Lv.text = "Lv. " + (CurLv + (int)value);
                value -= (int)value;
            }
            RoleSlider.sliderValue = value;
        }
        /// <summary>
        /// 大闹天宫关卡
        /// </summary>
        /// <param name="iswin"></param>
        /// <param name="res"></param>
        public void Show(bool iswin, SpecialRewardRes res, BattleField battle)
        {
            m_battle = battle;
            m_levelUpData = null;
            m_olddata = null;
            if (iswin)
            {
                if (res != null)
                {
                    Gold.text = res.gold.ToString();
                }

                PlayUIAnim(null, null, 0, res);
            }
        }


        /// <summary>
        /// Phase one shows each slot's first effect 0.3 s apart. Phase two swaps it for the second
        /// effect, shows the icon and scales it in. If Stop clears m_ain midway, later steps hide
        /// effects and set full scale with no waits.
        /// </summary>
        private IEnumerator ShowItemsGet(List<SerBagPropData> items, List<int> itemsCount, float delay)
        {
            yield return new WaitForSeconds(delay);
            if (items != null && items.Count > 0)
            {
                int len = items.Count;
                for (int i = 0; i < items.Count; ++i)
                {
                    if (m_ain)
                    {
                        // This loop indexes ItemEffsFrist for every item, including null entries
                        // that the second loop skips.
                        ItemEffsFrist[i].transform.localPosition = new Vector3(0,0,0);
                        ItemEffsFrist[i].SetActive(true);
                        yield return new WaitForSeconds(0.3f);
                    }
                    else
                    {
                        ItemEffsFrist[i].SetActive(false);
                    }
                }
                for (int i = 0; i < len; ++i)
                {
                    SerBagPropData data = items[i];
                    if (data == null)
                        continue;
                    int ct = itemsCount[i];
                    if (m_ain)
                    {
                        ItemEffsNext[i].SetActive(true);
                        ItemEffsFrist[i].SetActive(false);
                        yield return new WaitForSeconds(0.3f);
                    }
                    else
                    {
                        ItemEffsFrist[i].SetActive(false);
                        ItemEffsNext[i].SetActive(false);
                    }
                    Items[i].transform.parent.gameObject.SetActive(true);
                    BagPropData item = new BagPropData(data);
                    PropGridHelp.ShowIcon(Items[i], item, ct, 1);
                    if (m_ain)
                    {
                        iTween.ScaleFrom(Items[i].transform.parent.gameObject, iTween.Hash("scale", Vector3.zero, "time", 1));
                    }
                    else
                    {
                        Items[i].transform.parent.gameObject.transform.localScale = new Vector3(1,1,1);
                    }
                    ItemEffsNext[i].SetActive(false);
                }
            }
            else if (ItemDes != null)
                ItemDes.gameObject.SetActive(true);

            //等级升级显示
            if (m_levelUpData != null && !isShowLevelUI)
            {
                UIButtonMessage ubm = collider.GetComponent<UIButtonMessage>();
                ubm.functionName = "OnActiveLevelUp";
            }
            // Re-enabled even while locked. Clicks then go to OnActiveLevelUp when a level-up is
            // pending, and OnClose still returns while the lock stays set.
            collider.enabled = true;
        }

        /// <summary>
        /// Hides the panel by zero scale rather than deactivating it, and hands its gameObject to
        /// ShowLevelUpUI. The next collider click calls OnClose.
        /// </summary>
        private void OnActiveLevelUp()
        {
            GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
            gameObject.transform.localScale = Vector3.zero;
            ui.ShowLevelUpUI(0, m_olddata.OldRole, m_levelUpData,gameObject,false);
            isShowLevelUI = true;
            UIButtonMessage ubm = collider.GetComponent<UIButtonMessage>();
            ubm.functionName = "OnClose";
        }

        static Dictionary<string, int> yb;

        private IEnumerator ShowHeroChange(List<RedHeroBattleData> oldHeros, List<SerRedHeroData> generals, int exp)
        {
            if (generals != null && oldHeros != null)
            {
                // index counts filled slots separately from i, because the player's hero is
                // skipped.
                int index = 0;//用来保存很多关卡里不一定都会有英雄
                for (int i = 0; i < generals.Count; ++i)
                {
                    if (generals[i].general_id == PlayerData.PlayerHeroID)
                        continue;
                    // Old data is matched by the same position i, so generals and oldHeros must be
                    // parallel. The loop stops where oldHeros runs out.
                    if (i >= oldHeros.Count)
                        break;
                    // Yields once per hero, spreading the slot setup over frames.
                    yield return new WaitForSeconds(0);
                    SerRedHeroData data = generals[i];
                    RedHeroBattleData oldhero = oldHeros[i];
                    Heros[index].gameObject.SetActive(true);

                    // Each hero card's exp comes from the map difficulty config of the PVE
                    // ChildID, not from the exp parameter.
                    PVEBattleArg pveArg = (PVEBattleArg)m_battle.Arg;
                    MapHardConfigItem cfg = ConfigManager.GetConfig<MapHardConfigItem>(pveArg.ChildID);
                    Heros[index].SetData(oldhero, new RedHeroBattleData(data), cfg.Exp);
                    index++;
                }
                HeroGrid.Reposition();
            }
        }

        private void OnGetSoldiers()
        {
            // Sets the town screen to open and the level to return to, then closes, which exits
            // the battle.
            TownControl.Arg = EmMainUIBtnFuncType.BuildCampUI;
            m_battle.Arg.BackLevel = GameManager.TownTag;
            Close();
        }
        private void OnGetsSkill()
        {
            TownControl.Arg = EmMainUIBtnFuncType.HeroUI;
            m_battle.Arg.BackLevel = GameManager.TownTag;
            Close();
        }
        internal void OnFuncBtnClick(GameObject sender)
        {
            Debug.Log("OnFuncBtnClick");
            // Only btn1 and btn3 pick a town screen. Every button sets the return level, and none
            // closes the panel.
            switch (sender.name)
            {
                case "btn1":
                    TownControl.Arg = EmMainUIBtnFuncType.BuildCampUI;
                    break;


                case "btn2":
                    break;
                case "btn3":
                    TownControl.Arg = EmMainUIBtnFuncType.StrenthUI;
                    break;
                case "btn4":
                    break;
                case "btn5":
                    break;
                case "btn6":
                    break;
            }
            m_battle.Arg.BackLevel = GameManager.TownTag;
            
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        protected override void OnClose()
        {
            // Closing is ignored while a level-up is pending.
            if (isLockCollider)
                return;

            m_battle.BattleExit();
            m_battle = null;

            base.OnClose();
        }
        /// <summary>
        /// 点击Item
        /// </summary>
        /// <param name="sender"></param>
        internal void OnItemClick(GameObject sender)
        {
            // The clicked object must have a PropUIData in its children whose Prop is a
            // BagPropData. Equipment gets the equipment tip and everything else the generic prop
            // tip.
            m_selldata = sender.GetComponentInChildren<PropUIData>();
            BagPropData data = (BagPropData)m_selldata.Prop;
            if (data.PropType == EmPropType.Equipment)
            {
                Gui.ShowEquipTip(data, null, null, 0);
            }
            else
            {
                Gui.ShowPropTip(data, null, null, false, string.Empty);
            }
        }

        internal void OnBurningOver()
        {
            // Makes the burning panel clickable only after its scale-in ends.
            burningColl.enabled = true;
        }
    }
