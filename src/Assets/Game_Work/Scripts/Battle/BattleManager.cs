/*
 * Sets up every kind of battle (tutorial, PvP, normal and piece PvE, special, burning and report
 * replays), and applies battle results to the player's data afterwards. Each public Create… call
 * starts a coroutine that loads the level definition or asks the server, turns the config entries
 * into BattleNodeData keyed by position, and packs them into a battle argument. Every such path
 * ends in EnterBattle, which loads the battle scene, hands the argument to the BattleField and
 * drives the loading bar. PvE, special and burning setups keep their inputs in member fields
 * between the call and the coroutine, so those fields must be set before the coroutine reads them.
 * The DealResult… methods are called after a battle to merge server rewards into PlayerData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameData;
using SerData;
using UnityEngine;

public class BattleManager : MonoBehaviour, LinKing.IGameManager, INetReciver
{
    /// <summary>
    /// Level id used as the tutorial battle's level and as a special case when saving map progress
    /// in AttackMapNodeSuccess.
    /// </summary>
    public const string Tb1 = "10000000";
    public const string Tb2 = "10110001";
    public const string Tb3 = "10110002";
    /// <summary>
    /// True while EnterBattle runs; a second EnterBattle started meanwhile returns at once and its
    /// argument is dropped.
    /// </summary>
    private bool m_running;
    /// <summary>
    /// Guard for one pending server request. WaitSearchPvP and OnPVESpecialConfirm share it, so
    /// while either waits, the other also returns without sending anything.
    /// </summary>
    private bool m_wait;

    /// <summary>
    /// Heroes given to the last SearchPvP call; null means the search only shows targets, non-null
    /// means the battle starts straight from the search result.
    /// </summary>
    private List<RedHeroData> m_lastpvpheros;
    /// <summary>
    /// Set by CreatePvEBattle and read by WaitCreatePVE after its level load finishes.
    /// </summary>
    private PvEArg m_pvearg;
    /// <summary>
    /// m_scfg, m_info and m_heros are stored by CreatePvESpecialBattle and read later by
    /// WaitCreateSpecialPVE.
    /// </summary>
    private SpecialBattleDefData m_scfg;
    private SpecialInfoRes m_info;
    private List<RedHeroData> m_heros;
    /// <summary>
    /// Burning state. OnBurningPvEStart sets the battle info and heroes, BurningInfo must already
    /// be set by the caller, and ClearBurningData resets all three.
    /// </summary>
    private BurningBattleInfo m_burningBattleInfo;
    public BurningInfo BurningInfo;
    private List<RedHeroData> m_burningHeros;

    public Dictionary<string, string> Name = new Dictionary<string, string>();

    // 教程关卡所需要的英雄id数组
    // 4210002 4210006 4210004 4999000
    private readonly int[] m_tutorialsHeros = new int[] { 4210002, 4210006, 4210004, 4999000 };

    public bool BMapDirty { get; set; }
    public string MapID { get; set; }
    public int CurMapStar { get; set; }

    /// <summary>
    /// Set to the player's Honor when a PvP battle is entered.
    /// </summary>
    public int Token { get; set; }

    internal void Start()
    {
    }
    /// <summary>
    /// Common entry for every battle. It waits for the battle scene, finds the object tagged
    /// "battle" and runs the BattleField builder that matches arg.ArgType. The loading bar rises
    /// one step per frame while that object is missing, jumps to at least 50 once it is found, then
    /// goes to 80 and finally 100. For example, if the object shows up after 3 frames the bar reads
    /// 3 and then 50; after 70 frames it stays at 70.
    /// </summary>
    private IEnumerator EnterBattle(IBattleArg arg)
    {
        if (m_running)
        {
            yield break;
        }
        m_running = true;
        var manager = AppRoot.GetInstance<GameManager>();
        // PvP battles skip the loading screen and use the cloud transition instead, which is
        // waited for further down.
        bool needloading = arg.ArgType != EmBattleArgType.PVP;
        if (!manager.IgnorSplash)
        {
            // When IgnorSplash is set, the scene load is skipped and the loop below simply waits
            // for the battle object to appear.
            yield return StartCoroutine(manager.WaitLoadLevel("Game_Battle", needloading));
        }

        int i = 0;
        manager.SetLoading(i);
        while (true)
        {
            var bt = GameObject.FindGameObjectWithTag("battle");
            if (bt == null)
            {
                // Yielding a plain value waits one frame before searching again.
                yield return 1;
                i++;
                manager.SetLoading(i);
                continue;
            }
            i = Mathf.Max(i, 50);
            manager.SetLoading(i);
            BattleField bf = bt.GetComponent<BattleField>();
            switch (arg.ArgType)
            {
                case EmBattleArgType.PVP:
                    Token = PlayerData.Honor;
                    yield return StartCoroutine(bf.CreatePvPBattle(arg as PVPBattleArg));
                    break;
                case EmBattleArgType.PVENormal:
                    PVEBattleArg battleArg = (PVEBattleArg)arg;
                    yield return StartCoroutine(bf.CreatePvEBattle(battleArg));
                    break;
                case EmBattleArgType.PVESpecial:
                    PVESpecialBattleArg sarg = (PVESpecialBattleArg)arg;
                    yield return StartCoroutine(bf.CreateSpecialBattle(sarg));
                    break;
                case EmBattleArgType.Tutorials:
                    yield return StartCoroutine(bf.CreateTutorialsBattle((TutorialsBattleArg)arg));
                    break;
                case EmBattleArgType.PVEBurning:
                    PVEBurningArg burArg = (PVEBurningArg)arg;
                    yield return StartCoroutine(bf.CreateBurningBattle(burArg));
                    break;
                default:
                    // Any ArgType without a builder here ends the coroutine with this exception.
                    throw new ArgumentOutOfRangeException();
            }
            i = 80;
            manager.SetLoading(i, string.Empty);
            break;
        }
        manager.SetLoading(100, string.Empty);

        BgmHelp bgm = AppRoot.GetInstance<BgmHelp>();
        bgm.Play(arg.ArgType);
        // Only the PvP path, which has no loading screen, waits for the cloud to finish playing
        // and then to hide.
        if (!needloading)
        {
            while (manager.CloudPlaying)
            {
                yield return 1;
            }
            yield return StartCoroutine(manager.WaitHideCloud());
        }

        manager.HideLoading();

        m_running = false;
    }

    public void CreateTutorialsBattle()
    {
        StartCoroutine(WaitCreateTutorials());
    }

    /// <summary>
    /// Builds the tutorial battle. id is fixed to Tb1, so the fixed tutorial hero list is always
    /// used instead of the player's heroes. Enemy and friend parsing follows the same steps as the
    /// PvE builders below.
    /// </summary>
    private IEnumerator WaitCreateTutorials()
    {
        string id = Tb1;

        Loader res = new Loader(id, EmResType.Battle, 9999, ConfigManager.ResKey);
        yield return StartCoroutine(res.Load());
        BattleDefData leveldata = res.GetContent<BattleDefData>();

        Dictionary<int, BattleNodeData> defItemsAhead = new Dictionary<int, BattleNodeData>();
        Dictionary<int, BattleNodeData> defItemsBack = new Dictionary<int, BattleNodeData>();

        foreach (BattleDefItem defItem in leveldata.Items)
        {
            BattleNodeData node = BattleNodeGenerater.GetDataFrom(defItem);
            if (node == null)
            {
                continue;
            }
            // Level items with Pos up to 10 go to the front dictionary and the rest go to the back
            // one, both keyed by Pos. A repeated Pos makes Dictionary.Add throw.
            if (defItem.Pos <= 10)
            {
                defItemsAhead.Add(defItem.Pos, node);
            }
            else
            {
                defItemsBack.Add(defItem.Pos, node);
            }
        }


        Dictionary<int, BattleNodeData> friendsAhead = new Dictionary<int, BattleNodeData>();
        Dictionary<int, BattleNodeData> friendsBack = new Dictionary<int, BattleNodeData>();
        for (int i = 0; i < leveldata.Friends.Length; i++)
        {
            string friend = leveldata.Friends[i];
            // Friend entries have the form "id_level", so "X_5" gives id "X" and level 5, while
            // "X" alone gives level 1. A level part that is not a number makes Convert.ToInt32
            // throw.
            string[] strs = friend.Split('_');
            string fid = strs[0];
            int flv = strs.Length < 2 ? 1 : Convert.ToInt32(strs[1]);
            // An entry like "_5" leaves an empty id and is skipped.
            if (string.IsNullOrEmpty(fid))
            {
                continue;
            }
            ModelConfigItem modelcfg = ConfigManager.GetConfig<ModelConfigItem>(fid);
            if (modelcfg == null)
            {
                Debug.Log(string.Format("friend:{0} is not exist", fid));
                continue;
            }
            BattleNodeData node = BattleNodeGenerater.GetDataFrom(modelcfg, flv, -1, flv, flv, flv);
            // Friends are keyed by their index in the list, not by a position. Indexes 0–8 go to
            // the front and 9 and up go to the back.
            if (i < 9)
            {
                friendsAhead.Add(i, node);
            }
            else
            {
                friendsBack.Add(i, node);
            }
        }

        List<RedHeroData> heros = new List<RedHeroData>();
        if (id == Tb1)
        {
            foreach (int hero in m_tutorialsHeros)
            {
                heros.Add(GetHero(hero));
            }
        }
        else
        {
            heros = PlayerData.GetAllRedHeros();
        }


        // The tutorial gets no black units.
        List<BlackHeroData> units = new List<BlackHeroData>();

        BattleNodeData home = BattleNodeGenerater.GetDataFrom(EmBuildType.Castle, 1);
        BattleNodeData castal = BattleNodeGenerater.GetDataFrom(leveldata.Castal, EmBuildType.Castle);
        MapHardConfigItem cfg = ConfigManager.GetConfig<MapHardConfigItem>(id);
        // The player's own castle is built at level 1 here, while the enemy castle comes from the
        // level data.
        TutorialsBattleArg arg = new TutorialsBattleArg(defItemsAhead, defItemsBack, heros, units, friendsAhead, friendsBack, cfg.BgName, PlayerData.Name, PlayerData.Lv.ToString(), "张角军",
            "1", home, castal,id);
        yield return StartCoroutine(EnterBattle(arg));
    }

    /// <summary>
    /// Builds a fixed level-10 hero from its model config. Stats come from the generated node, all
    /// three skill levels are 10 and quality is 2, except the hero whose id equals PlayerHeroID,
    /// which gets quality 12.
    /// </summary>
    private RedHeroData GetHero(int id)
    {
        ModelConfigItem modelcfgitem = ConfigManager.GetConfig<ModelConfigItem>(id);
        BattleNodeData node = BattleNodeGenerater.GetDataFrom(modelcfgitem, 10, id, 10, 10, 10);
        SerRedHeroData serdata = new SerRedHeroData
        {
            general_id = Convert.ToInt32(modelcfgitem.ID),
            hp_max = (int)node.HP,
            attack_max = (int)node.AtkMax,
            defense = (int)node.Def,
            agile = (float)node.Hit,
            dodge = (float)node.Dge,
            crit = (float)node.Crt,
            level = 10,
            big_skill_lvl = 10,
            small_skill_lvl = 10,
            skill_lv3 = 10,
            quality = 2,
        };
        RedHeroBattleData bdata = new RedHeroBattleData(serdata);
        if (id == PlayerData.PlayerHeroID)//姜维
        {
            bdata.Quality = 12;
        }

        RedHeroData res = new RedHeroData(bdata);
        return res;
    }

    /// <summary>
    /// Starts a PvP search. Passing heroes shows the cloud and enters the battle with the found
    /// target; passing none only shows the targets.
    /// </summary>
    public void SearchPvP(List<RedHeroData> heros = null)
    {
        m_lastpvpheros = heros;
        OnPvPConfirm();
    }

    private void OnPvPConfirm()
    {
        if (m_lastpvpheros != null)
        {
            GameManager manager = AppRoot.GetInstance<GameManager>();
            manager.ShowCloud();
        }
        StartCoroutine(WaitSearchPvP());
    }

    private IEnumerator WaitSearchPvP()
    {
        if (m_wait)
        {
            yield break;
        }
        m_wait = true;
        NetworkManager net = AppRoot.GetInstance<NetworkManager>();
        yield return StartCoroutine(net.PvPSearchRequire(OnSearchRes));
        m_wait = false;
    }

    /// <summary>
    /// Search-only mode (no heroes stored) charges the search cost and opens the plunder screen. If
    /// no target is found, it only shows the retry dialog and charges nothing.
    /// </summary>
    private void OnSearchRes(PvPSearchRes obj)
    {
        if (m_lastpvpheros == null)
        {
            if (obj.targetInfos == null)
            {
                GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
                gui.ShowConfirm("暂时搜索不到征战对象，请稍后重试", OnGotoTown, null);
                return;
            }
            PlayerCost cost = CostGenHelp.GetPvPSearchCost();
            PlayerData.Cost(cost);

            GameUIManager gui1 = AppRoot.GetInstance<GameUIManager>();
            gui1.ShowPlunder(obj, EmPVPType.Normal);
            return;
        }
        StartCoroutine(CreatePvP(obj, EmPVPType.Normal, m_lastpvpheros));
    }
    public void CreatePvPBattle(PvPSearchRes data, List<RedHeroData> heroDatas, EmPVPType type)
    {
        StartCoroutine(CreatePvP(data, type, heroDatas));
    }

    /// <summary>
    /// Turns a search result into a PvP battle: it builds the target's castle, resource buildings
    /// and wall from their building levels, and places its formation. With no target it hides the
    /// cloud and shows the retry dialog, then after 3 seconds loads the town anyway, whatever the
    /// dialog does.
    /// </summary>
    private IEnumerator CreatePvP(PvPSearchRes data, EmPVPType type, List<RedHeroData> heroDatas = null)
    {
        PvPData infos = data.targetInfos;
        if (data.targetInfos == null)
        {
            GameManager mgr = AppRoot.GetInstance<GameManager>();
            mgr.HideCloud();
            GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
            gui.ShowConfirm("暂时搜索不到征战对象，请稍后重试", OnGotoTown, null);
            yield return new WaitForSeconds(3f);
            GameManager.LoadLevel(GameManager.TownTag, false, true);
            yield break;
        }
        RoleSearchData role = infos.role;
        Dictionary<string, int> blvs = infos.build_levels;
        Dictionary<EmBuildType, int> binfo = DataHelp.GetBuildingInfo(infos);
        BattleNodeData castal = BattleNodeGenerater.GetDataFrom(EmBuildType.Castle, blvs, binfo);
        castal.Name = role.r_name;
        BattleNodeData resGold = BattleNodeGenerater.GetDataFrom(EmBuildType.GoldMaker, blvs, binfo);
        BattleNodeData resFood = BattleNodeGenerater.GetDataFrom(EmBuildType.FoodMaker, blvs, binfo);
        BattleNodeData wall = BattleNodeGenerater.GetDataFrom(EmBuildType.Wall, blvs, binfo);
        // The player's own castle level is read from the local store for building "101001", or 0
        // when no building store exists.
        int lv = LocalStoreData.SBuilding != null ? LocalStoreData.SBuilding.GetBuildingLevel("101001") : 0;
        BattleNodeData home = BattleNodeGenerater.GetDataFrom(EmBuildType.Castle, lv);

        #region 摆阵
        //摆阵
        PvPDefData defdata = DataHelp.GetFormationData(infos);
        Dictionary<int, BattleNodeData> defItemsAhead = new Dictionary<int, BattleNodeData>();
        if (defdata != null)
        {
            if (defdata.blackheros != null)
            {
                // Black and red defenders go into the same dictionary keyed by their pos, so a
                // black and a red hero on the same pos make Add throw.
                foreach (BlackHeroDefItem black in defdata.blackheros)
                {
                    BattleNodeData node = BattleNodeGenerater.GetDataFrom(black, infos.targetBlackGenerals);
                    defItemsAhead.Add(black.pos, node);
                }
            }
            if (defdata.redheros != null)
            {
                foreach (RedHeroDefItem red in defdata.redheros)
                {
                    BattleNodeData node = BattleNodeGenerater.GetDataFrom(red, infos.targetGenerals, role.sex);
                    defItemsAhead.Add(red.pos, node);
                }
            }
        }
        #endregion

        List<BlackHeroData> units = PlayerData.GetAllBlackHeros();
        // Int overload of Random.Range, so the upper bound is exclusive and the seed lies between
        // -int.MaxValue and int.MaxValue - 1.
        int seed = UnityEngine.Random.Range(-int.MaxValue, int.MaxValue);
        // Without heroes the data is built but no battle is entered, and the coroutine just ends.
        if (heroDatas != null)
        {
            PVPBattleArg arg = new PVPBattleArg(GameManager.TownTag, home, wall, castal, resGold, resFood, defItemsAhead, seed, 0, role.gold, role.food, heroDatas, units, type, role.uid,
                PlayerData.Name, PlayerData.Lv.ToString(), role.r_name, role.level.ToString());
            yield return StartCoroutine(EnterBattle(arg));
        }
    }

    private void OnGotoTown()
    {
        GameManager.LoadLevel(GameManager.TownTag, true, false);
    }

    /// <summary>
    /// Stores the PvE arguments in m_pvearg and loads the level. WaitCreatePVE reads m_pvearg only
    /// after the load, so a second call before then replaces the values the first battle uses.
    /// </summary>
    public void CreatePvEBattle(string id, string backlevel, string bgName, int energy, int besttime, List<RedHeroData> heros, EmPVEType dialybattle = EmPVEType.Normal)
    {
        m_pvearg = new PvEArg(id, backlevel, bgName, energy, besttime, dialybattle);
        StartCoroutine(WaitCreatePVE(heros));
    }
    public void CreatePiece(string type, string star, string bgName, int energy, string mapid, int besttime, List<RedHeroData> heros)
    {
        StartCoroutine(WaitCreatePVEPiece(mapid, heros, type, GameManager.TownTag, bgName, star));
    }

    /// <summary>
    /// Builds a piece battle from the level file named by mapid. It uses the same enemy and friend
    /// parsing as WaitCreatePVE, returns to the town, and passes the piece type and star through to
    /// the argument.
    /// </summary>
    private IEnumerator WaitCreatePVEPiece(string mapid, List<RedHeroData> heros, string type, string backlv, string bgname, string star)
    {
        Loader res = new Loader(mapid, EmResType.Battle, 9999, ConfigManager.ResKey);
        yield return StartCoroutine(res.Load());
        BattleDefData leveldata = res.GetContent<BattleDefData>();
        BattleNodeData castal = BattleNodeGenerater.GetDataFrom(leveldata.Castal, EmBuildType.Castle);
        int lv = LocalStoreData.SBuilding != null ? LocalStoreData.SBuilding.GetBuildingLevel("101001") : 0;
        BattleNodeData home = BattleNodeGenerater.GetDataFrom(EmBuildType.Castle, lv);
        Dictionary<int, BattleNodeData> defItemsAhead = new Dictionary<int, BattleNodeData>();
        Dictionary<int, BattleNodeData> defItemsBack = new Dictionary<int, BattleNodeData>();
        foreach (BattleDefItem defItem in leveldata.Items)
        {
            BattleNodeData node = BattleNodeGenerater.GetDataFrom(defItem);
            if (node == null)
            {
                continue;
            }
            if (defItem.Pos <= 10)
            {
                defItemsAhead.Add(defItem.Pos, node);
            }
            else
            {
                defItemsBack.Add(defItem.Pos, node);
            }
        }


        Dictionary<int, BattleNodeData> friendsAhead = new Dictionary<int, BattleNodeData>();
        Dictionary<int, BattleNodeData> friendsBack = new Dictionary<int, BattleNodeData>();
        for (int i = 0; i < leveldata.Friends.Length; i++)
        {
            string friend = leveldata.Friends[i];
            string[] strs = friend.Split('_');
            string fid = strs[0];
            int flv = strs.Length < 2 ? 1 : Convert.ToInt32(strs[1]);
            if (string.IsNullOrEmpty(fid))
            {
                continue;
            }
            ModelConfigItem modelcfg = ConfigManager.GetConfig<ModelConfigItem>(fid);
            if (modelcfg == null)
            {
                Debug.Log(string.Format("friend:{0} is not exist", fid));
                continue;
            }
            BattleNodeData node = BattleNodeGenerater.GetDataFrom(modelcfg, flv, -1, flv, flv, flv);
            if (i < 9)
            {
                friendsAhead.Add(i, node);
            }
            else
            {
                friendsBack.Add(i, node);
            }
        }

        DialogStory sstory = leveldata.StartStorys1;
        DialogStory estory = leveldata.EndStorys1;
        List<BlackHeroData> units = PlayerData.GetAllBlackHeros();
        RedHeroData employ = PlayerData.Employ;
        // The "0" and the two zeros fill the slots where WaitCreatePVE passes the PvE energy and
        // best time.
        PVEPieceBattleArg arg = new PVEPieceBattleArg(mapid, backlv, home, castal, defItemsAhead, defItemsBack, friendsAhead, friendsBack, sstory, estory, bgname, "0", 0, 0, heros, employ, units, PlayerData.Name, PlayerData.Lv.ToString(), type, star);
        yield return StartCoroutine(EnterBattle(arg));
    }

    private IEnumerator WaitCreatePVE(List<RedHeroData> heros)
    {
        Loader res = new Loader(m_pvearg.ID, EmResType.Battle, 9999, ConfigManager.ResKey);
        yield return StartCoroutine(res.Load());
        BattleDefData leveldata = res.GetContent<BattleDefData>();
        // Enemy castle from the level file. The player's home castle uses the locally stored level
        // of building "101001", or 0 if no store exists.
        BattleNodeData castal = BattleNodeGenerater.GetDataFrom(leveldata.Castal, EmBuildType.Castle);
        int lv = LocalStoreData.SBuilding != null ? LocalStoreData.SBuilding.GetBuildingLevel("101001") : 0;
        BattleNodeData home = BattleNodeGenerater.GetDataFrom(EmBuildType.Castle, lv);
        Dictionary<int, BattleNodeData> defItemsAhead = new Dictionary<int, BattleNodeData>();
        Dictionary<int, BattleNodeData> defItemsBack = new Dictionary<int, BattleNodeData>();
        foreach (BattleDefItem defItem in leveldata.Items)
        {
            BattleNodeData node = BattleNodeGenerater.GetDataFrom(defItem);
            if (node == null)
            {
                continue;
            }
            if (defItem.Pos <= 10)
            {
                defItemsAhead.Add(defItem.Pos, node);
            }
            else
            {
                defItemsBack.Add(defItem.Pos, node);
            }
        }


        Dictionary<int, BattleNodeData> friendsAhead = new Dictionary<int, BattleNodeData>();
        Dictionary<int, BattleNodeData> friendsBack = new Dictionary<int, BattleNodeData>();
        for (int i = 0; i < leveldata.Friends.Length; i++)
        {
            string friend = leveldata.Friends[i];
            string[] strs = friend.Split('_');
            string fid = strs[0];
            int flv = strs.Length < 2 ? 1 : Convert.ToInt32(strs[1]);
            if (string.IsNullOrEmpty(fid))
            {
                continue;
            }
            ModelConfigItem modelcfg = ConfigManager.GetConfig<ModelConfigItem>(fid);
            if (modelcfg == null)
            {
                Debug.Log(string.Format("friend:{0} is not exist", fid));
                continue;
            }
            BattleNodeData node = BattleNodeGenerater.GetDataFrom(modelcfg, flv, -1, flv, flv, flv);
            if (i < 9)
            {
                friendsAhead.Add(i, node);
            }
            else
            {
                friendsBack.Add(i, node);
            }
        }

        string cid = m_pvearg.ID;
        DialogStory sstory = leveldata.StartStorys1;
        DialogStory estory = leveldata.EndStorys1;
        List<BlackHeroData> units = PlayerData.GetAllBlackHeros();
        RedHeroData employ = PlayerData.Employ;
        // The battle argument combines the level data, the m_pvearg values, the stored employ hero
        // and all of the player's black heroes.
        PVEBattleArg arg = new PVEBattleArg(cid, m_pvearg.BackLevel, home, castal, defItemsAhead, defItemsBack, friendsAhead, friendsBack, sstory, estory, m_pvearg.BgName, "0", m_pvearg.Energy, m_pvearg.BestTime, m_pvearg.IsDialyBattle, heros, employ, units, PlayerData.Name, PlayerData.Lv.ToString());
        yield return StartCoroutine(EnterBattle(arg));
    }

    #region 精英关卡

    /// <summary>
    /// In LocalTest mode the battle is built at once with no server start data. Otherwise the
    /// server is asked first, and OnSpeialPvEStart builds the battle from the reply.
    /// </summary>
    public void CreatePvESpecialBattle(SpecialBattleDefData defData, SpecialInfoRes res, List<RedHeroData> heros)
    {
        m_scfg = defData;
        m_info = res;
        m_heros = heros;
        GameManager gm = AppRoot.GetInstance<GameManager>();
        IEnumerator res2;
        if (gm.LocalTest)
        {
            res2 = WaitCreateSpecialPVE(null);
        }
        else
        {
            res2 = OnPVESpecialConfirm(defData.ID);
        }
        StartCoroutine(res2);
    }

    /// <summary>
    /// Builds a special battle from m_scfg. Fixed monsters are keyed by Pos, and random monsters
    /// are keyed by their list index. rewardbase is null in LocalTest mode.
    /// </summary>
    private IEnumerator WaitCreateSpecialPVE(SpecialStartRes rewardbase)
    {
        GameManager manager = AppRoot.GetInstance<GameManager>();
        if (manager.LocalTest)
        {
        }
        else
        {
            // Outside LocalTest the hero data is fetched before building. backLevel is read after
            // this wait, so it is the scene active at that moment.
            yield return StartCoroutine(PlayerData.WaitGetHero());
        }
        string backLevel = Application.loadedLevelName;
        Dictionary<int, BattleNodeData> ahead = new Dictionary<int, BattleNodeData>();
        foreach (BattleDefItem monster in m_scfg.Monsters)
        {
            // Entries with no config id, or id "0", are empty slots and are skipped.
            if (monster == null || string.IsNullOrEmpty(monster.CfgID) || monster.CfgID == "0")
            {
                continue;
            }
            BattleNodeData data = BattleNodeGenerater.GetDataFrom(monster);
            if (data == null)
            {
                continue;
            }
            ahead.Add(monster.Pos, data);
        }

        Dictionary<int, BattleNodeData> back = new Dictionary<int, BattleNodeData>();
        for (int i = 0; i < m_scfg.RandomMonsters.Count; i++)
        {
            BattleDefItem monster = m_scfg.RandomMonsters[i];
            BattleNodeData data = BattleNodeGenerater.GetDataFrom(monster);
            if (data == null)
            {
                continue;
            }
            back.Add(i, data);
        }

        List<BlackHeroData> units = PlayerData.GetAllBlackHeros();
        PVESpecialBattleArg arg = new PVESpecialBattleArg(backLevel, m_heros, ahead, back, rewardbase, m_info, m_scfg, units);
        yield return StartCoroutine(EnterBattle(arg));
    }

    private void OnSpeialPvEStart(SpecialStartRes obj)
    {
        StartCoroutine(WaitCreateSpecialPVE(obj));
    }

    private IEnumerator OnPVESpecialConfirm(string id)
    {
        if (m_wait)
        {
            yield break;
        }
        m_wait = true;
        NetworkManager net = AppRoot.GetInstance<NetworkManager>();
        // The m_wait flag stays set until this request coroutine finishes.
        yield return StartCoroutine(net.StartSpecialBattleRequire(id, OnSpeialPvEStart));
        m_wait = false;
    }

    #endregion

    #region 百战千军关卡
    public void ClearBurningData()
    {
        m_burningBattleInfo = null;
        BurningInfo = null;
        m_burningHeros = null;
    }

    /// <summary>
    /// Builds a burning battle from the target stored by OnBurningPvEStart. BurningInfo must be
    /// non-null, because its index is passed on.
    /// </summary>
    private IEnumerator WaitCreateBurningPVE()
    {
        GameManager manager = AppRoot.GetInstance<GameManager>();
        if (manager.LocalTest)
        {
        }
        else
        {
            yield return StartCoroutine(PlayerData.WaitGetHero());
        }

        BurningBattleData infos = m_burningBattleInfo.target;
        Dictionary<string, SpecialHeroData> targetinfo = m_burningBattleInfo.targetInfo;
        RoleBasicData role = infos.role;
        Dictionary<string, int> blvs = infos.build_levels;
        string buildid = "101001";
        // The enemy castle level is looked up under building "101001"; if the target has no such
        // entry, the indexer throws KeyNotFoundException.
        BattleNodeData castal = BattleNodeGenerater.GetDataFrom(EmBuildType.Castle, blvs[buildid]);
        int lv = LocalStoreData.SBuilding != null ? LocalStoreData.SBuilding.GetBuildingLevel("101001") : 0;
        BattleNodeData home = BattleNodeGenerater.GetDataFrom(EmBuildType.Castle, lv);

        // The target formation arrives encrypted; it is decrypted to JSON and mapped to the same
        // PvPDefData shape that PvP formations use.
        string json = NetComponent.Decrypt(infos.targetFormation);
        PvPDefData pvpData = LitJson.JsonMapper.ToObject<PvPDefData>(json, true);

        Debug.Log(json);

        Dictionary<int, BattleNodeData> defItemsAhead = new Dictionary<int, BattleNodeData>();
        foreach (RedHeroDefItem redHero in pvpData.redheros)
        {
            string selID = redHero.ID.ToString();
            // The hero's id as a string must be a key in targetGenerals, or the indexer throws.
            SerRedHeroData hero = infos.targetGenerals[selID];
            RedHeroData res = new RedHeroData(new RedHeroBattleData(hero));
            BattleNodeData data = null;
            // With no saved state, every red hero is placed at full stats. Once saved state
            // exists, only heroes listed in it are placed, with their saved hp and sp, and the
            // rest are left out.
            if (targetinfo == null)// 第一次进入
            {
                data = BattleNodeGenerater.GetDataFrom(res);
            }
            else if (targetinfo.ContainsKey(selID))
            {
                SpecialHeroData spdata = m_burningBattleInfo.targetInfo[selID];
                data = BattleNodeGenerater.GetDataFrom(res, spdata.hp, spdata.sp);
            }

            if (data == null)
            {
                continue;
            }
            defItemsAhead.Add(redHero.Position, data);
        }

        PVEBurningArg arg = new PVEBurningArg(m_burningHeros, home, castal, defItemsAhead, PlayerData.Name, PlayerData.Lv.ToString(), role.r_name, role.level.ToString(), BurningInfo.index, BurningInfo);
        yield return StartCoroutine(EnterBattle(arg));
    }

    public void OnBurningPvEStart(BurningBattleInfo bbi, List<RedHeroData> bHeros)
    {
        m_burningBattleInfo = bbi;
        m_burningHeros = bHeros;
        StartCoroutine(WaitCreateBurningPVE());
    }
    #endregion

    /// <summary>
    /// Parses a report string and replays it as a battle that returns to backlv.
    /// </summary>
    public void CreateReportBattle(string backlv, string info)
    {
        PvPBattleReport report = PvPBattleReport.CreatePvPReportFrom(info);
        CreateReportBattle(backlv, report);
    }

    public void CreateReportBattle(string backlv, PvPBattleReport report)
    {
        ReportBattleArg arg = new ReportBattleArg(backlv, report);
        StartCoroutine(CreateReport(arg));
    }

    private IEnumerator CreateReport(ReportBattleArg arg)
    {
        yield return StartCoroutine(EnterBattle(arg));
    }

    /// <summary>
    /// Only a win changes anything: it adds the reward gold to the role and adds the reward items
    /// to the bag.
    /// </summary>
    public static void DealResultValue(SpecialRewardRes obj, bool iswin, int energycost)
    {
        if (iswin)
        {
            PlayerData.RoleData.gold += obj.gold;
            DealResultProp(obj);
        }
    }
    /// <summary>
    /// Applies PvP rewards whatever iswin is. The gold, food and tokens go in as negated costs, and
    /// the player's PvP record is updated. OldRole holds the RoleData reference taken before the
    /// change.
    /// </summary>
    public static RewardOldData DealResultValueInPVP(BattleRewardRes obj, bool iswin, int enerycost)
    {
        RewardOldData data = new RewardOldData
        {
            OldRole = PlayerData.RoleData
        };
        PlayerCost cost = new PlayerCost
        {
            Gold = -obj.gold,
            Food = -obj.food,
            Honor = -obj.tokens,
        };
        PlayerData.Cost(cost);
        PlayerData.DoPvP();
        return data;
    }
    /// <summary>
    /// Level-up awards, when present, take the place of the energy deduction. After that the role's
    /// gold is set to the server's total rather than having the reward added, and items and hero
    /// changes are applied.
    /// </summary>
    public RewardOldData DealResultValueInPVE(BattleRewardRes obj, bool iswin, int energycost, bool isSaodang = false)
    {
        RewardOldData data = new RewardOldData
        {
            OldRole = PlayerData.RoleData
        };
        if (obj.roleUpgradeAwards != null)
        {
            PlayerData.LevelUp(obj.roleUpgradeAwards);
        }
        else if (iswin)
        {
            if (isSaodang)
            {
                //扫荡耗体力值为 energycost
                PlayerData.EnergyChange(-energycost);
            }
            else
            {// 正常通关消耗的体力为对应消耗的体力值-1
                // For example, with energycost 6 a normal clear deducts 5, while a sweep deducts
                // all 6.
                PlayerData.EnergyChange(-(energycost - 1));
            }
        }
        PlayerData.RoleData.gold = obj.roleGold;

        DealResultProp(obj);
        DealResultHero(obj, data);
        return data;
    }

    /// <summary>
    /// For each returned general the player owns, it keeps the old battle data in data.OldHeros and
    /// replaces it with the server version. Generals the player does not have are skipped.
    /// </summary>
    private void DealResultHero(BattleRewardRes res, RewardOldData data)
    {
        if (res.generals != null)
        {
            foreach (SerRedHeroData comp in res.generals)
            {
                RedHeroData hero = PlayerData.GetRedHero(comp.general_id);
                if (hero != null)
                {
                    RedHeroBattleData old = hero.BattleData;
                    data.OldHeros.Add(old);
                    PlayerData.ChangeHero(hero, new RedHeroBattleData(comp));
                    if (hero.IsPlayer && old.Level != comp.level)
                    {
                        // Sent only when the player's own hero changed level. DontRequireReceiver
                        // means no error is raised if no component handles OnLevelUp.
                        SendMessage("OnLevelUp", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }

    private static void DealResultProp(IReward obj)
    {
        if (obj.items != null)
        {
            foreach (SerBagPropData prop in obj.items)
            {
                // Null entries are skipped, and each item is added on its own.
                if (prop != null)
                {
                    PlayerData.AddProp(new[] { prop });
                }
            }
        }
    }

    /// <summary>
    /// Saves progress after a map node is won, then sets MapID to childid with its fourth character
    /// replaced by '1'. childid must be an all-digit string of at least four characters for the
    /// parsing and indexing here to work.
    /// </summary>
    public void AttackMapNodeSuccess(string childid)
    {
        string cpID = childid;//== "10010201" "10.1.1"
        if (LocalStoreData.SLevel != null)
        {
            int id2 = int.Parse(cpID);
            // Only a node beyond the saved level is considered. Its fourth digit is compared with
            // CurMapStar, and its first digit decides whether CurLevel is updated.
            if (LocalStoreData.SLevel.CurLevel < id2)
            {
                int type2 = Convert.ToInt32(cpID[3].ToString());
                int type = Convert.ToInt32(cpID[0].ToString());
                // CurLevel moves forward only when the first digit is 1 and either the fourth
                // digit is 1 or the id is Tb1.
                if (type2 == 1 || id2 == int.Parse(Tb1))
                {
                    if (type == 1)
                    {
                        LocalStoreData.SLevel.CurLevel = id2;
                    }
                }

                if (type2 > AppRoot.GetInstance<BattleManager>().CurMapStar)
                {
                    AppRoot.GetInstance<BattleManager>().BMapDirty = true;
                }
            }
        }
        // For example, "10020201" becomes "100" + "1" + "0201" = "10010201", and "10010201" stays
        // the same.
        string backID = cpID.Remove(3);
        backID += "1";
        backID += cpID.Substring(4, cpID.Length - 4);
        childid = backID;
        AppRoot.GetInstance<BattleManager>().MapID = childid;
    }

    public static void AttackSpecialBattleSuccess(string cpID)
    {
    }

    #region INetReciver 成员
    /// <summary>
    /// A failed search hides the cloud that SearchPvP showed. In the battle scene, a failed reward
    /// or battle-start response shows its state code.
    /// </summary>
    public void OnNetRevierError(GameResponseBase response)
    {
        if (response is PvPSearchRes)
        {
            GameManager mgr = AppRoot.GetInstance<GameManager>();
            mgr.HideCloud();
        }
        if (Application.loadedLevelName == "Game_Battle")
        {
            if (response is BattleRewardRes || response is BattleStartResEnc)
            {
                GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
                gui.ShowException(response.state.ToString());
            }
        }
    }

    #endregion

    #region IGameManager 成员

    public void OnGameInit()
    {
    }
    #endregion

    #region Nested type: PvEArg
    // 离线换场景时，数据结构
    public struct PvEArg
    {
        /// <summary>
        /// Fields copied as they are from CreatePvEBattle; WaitCreatePVE passes each one to
        /// PVEBattleArg, with BackLevel as the level to return to.
        /// </summary>
        public string ID;
        public string BackLevel;
        public string BgName;
        public int Energy;
        public int BestTime;
        public EmPVEType IsDialyBattle;
        public PvEArg(string id, string backLevel, string bgName, int energy, int bestTime, EmPVEType dialybattle)
        {
            ID = id;
            BackLevel = backLevel;
            BgName = bgName;
            Energy = energy;
            BestTime = bestTime;
            IsDialyBattle = dialybattle;
        }
    }
    #endregion
}
