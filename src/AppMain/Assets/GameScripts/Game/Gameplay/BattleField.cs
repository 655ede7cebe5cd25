/*
 * Runs one battle scene from build-up to result reporting. Each Create*Battle coroutine sets any
 * mode-specific bounds and hands off to CreateBattle. The OnCreateBattle override seeds the random
 * generator, draws the background, picks the consume record for the mode, places the defenders and
 * friends, and then plays the story. ClearPrepare starts the fight: a server sync, a restart of
 * both sides and an optional countdown. DelNode then either decides the result through CheckResult
 * or brings in a reinforcement. Once GameOver is set, Update runs BattleEnd a single time; it
 * fills the consume record for the mode and posts it, and the reward callback shows the report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameData;
using SerData;
using UnityEngine;

// ReSharper disable once CheckNamespace

// ReSharper disable InconsistentNaming
// ReSharper disable UncommentedClass
/// <summary>
/// 战场类
/// </summary>
public class BattleField : BattleFieldCommon, INetReciver
{
    /// <summary>
    /// TagRightBoss
    /// </summary>
    public const string TagRightBoss = "rightboss";

    /// <summary>
    /// TagRightRes1
    /// </summary>
    public const string TagRightRes1 = "rightres1";

    /// <summary>
    /// TagRightRes2
    /// </summary>
    public const string TagRightRes2 = "rightres2";

    /// <summary>
    /// TagRightWall
    /// </summary>
    public const string TagRightWall = "rightwall";

    /// <summary>
    /// TagLeftBoss
    /// </summary>
    public const string TagLeftBoss = "leftboss";

    /// <summary>
    /// 连续进攻提示
    /// </summary>
    public float InBattleCommitTime = 6f;

    /// <summary>
    /// 放部卡牌的动作
    /// </summary>
    public GameObject SummonNodeEftPrefab;


    /// <summary>
    /// 玩家英雄的站位
    /// </summary>
    public float PlayerPosX;

    /// <summary>
    /// 对手英雄的站位
    /// </summary>
    public float OtherPosX;
    /// <summary>
    /// Enemy spawn points indexed by position key. Keys 0 and 1 are the fixed defenders. Keys 11–19
    /// are the back-line reinforcement slots, grouped in threes by z; z 0, -3.5 and -7 become rows
    /// 0, 1 and 2.
    /// </summary>
    private readonly Vector3[] m_poses = new[]
        {
            new Vector3(0, 2f, 0), new Vector3(0, 2f, -7),
            new Vector3(3.5f, 0f, 0), new Vector3(3.5f, 0f, -3.5f), new Vector3(3.5f, 0f, -7),
            new Vector3(6f, 0f, 0), new Vector3(6f, 0f, -3.5f), new Vector3(6f, 0f, -7),
            new Vector3(8.5f, 0f, 0), new Vector3(8.5f, 0f, -3.5f), new Vector3(8.5f, 0f, -7),
            new Vector3(16f, 0f, 0), new Vector3(16f, 0f, -3.5f), new Vector3(16f, 0f, -7),
            new Vector3(17f, 0f, 0), new Vector3(17f, 0f, -3.5f), new Vector3(17f, 0f, -7),
            new Vector3(18f, 0f, 0), new Vector3(18f, 0f, -3.5f), new Vector3(18f, 0f, -7)
        };

    /// <summary>
    /// Enemy spawn points for PVP. The table has 11 entries, so AddEnemyNode skips any PVP key of
    /// 11 or above, including the back-line reinforcement keys.
    /// </summary>
    private readonly Vector3[] m_pvpPoses = new[]
        {
            new Vector3(2.5f, 2f, 0), new Vector3(2.5f, 2f, -7),
            new Vector3(-1f, 0f, 0), new Vector3(-1f, 0f, -3.5f), new Vector3(-1f, 0f, -7),
            new Vector3(6f, 0f, 0), new Vector3(6f, 0f, -3.5f), new Vector3(6f, 0f, -7),
            new Vector3(8.5f, 0f, 0), new Vector3(8.5f, 0f, -3.5f), new Vector3(8.5f, 0f, -7)
        };

    /// <summary>
    /// RightDef2
    /// </summary>
    protected string RightDef2 = "rightdef1";

    /// <summary>
    /// RightDef1
    /// </summary>
    protected string RightDef1 = "rightdef0";

    /// <summary>
    /// Maps a pairs-config ID to the hero config IDs of that group not yet seen on the field. When
    /// a list becomes empty, CheckFate fires that group's bonus and drops the entry.
    /// </summary>
    private readonly Dictionary<string, List<string>> m_fateDatas = new Dictionary<string, List<string>>();
    /// <summary>
    /// Left-side nodes registered through CheckFateAndAttach, in arrival order. CheckFate searches
    /// them for the members to buff.
    /// </summary>
    private readonly List<BattleNode> m_leftTeamHeros = new List<BattleNode>();

    /// <summary>
    /// Friendposes
    /// </summary>
    public static readonly Vector3[] Friendposes = new[]
        {
            new Vector3(-5f, 0f, 0f), new Vector3(-5f, 0f, -3.5f), new Vector3(-5f, 0f, -7f),
            new Vector3(-6.5f, 0f, 0f), new Vector3(-6.5f, 0f, -3.5f), new Vector3(-6.5f, 0f, -7f),
            new Vector3(-8f, 0f, 0f), new Vector3(-8f, 0f, -3.5f), new Vector3(-8f, 0f, -7f),
            new Vector3(-9.5f, 0f, 0f), new Vector3(-9.5f, 0f, -3.5f), new Vector3(-9.5f, 0f, -7f),
            new Vector3(-11f,0f,0f),new Vector3(-11f,0f,-7f),new Vector3(-14f, 0f, 0f), new Vector3(-14f, 0f, -7f)
        };

    /// <summary>
    /// Halo source object mapped to the skill that created it. RemoveHalo uses the skill's buffer
    /// ID to detach matching buffs.
    /// </summary>
    private readonly Dictionary<GameObject, NodeSkillData> m_haloDatas = new Dictionary<GameObject, NodeSkillData>();
    /// <summary>
    /// Cached results of name lookups, filled on first access by the RightBoss, LeftBoss and Wall
    /// properties.
    /// </summary>
    private BattleNode m_rightboss;
    private BattleNode m_leftboss;
    private BattleNode m_wall;
    /// <summary>
    /// Set the first time SyncAttack runs. BattleEnd only reports results when it is set; otherwise
    /// it just exits the battle.
    /// </summary>
    private bool m_sync;
    /// <summary>
    /// Stops OnPVEConfirm from sending a second start request while one is still pending.
    /// </summary>
    private bool m_wait;
    /// <summary>
    /// Time.time when BattleStart ran. WaitForFirstInBattle measures its minimum 8-second interval
    /// from here.
    /// </summary>
    private float m_battleStartTime;
    /// <summary>
    /// Keeps StartDefence to a single run.
    /// </summary>
    private bool m_defing;
    /// <summary>
    /// Number of random reinforcements spawned in a special battle. It is capped by Cfg.RdCount,
    /// and CheckResult uses it to decide a win.
    /// </summary>
    private int m_rdcount;
    /// <summary>
    /// Keeps Update's end-of-battle handling to one run, even though GameOver stays true on later
    /// frames.
    /// </summary>
    private bool m_gameOvering;
    private NetworkManager m_net;
    internal void Start()
    {
        // The request coroutines use this cached network manager. Start must have run before any
        // of them fire.
        m_net =AppRoot.GetInstance<NetworkManager>();
    }

    /// <summary>
    /// 主角动作
    /// </summary>
    public bool IsSkilling { get; set; }

    /// <summary>
    /// 新手引导
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    public IEnumerator CreateTutorialsBattle(TutorialsBattleArg arg)
    {
        // Builds the battle first, so both boss nodes exist before their HurtAction components are
        // removed.
        yield return StartCoroutine(CreateBattle(arg));

        HurtAction hurt = LeftBoss.GetComponent<HurtAction>();
        Destroy(hurt);
        HurtAction ehurt = RightBoss.GetComponent<HurtAction>();
        Destroy(ehurt);
    }

    /// <summary>
    /// PVP战场
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    public IEnumerator CreatePvPBattle(PVPBattleArg arg)
    {
        yield return StartCoroutine(CreateBattle(arg));
    }

    /// <summary>
    /// PVE战场
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    public IEnumerator CreatePvEBattle(PVEBattleArg arg)
    {
        yield return StartCoroutine(CreateBattle(arg));
    }

    /// <summary>
    /// 精英战场
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    public IEnumerator CreateSpecialBattle(PVESpecialBattleArg arg)
    {
        // Special battles widen the horizontal range to -15..10 before the battle is built.
        Xmax = 10;
        Xmin = -15f;

        yield return StartCoroutine(CreateBattle(arg));
    }

    /// <summary>
    /// 烽火战场
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    public IEnumerator CreateBurningBattle(PVEBurningArg arg)
    {
        yield return StartCoroutine(CreateBattle(arg));
    }

    /// <summary>
    /// 战场通用
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    protected override IEnumerator OnCreateBattle(IBattleArg arg)
    {
        // Seeding with the battle's own seed makes BattleRandom draws, such as the
        // special-reinforcement pick, follow the seed.
        BattleRandom.Init(Arg.RandomSeed, 1000);
        // 1、创建背景
        yield return StartCoroutine(DrawBg(Arg.BgName));
        // 2、初始化消耗类
        switch (Arg.ArgType)
        {
            // PVP and normal PVE share BattleConsume. Tutorials leave Consume unset, and the
            // tutorial branch of BattleEnd never reads it. Any unlisted mode throws.
            case EmBattleArgType.PVP:
                Consume = new BattleConsume();
                break;
            case EmBattleArgType.PVENormal:
                Consume = new BattleConsume();
                break;
            case EmBattleArgType.PVESpecial:
                Consume = new SpecialBattleConsume();
                break;
            case EmBattleArgType.Tutorials:
                break;
            case EmBattleArgType.PVEBurning:
                Consume = new BurningBattleConsume();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        // 3、Load战场
        yield return StartCoroutine(ImportDefData());
        // Started without yielding, so OnCreateBattle finishes while the story and UI setup
        // continue in the background.
        StartCoroutine(BeforeBattleStart());
    }

    private IEnumerator BeforeBattleStart()
    {
        //播放剧情
        yield return StartCoroutine(ShowStory(Arg.StartStorys));
        // The UI and guide panel are created only after the story and start animation finish. Then
        // the effect UI is handed to the EffectManager.
        yield return StartCoroutine(PlayBattleStartAni());
        InitUI();
        GameUIManager.AddGuidePanel();
        EffectManager eManger = AppRoot.GetInstance<EffectManager>();
        eManger.CamSkillUI = m_effectUI;
    }
    private IEnumerator ShowStory(DialogStory storys)
    {
        GameUIManager suim = AppRoot.GetInstance<GameUIManager>();
        // In normal PVE the story plays only when the level ID is above the stored current level.
        // For example, ChildID "1013" against CurLevel 1012 plays it, and against 1013 it does
        // not. No story plays when SLevel is null.
        if (Arg.ArgType == EmBattleArgType.PVENormal)
        {
            PVEBattleArg arg = (PVEBattleArg)Arg;
            if (LocalStoreData.SLevel != null)
            {
                int id = int.Parse(arg.ChildID);
                if (id > LocalStoreData.SLevel.CurLevel)
                {
                    yield return StartCoroutine(suim.WaitStoryShow(storys, EmMainUIBtnFuncType.None));
                }
            }
        }
        // Tutorials always play the story.
        if (Arg.ArgType == EmBattleArgType.Tutorials)
        {
            yield return StartCoroutine(suim.WaitStoryShow(storys, EmMainUIBtnFuncType.None));
        }
    }

    /// <summary>
    /// 绘制战场附加
    /// </summary>
    /// <param name="go"></param>
    protected override void OnDrawBg(GameObject go)
    {
        // Copies the wall and tower textures from the background's BattleBuidingwar component onto
        // the building materials. Because sharedMaterial is changed, every renderer using that
        // material shows the new texture.
        Texture wall = go.GetComponent<BattleBuidingwar>().Lang;
        Texture tower = go.GetComponent<BattleBuidingwar>().CTown;
        MeshRenderer meshWall = ObjectHelp.GetChildComponent<MeshRenderer>(LeftBoss.transform, "wall2");
        meshWall.sharedMaterial.mainTexture = wall;
        MeshRenderer meshTower = ObjectHelp.GetChildComponent<MeshRenderer>(LeftBoss.transform, "zhu");
        meshTower.sharedMaterial.mainTexture = tower;
        MeshRenderer meshRightTower = ObjectHelp.GetChildComponent<MeshRenderer>(RightBoss.transform, "zhu");
        meshRightTower.sharedMaterial.mainTexture = tower;
        // The wall node is found by name and may not exist, so its texture is only set when it is
        // present.
        if (Wall != null)
        {
            MeshRenderer meshRightWall = ObjectHelp.GetChildComponent<MeshRenderer>(Wall.transform, "build/wall2");
            meshRightWall.sharedMaterial.mainTexture = wall;
        }
    }

    /// <summary>
    /// 战场退出
    /// </summary>
    public override void BattleExit()
    {
        base.BattleExit();
        // Runs after the base exit, so the map-change check sees the final IsWin and stored level.
        CheckChangeMap();
    }

    // ReSharper disable once TooManyDeclarations
    private void CheckChangeMap()
    {
        // On a normal PVE win at or beyond the current level, clears BMapDirty when the level
        // config marks it as the last map.
        if (Arg.ArgType == EmBattleArgType.PVENormal)
        {
            if (IsWin)
            {
                PVEBattleArg pve = (PVEBattleArg)Arg;
                int id = int.Parse(pve.ChildID);
                if (LocalStoreData.SLevel.CurLevel <= id)
                {
                    MapHardConfigItem mcfg = ConfigManager.GetConfig<MapHardConfigItem>(pve.ChildID);
                    if (mcfg.IsLastMap)
                    {
                        BattleManager bm = AppRoot.GetInstance<BattleManager>();
                        bm.BMapDirty = false;
                    }
                }
            }
        }
    }

    private IEnumerator BattleEnd()
    {
        // A battle that never synced with the server has nothing to report, so it leaves directly.
        if (!m_sync)
        {
            BattleExit();
            yield break;
        }
        Arg.IsWin = IsWin;
        // The UI is locked before the map node is notified. SendMessage with DontRequireReceiver
        // adds no error when nothing handles OnMapNodeComplete.
        yield return StartCoroutine(UI.SetUncontrol());
        BattleManager bm = AppRoot.GetInstance<BattleManager>();
        bm.SendMessage("OnMapNodeComplete", Arg, SendMessageOptions.DontRequireReceiver);
        switch (Arg.ArgType)
        {
            case EmBattleArgType.PVP:
                PVPBattleArg pvp = (PVPBattleArg)Arg;
                BattleConsume pcon = (BattleConsume)Consume;
                // Gold and food earned are the battle's totals minus what the UI still reports for
                // right-side resources 1 and 2. For example, Gold 500 with 200 remaining gives
                // get_gold 300.
                pcon.get_gold = Arg.Gold - UI.GetResHP(false, 1);
                pcon.get_food = Arg.Food - UI.GetResHP(false, 2);
                pcon.over_boss = IsWin ? 1 : 0;
                pcon.result = IsWin ? 1 : 0;
                // Reads IsWin back from the consume record. This always matches the value just
                // written to result.
                IsWin = Consume.result == 1;
                // Friend matches post nothing to the server and go straight to the result display
                // with no reward data.
                if (pvp.PVPType != EmPVPType.Friend)
                {
                    StartCoroutine(AttackPlayerRequire());
                }
                else
                {
                    StartCoroutine(DealResult(null, null));
                }
                break;
            case EmBattleArgType.PVENormal:
                PVEConsumeSend();
                break;
            case EmBattleArgType.PVESpecial:
                PVESpecialBattleArg arg = (PVESpecialBattleArg)Arg;
                SpecialBattleConsume specialc = (SpecialBattleConsume)Consume;
                specialc.cp_id = arg.Cfg.ID;
                specialc.result = IsWin ? 1 : 0;
                // The special battle's hp field carries Lost, the count of enemies that ran away.
                // pay is the total minus what the UI reports as still available.
                specialc.hp = Lost;
                specialc.pay = arg.Totle - UI.GetPay();
                specialc.heros = new Dictionary<string, SpecialHeroData>();
                {
                    List<SpecialHeroData> heros = UI.GetHeros();
                    // Heroes with general_id 0 are skipped. Dictionary.Add throws if two heroes
                    // share an ID.
                    foreach (SpecialHeroData data in heros)
                    {
                        if (data.general_id == 0)
                        {
                            continue;
                        }
                        Debug.Log(data.general_id);
                        specialc.heros.Add(data.general_id.ToString(), data);
                    }
                }
                StartCoroutine(AttackSpecialBattleRequire(specialc));
                break;
            case EmBattleArgType.Tutorials:
                TutorialsBattleArg targ = (TutorialsBattleArg)Arg;
                // The first tutorial node opens the get-hero panel.
                if (targ.Cpid == "10000000")
                {
                    GameUIManager uim = AppRoot.GetInstance<GameUIManager>();
                    uim.ShowGetHeroPanel("10038", null, 4200033);
                }
                // Tutorial rewards are built locally with fixed exp and gold and the player hero's
                // current data. The "old" data records that hero at level 1, so the report can
                // show the change.
                SerData.BattleRewardRes data1 = new SerData.BattleRewardRes
                {
                    exp = 90,
                    gold = 200,
                    generals = new List<SerData.SerRedHeroData>
                    {
                        PlayerData.PlayerHero.BattleData.ToSerData()
                    }
                };
                RewardOldData olddata1 = new RewardOldData();
                olddata1.OldHeros = new List<RedHeroBattleData>
                {
                    new RedHeroBattleData(new SerData.SerRedHeroData
                    {
                        general_id = PlayerData.PlayerHeroID,
                        level = 1
                    })
                };
                StartCoroutine(DealResult(data1, olddata1));
                // Marks the first tutorial node as cleared directly, since no server post is made
                // for tutorials.
                bm.AttackMapNodeSuccess("10000000");
                break;
            case EmBattleArgType.PVEBurning:
                PVEBurningArg bar = (PVEBurningArg)Arg;
                BurningBattleConsume burningc = (BurningBattleConsume)Consume;
                burningc.result = IsWin ? 1 : 0;
                if (IsWin)
                {
                    // Winning moves the shared burning progress index on by one.
                    AppRoot.GetInstance<BattleManager>().BurningInfo.index++;
                }
                burningc.heros = new Dictionary<string, SpecialHeroData>();
                {
                    List<SpecialHeroData> heros = UI.GetHeros();
                    foreach (SpecialHeroData data in heros)
                    {
                        if (data.general_id == 0)
                        {
                            continue;
                        }
                        string id = data.general_id.ToString();
                        // Keeps the burning map's per-hero state for the next fight. An existing
                        // entry gets the new hp and sp. A new entry stores the real hp on a win,
                        // but 0 hp on a loss.
                        if (bar.CurData.selfInfo == null)
                        {
                            bar.CurData.selfInfo = new Dictionary<string, SpecialHeroData>();
                        }
                        if (bar.CurData.selfInfo.ContainsKey(id))
                        {
                            bar.CurData.selfInfo[id].hp = data.hp;
                            bar.CurData.selfInfo[id].sp = data.sp;
                        }
                        else
                        {
                            if (IsWin)
                            {
                                bar.CurData.selfInfo.Add(data.general_id.ToString(), new SpecialHeroData
                                {
                                    general_id = data.general_id,
                                    hp = data.hp,
                                    sp = data.sp
                                });
                            }
                            else
                            {
                                bar.CurData.selfInfo.Add(data.general_id.ToString(), new SpecialHeroData
                                {
                                    general_id = data.general_id,
                                    hp = 0,
                                    sp = data.sp
                                });
                            }
                        }
                        burningc.heros.Add(data.general_id.ToString(), data);
                    }
                }
                // Enemy survivors are reported from Nodes. DelNode removes dead nodes from that
                // list, so only nodes still present are sent with their current hp and rage.
                burningc.target=new Dictionary<string, SpecialHeroData>();
                foreach (BattleNode node in Nodes)
                {
                    if (node.IsLeft)
                    {
                        continue;
                    }
                    SpecialHeroData shd=new SpecialHeroData
                    {
                        general_id =node.OriData.HeroID,
                        hp = node.Hp,
                        sp = (int)node.Angry
                    };
                    burningc.target.Add(node.OriData.HeroID.ToString(),shd);
                }
                StartCoroutine(AttackBurningBattleRequire(burningc));
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        // The win sound plays right after the per-mode handling starts, without waiting for the
        // server response.
        if (IsWin)
        {
            MusicPlayer.PlayWin();
        }
    }
    /// <summary>
    /// PVE战场结算
    /// </summary>
    private void PVEConsumeSend()
    {
        // Fills the normal PVE consume record, starts the delayed post, and on a win updates the
        // local map cache straight away.
        PVEBattleArg arg = (PVEBattleArg)Arg;
        BattleConsume con = (BattleConsume)Consume;
        BattleUI ui = UI;
        con.result = IsWin ? 1 : 0;
        con.over_boss = IsWin ? 1 : 0;
        con.employ = ui.GetEmploy();
        con.heros = new List<int>();
        List<SpecialHeroData> heros = ui.GetHeros();
        foreach (SpecialHeroData data in heros)
        {
            con.heros.Add(data.general_id);
        }
        // AttackLevelRequire waits for the minimum 8-second interval before posting, so the cache
        // update below runs first.
        StartCoroutine(AttackLevelRequire());
        if (IsWin)
        {
            if (arg.PVEType == EmPVEType.Normal)
            {
                CacheData cacheData = AppRoot.GetInstance<CacheData>();
                string id = arg.ChildID.ToString();
                // The star is the fourth character of the level ID. The ID is then rewritten with
                // that character set to '1' (first three characters plus "1"). For example, "1013"
                // gives star 3 and ID "1011".
                int star = Convert.ToInt32(new string(id[3], 1));
                string oldid = id.Substring(0, 4);
                id = id.Replace(oldid, id.Substring(0, 3) + 1);
                Dictionary<string, BattleData> infos;
                Dictionary<string, int> atkInfos;
                // Creates any missing map entry and its infos and atkInfos dictionaries, so the
                // writes below always find a target.
                if (!cacheData.MapData.ContainsKey(cacheData.SelectMapName))
                {
                    var ble = new BattleLevelData();
                    cacheData.MapData.Add(cacheData.SelectMapName, ble);
                }
                if (cacheData.MapData[cacheData.SelectMapName].infos != null)
                {
                    infos = cacheData.MapData[cacheData.SelectMapName].infos;
                }
                else
                {
                    cacheData.MapData[cacheData.SelectMapName].infos = new Dictionary<string, BattleData>();
                    infos = cacheData.MapData[cacheData.SelectMapName].infos;
                }
                if (cacheData.MapData[cacheData.SelectMapName].atkInfos != null)
                {
                    atkInfos = cacheData.MapData[cacheData.SelectMapName].atkInfos;
                }
                else
                {
                    cacheData.MapData[cacheData.SelectMapName].atkInfos = new Dictionary<string, int>();
                    atkInfos = cacheData.MapData[cacheData.SelectMapName].atkInfos;
                }
                // An existing record keeps the higher of its star and this run's star. A new
                // record starts at star 1.
                if (infos.ContainsKey(id))
                {
                    if (infos[id].star < star)
                    {
                        infos[id].star = star;
                    }
                }
                else
                {
                    var data = new BattleData();
                    data.star = 1;
                    infos.Add(id, data);
                }
                // Counts successful attacks on this level ID.
                if (atkInfos.ContainsKey(id))
                {
                    atkInfos[id]++;
                }
                else
                {
                    atkInfos.Add(id, 1);
                }
            }
        }
    }

    private IEnumerator PlayEndAni(Vector3 tar)
    {
        Camera cam = Camera.main;
        if (cam != null)
        {
            CameraDrag drag = cam.GetComponent<CameraDrag>();
            Vector3 pos = cam.transform.position;
            // Pans the camera only along x to the fallen node, clamped within the drag bounds, and
            // unlocks dragging. The wait matches the 0.2-second tween.
            pos.x = Mathf.Clamp(tar.x, drag.MinPos.x, drag.MaxPos.x);
            drag.Lock = false;
            TweenPosition.Begin(Camera.main.gameObject, 0.2f, pos);
        }
        yield return new WaitForSeconds(0.2f);
    }

    private IEnumerator AttackSpecialBattleRequire(SpecialBattleConsume con)
    {
        TaskManager tm = AppRoot.GetInstance<TaskManager>();
        if (!tm.ischibi)
        {
            // Counts special battles unless the task manager's ischibi flag is already set.
            tm.m_chibiCount++;
        }
        yield return StartCoroutine(m_net.GetSpecialRewardRequie(con, OnSpecialBattleRewardRes));
    }

    private IEnumerator AttackBurningBattleRequire(BurningBattleConsume con)
    {
        // Holds the burning post until at least 8 seconds have passed since the battle start.
        yield return StartCoroutine(WaitForFirstInBattle());
        yield return StartCoroutine(m_net.BurningBattlePost(con, OnBurningBattleRewardRes));
    }

    public BattleNode GetNodeByName(string bname)
    {
        // GameObject.Find returns only active objects, so an inactive or missing node gives null.
        GameObject node = GameObject.Find(bname);
        return node != null ? node.GetComponent<BattleNode>() : null;
    }

    /// <summary>
    /// RightBoss
    /// </summary>
    public BattleNode RightBoss
    {
        get
        {
            // Lazy lookup by name. A destroyed node compares equal to null in Unity, which makes
            // the property search again.
            return m_rightboss!=null?m_rightboss:(m_rightboss=GetNodeByName(TagRightBoss));
        }
    }

    /// <summary>
    /// LeftBoss
    /// </summary>
    public BattleNode LeftBoss
    {
        get
        {
            return m_leftboss != null ? m_leftboss : (m_leftboss = GetNodeByName(TagLeftBoss));
        }
    }

    private BattleNode Wall
    {
        get
        {
            return m_wall != null ? m_wall : (m_wall = GetNodeByName(TagRightWall));
        }
    }

    private IEnumerator ImportDefData()
    {
        // Builds the fixed buildings first, then the front defenders by position key, then any
        // front friends. Each model finishes loading before the next one starts.
        yield return
            StartCoroutine(InitEnemyStaticNode(Arg.Castal, Arg.ResGold, Arg.ResFood, Arg.Home, Arg.Wall));
        foreach (KeyValuePair<int, BattleNodeData> item in Arg.DefItemsAhead)
        {
            int pos = item.Key;
            yield return StartCoroutine(AddEnemyNode(item.Value, pos));
        }
        if (Arg.FriendsAhead != null)
        {
            foreach (KeyValuePair<int, BattleNodeData> friend in Arg.FriendsAhead)
            {
                int pos = friend.Key;
                BattleNodeData item = friend.Value;
                yield return StartCoroutine(AddFriendNode(pos, item));
            }
        }
    }

    /// <summary>
    /// Building
    /// </summary>
    public static List<string> Building
    {
        get
        {
            // Returns a new list on every call. GetAliveNodeCount uses it to leave buildings out
            // of alive counts.
            List<string> list = new List<string> { TagRightBoss, TagRightRes1, TagRightRes2, TagRightWall, TagLeftBoss };
            return list;
        }
    }

    private IEnumerator InitEnemyStaticNode(BattleNodeData boss, BattleNodeData res1, BattleNodeData res2,
        BattleNodeData home, BattleNodeData wall)
    {
        // Fixed rows: the right boss, left boss and wall sit on row 1, and the two resources on
        // rows 0 and 2.
        yield return StartCoroutine(InitExistNode(TagRightBoss, boss, 1, false));
        yield return StartCoroutine(InitExistNode(TagRightRes1, res1, 0, false));
        yield return StartCoroutine(InitExistNode(TagRightRes2, res2, 2, false));
        yield return StartCoroutine(InitExistNode(TagLeftBoss, home, 1, true));
        yield return StartCoroutine(InitExistNode(TagRightWall, wall, 1, false));
    }

    private IEnumerator InitExistNode(string nodename, BattleNodeData data, int row, bool isleft)
    {
        GameObject go = GameObject.Find(nodename);
        // A missing scene object is skipped. An object with no data or no positive MaxHp is
        // destroyed, so it does not appear in the battle.
        if (go == null)
        {
            yield break;
        }
        if (data == null || data.MaxHp <= 0)
        {
            Destroy(go);
            yield break;
        }
        BattleNode node = go.GetComponent<BattleNode>();
        AddNode(data, isleft, row, node);
    }

    private int GetRowByPosEnemy(int pos)
    {
        // Maps back-line enemy keys to rows: 11 gives 0, 12 gives 1, 13 gives 2, 14 gives 0 again.
        // This follows the z pattern of m_poses from key 11 on.
        return (pos - 11) % 3;
    }

    private int GetRowByPosFriend(int pos)
    {
        // Odd friend keys map to row 0 and even keys to row 2. Row 1 never matches, so a friend
        // lost on row 1 gets no reinforcement.
        return pos % 2 == 1 ? 0 : 2;
    }

    /// <summary>
    /// Picks the first entry, in dictionary enumeration order, whose key maps to the row. It
    /// removes and returns that entry, so each backup is used only once. With no match, pos stays
    /// -1 and the result is null.
    /// </summary>
    private BattleNodeData ChooseBackNodeByRow(int row, Dictionary<int, BattleNodeData> datas, Func<int, int> rowget,
        out int pos)
    {
        BattleNodeData data = null;
        pos = -1;
        if (datas != null)
        {
            foreach (KeyValuePair<int, BattleNodeData> item in datas)
            {
                int cancrow = rowget.Invoke(item.Key);
                if (row != cancrow)
                {
                    continue;
                }
                pos = item.Key;
                break;
            }
        }
        Dictionary<int, BattleNodeData> datasback = datas;
        if (datasback != null && datasback.ContainsKey(pos))
        {
            data = datasback[pos];
            datasback.Remove(pos);
        }
        return data;
    }

    private IEnumerator PlayBattleStartAni()
    {
        // Placeholder start animation that only waits one frame.
        yield return 1;
    }

    private void SyncAttack()
    {
        // Runs once per battle. Special and tutorial modes send no start request but still set
        // m_sync, so BattleEnd goes on to report for them.
        if (m_sync)
        {
            return;
        }
        switch (Arg.ArgType)
        {
            case EmBattleArgType.PVP:
                StartCoroutine(OnPVPConfirm());
                break;
            case EmBattleArgType.PVENormal:
                StartCoroutine(OnPVEConfirm());
                break;
            case EmBattleArgType.PVESpecial:
                break;
            case EmBattleArgType.Tutorials:
                break;
            case EmBattleArgType.PVEBurning:
                StartCoroutine(OnBurningConfirm());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        m_sync = true;
    }

    private IEnumerator OnPVPConfirm()
    {
        PVPBattleArg arg = (PVPBattleArg)Arg;
        // Friend matches are not announced to the server.
        if (arg.PVPType != EmPVPType.Friend)
        {
            yield return StartCoroutine(m_net.StartPvPRequire(arg.Uid, OnPvPStart));
        }
    }

    private void OnPvPStart(BattleStartResEnc battleStartResEnc)
    {
        // The decrypted start data is not kept here. The heartbeat is started by name so
        // OnBattleRewardRes can stop it by name.
        NetworkManager.DecryptEncRes<SerBattleStartData>(battleStartResEnc);
        StartCoroutine("StartInBattleCommit");
    }
    private IEnumerator OnPVEConfirm()
    {
        if (m_wait)
        {
            yield break;
        }
        // The flag is cleared only after the request coroutine finishes, which blocks overlapping
        // start requests.
        m_wait = true;
        if (Arg.ArgType == EmBattleArgType.PVENormal)
        {
            NetworkManager net = AppRoot.GetInstance<NetworkManager>();
            PVEBattleArg pvearg = (PVEBattleArg)Arg;
            string id = pvearg.ChildID.ToString();
            switch (pvearg.PVEType)
            {
                case EmPVEType.Normal:
                {
                    // Same ID rewrite as in PVEConsumeSend, so the start request and the result
                    // post use the same level ID.
                    int star = Convert.ToInt32(new string(id[3], 1));
                    string oldid = id.Substring(0, 4);
                    id = id.Replace(oldid, id.Substring(0, 3) + 1);
                    yield return StartCoroutine(net.PvEStartRequire(id, star, OnPvEStart));
                    break;
                }
                case EmPVEType.Day:
                    yield return StartCoroutine(net.PvEDialyBattleRequire(id, OnPvEStart));
                    break;
                case EmPVEType.Piece:
                    PVEPieceBattleArg parg = (PVEPieceBattleArg)pvearg;
                    yield return StartCoroutine(net.PvEStartPiceRequire(parg.Type, parg.Star, OnPvEStart));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        m_wait = false;
    }

    private IEnumerator OnBurningConfirm()
    {
        NetworkManager net = AppRoot.GetInstance<NetworkManager>();
        PVEBurningArg arg = (PVEBurningArg) Arg;
        // Burning battles reuse OnPvEStart, so they also store StartRes, start the heartbeat and
        // spend one energy.
        yield return StartCoroutine(net.BurningRequire(arg.MapID, OnPvEStart));
    }

    private void OnPvEStart(BattleStartResEnc battleStartResEnc)
    {
        // Keeps the decrypted start data, starts the 7-second heartbeat, tells other scripts the
        // battle started, and removes one energy.
        SerBattleStartData res = NetworkManager.DecryptEncRes<SerBattleStartData>(battleStartResEnc);
        StartRes = res;
        StartCoroutine("StartInBattleCommit");
        SendMessage("OnBattleStartMsg", SendMessageOptions.DontRequireReceiver);
        PlayerData.EnergyChange(-1);
    }

    /// <summary>
    /// ClearPrepare
    /// </summary>
    public void ClearPrepare()
    {
        // Called when preparation ends. It starts the fight coroutine.
        StartCoroutine(BattleStart());
    }

    private IEnumerator BattleStart()
    {
        // The start time is recorded before the server sync, and WaitForFirstInBattle measures
        // from this moment.
        m_battleStartTime=Time.time;
        UI.HideChangeBtn();
        SyncAttack();

        Debug.Log("BattleStart");
        GameStart = true;
        GameOver = false;
        MusicPlayer.PlayStart();
        StartAttack();
        StartDefence();
        // With a time limit, the UI shows the remaining whole seconds each frame. For example, a
        // limit of 90 after 30.4 seconds shows 59. If time runs out before any other result, the
        // battle ends as a loss.
        if (Arg.LimitTime > 0)
        {
            float curTime = 0f;
            while (curTime < Arg.LimitTime)
            {
                if (GameOver)
                {
                    break;
                }
                curTime += Time.deltaTime;
                UI.SetTime((int)(Arg.LimitTime - curTime), true);
                yield return 1;
            }
            if (!GameOver)
            {
                GameOver = true;
                IsWin = false;
            }
        }
        else
        {
            // Without a limit, the timer display is set to 0 once.
            UI.SetTime(0, true);
        }
    }

    private void StartAttack()
    {
        // Restarts every left-side node and the left boss.
        foreach (BattleNode node in Nodes)
        {
            if (!node.IsLeft)
            {
                continue;
            }
            node.ReStart();
        }
        LeftBoss.ReStart();
    }

    private void StartDefence()
    {
        // Enemy nodes already at 0 hp are not restarted.
        if (m_defing)
        {
            return;
        }
        m_defing = true;
        foreach (BattleNode node in Nodes)
        {
            if (node.IsLeft)
            {
                continue;
            }
            if (node.Hp <= 0)
            {
                continue;
            }
            node.ReStart();
        }
        RightBoss.ReStart();
    }

    /// <summary>
    /// 添加战场节点英雄
    /// </summary>
    /// <param name="row"></param>
    /// <param name="node"></param>
    /// <param name="data"></param>
    /// <param name="isdrag"></param>
    /// <param name="delay"></param>
    public void AddGenHeroNode(BattleNodeData data, int row, BattleNode node,bool isdrag, float delay = 0)
    {
        // Places the hero on the ground at the z of its row. It spawns the drag effect when
        // dragged and the summon effect otherwise.
        Vector3 pos = node.transform.position;
        pos.y = 0;
        pos.z = BattleNode.GetRowPos(row);
        node.transform.position = pos;
        Instantiate(isdrag? AddGenNodeEftPrefab: SummonNodeEftPrefab, pos, Quaternion.identity);
        AddNode(data, true, row, node, -1);
        if (isdrag)
        {
            node.PlayPrepareSound();
        }
    }

    private IEnumerator AddEnemyNode(BattleNodeData data, int pos)
    {
        Vector3 indexpos;
        // The position table depends on the mode. PVP uses its own 11 points. Burning battles
        // reject keys 0 and 1, so they never place the fixed defenders. Any key outside the table
        // ends the spawn silently.
        if (Arg.ArgType == EmBattleArgType.PVP)
        {
            if (pos >= m_pvpPoses.Length)
            {
                yield break;
            }
            indexpos = m_pvpPoses[pos];
        }
        else if( Arg.ArgType==EmBattleArgType.PVEBurning)
        {
            if( pos >= m_poses.Length||pos<=1)
            {
                yield break;
            }
            indexpos = m_poses[pos];

        } else
            {
            if (pos >= m_poses.Length || pos < 0)
            {
                yield break;
            }
            indexpos = m_poses[pos];
        }
        // The row comes from z: 0 gives row 0, -3.5 gives 1, -7 gives 2. Any other result is
        // rejected.
        int row = (int)(indexpos.z / -3.5f);
        if (row >= 3 || row < 0)
        {
            yield break;
        }
        GameObject loader = (GameObject)Instantiate(NodeLoader);
        yield return StartCoroutine(CreateModel(loader, indexpos, false, data));
        // Boss units get an effect parented at the loader's origin, so it follows the node.
        if (data.IsBoss)
        {
            GameObject eft = (GameObject)Instantiate(BossEftPrefab);
            eft.transform.parent = loader.transform;
            eft.transform.localPosition = Vector3.zero;
        }

        BattleNode node = loader.GetComponent<BattleNode>();
        AddNode(data, false, row, node);
        // Keys 0 and 1 become immobile defenders with one more unit of attack range. They get the
        // names DelNode looks up when the wall falls.
        switch (pos)
        {
            case 0:
                node.MoveSpeed = 0;
                node.AtkAreaX += 1;
                node.name = RightDef1;
                break;
            case 1:
                node.MoveSpeed = 0;
                node.AtkAreaX += 1;
                node.name = RightDef2;
                break;
        }
    }

    private IEnumerator AddFriendNode(int index, BattleNodeData data)
    {
        Vector3 indexpos = Friendposes[index];
        // The row is index % 3 below index 9, and from parity at 9 and above. For example, index 4
        // gives row 1 and index 10 gives row 2.
        int row = index >= 9 ? index % 2 == 1 ? 0 : 2 : index % 3;
        GameObject loader = (GameObject)Instantiate(NodeLoader);
        yield return StartCoroutine(CreateModel(loader, indexpos, true, data));
        BattleNode node = loader.GetComponent<BattleNode>();
        AddNode(data, true, row, node);
    }

    /// <summary>
    /// 战场删除节点
    /// </summary>
    /// <param name="node"></param>
    public override void DelNode(BattleNode node)
    {
        // Sets hp to 0 and removes the node from Nodes before checking the result, so alive counts
        // no longer include it.
        if (node == null || Nodes == null)
        {
            return;
        }
        node.Hp = 0;
        int row = node.Row;
        Nodes.Remove(node);
        bool? result = CheckResult(node);
        // Losing the wall also removes both fixed defenders by name. Those recursive calls return
        // at once when a defender is already gone.
        if (node == Wall)
        {
            BattleNode c = GetNodeByName(RightDef1);
            BattleNode d = GetNodeByName(RightDef2);
            DelNode(c);
            DelNode(d);
        }
        Vector3 pos = node.transform.position;
        // The collider is disabled and the model hidden straight away, while destruction waits
        // DeadDelay seconds.
        node.collider.enabled = false;
        node.HideModel();
        // A decided result ends the game and pans the camera to the fallen node. Otherwise the
        // same side gets a reinforcement on the same row.
        if (result != null)
        {
            GameOver = true;
            IsWin = result.Value;
            StartCoroutine(PlayEndAni(pos));
        }
        else
        {
            DoReinforce(node.IsLeft, row);
        }
        if (!node.IsLeft)
        {
            // Only enemy deaths send OnEnemyDeadMsg, carrying the death position.
            SendMessage("OnEnemyDeadMsg", pos, SendMessageOptions.DontRequireReceiver);
        }
        Destroy(node.gameObject, node.DeadDelay);
    }

    private bool? CheckResult(BattleNode node)
    {
        // Returns null while the battle goes on, false for a loss and true for a win.
        bool? result = null;
        switch (Arg.ArgType)
        {
            case EmBattleArgType.PVP:
            case EmBattleArgType.PVENormal:
            case EmBattleArgType.Tutorials:
            case EmBattleArgType.PVEBurning:
                // In standard modes, losing the left boss is a loss and killing the right boss is
                // a win. Having no living left non-building units while the UI allows no more
                // actions is also a loss.
                if (node == LeftBoss)
                {
                    result = false;
                }
                else if (node == RightBoss)
                {
                    result = true;
                }
                else if (GetAliveNodeCount(true) <= 0 && UI.CanOperate() == false)
                {
                    result = false;
                }
                break;
            case EmBattleArgType.PVESpecial:
                PVESpecialBattleArg arg = (PVESpecialBattleArg)Arg;
                // In special battles, reaching the allowed runaway count is a loss. Clearing every
                // enemy after all reinforcements have been used is a win.
                if (Lost >= arg.Lost)
                {
                    result = false;
                }
                else if (m_rdcount >= arg.Cfg.RdCount && GetAliveNodeCount(false) <= 0)
                {
                    result = true;
                }
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return result;
    }

    private void DoReinforce(bool isleft, int row)
    {
        if (!isleft)
        {
            switch (Arg.ArgType)
            {
                case EmBattleArgType.PVP:
                case EmBattleArgType.PVENormal:
                case EmBattleArgType.Tutorials:
                case EmBattleArgType.PVEBurning:
                    EnemyNormalReinforce(row);
                    break;
                case EmBattleArgType.PVESpecial:
                    EnemySpecialReinforce(row);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        else
        {
            // Friendly backups come from FriendsBack by row and spawn at index 9 for row 0 and
            // index 10 otherwise.
            int outpos;
            Dictionary<int, BattleNodeData> source = Arg.FriendsBack;
            BattleNodeData data = ChooseBackNodeByRow(row, source, GetRowByPosFriend, out outpos);
            if (data != null)
            {
                int pos = row == 0 ? 9 : 10;
                StartCoroutine(AddFriendNode(pos, data));
            }
        }
    }

    private void EnemySpecialReinforce(int row)
    {
        // Stops once the reinforcement cap is reached or the back list is empty.
        if (m_rdcount >= ((PVESpecialBattleArg)Arg).Cfg.RdCount || Arg.DefItemsBack.Count <= 0)
        {
            return;
        }
        // The spawn key is row + 11, one of the first three back-line slots, so the new unit stays
        // on the same row.
        int outpos = row + 11;
        Dictionary<int, BattleNodeData> source = Arg.DefItemsBack;
        // Looks up the entry whose key equals the random number. Entries are not removed, so the
        // same data can appear more than once.
        int index = BattleRandom.Range(0, source.Count);
        BattleNodeData data = source[index];
        if (data != null)
        {
            m_rdcount++;
            StartCoroutine(AddEnemyNode(data, outpos));
        }
    }

    private void EnemyNormalReinforce(int row)
    {
        bool suc = false;
        int outpos;
        Dictionary<int, BattleNodeData> source = Arg.DefItemsBack;
        BattleNodeData data = ChooseBackNodeByRow(row, source, GetRowByPosEnemy, out outpos);
        if (data != null)
        {
            suc = true;
            StartCoroutine(AddEnemyNode(data, outpos));
        }
        if (!suc)
        {
            // In a tutorial, when no backup is left and no living enemy unit remains, the battle
            // ends as a win.
            if (Arg.ArgType == EmBattleArgType.Tutorials)
            {
                int count = GetAliveNodeCount(false);
                if (count == 0)
                {
                    GameOver = true;
                    IsWin = true;
                }
            }
        }
    }

    private int GetAliveNodeCount(bool isleft)
    {
        int count = 0;
        foreach (BattleNode node in Nodes)
        {
            // Counts units on the given side with positive hp, leaving out the named buildings.
            if (node.IsLeft != isleft || node.Hp <= 0 || Building.Contains(node.name))
            {
                continue;
            }
            count++;
        }
        return count;
    }
    internal void Update()
    {
        // Runs once when GameOver is first seen. It halts living units, hides the camera animation
        // and effect UI, and starts reporting.
        if (GameOver && !m_gameOvering)
        {
            m_gameOvering = true;
            foreach (BattleNode node in Nodes)
            {
                if (node.Hp > 0)
                {
                    node.Stop();
                }
            }
            CameraAni.SetActive(false);
            m_effectUI.transform.root.gameObject.SetActive(false);
            StartCoroutine(BattleEnd());
        }
    }
    private IEnumerator AttackPlayerRequire()
    {
        yield return StartCoroutine(WaitForFirstInBattle());
        PVPBattleArg arg = (PVPBattleArg)Arg;
        bool isrevenge = arg.PVPType == EmPVPType.Revenge;
        // The report string is always empty.
        string report = string.Empty;
        yield return StartCoroutine(m_net.PvPResultPost(arg.Uid, isrevenge, (BattleConsume)Consume, report, OnBattleRewardRes));
    }

    private IEnumerator WaitForFirstInBattle()
    {
        // Ensures at least 8 seconds pass between battle start and the result post. For example, a
        // battle that ends after 5 seconds waits 3 more seconds with a loading indicator shown.
        float timelost = 8f - (Time.time - m_battleStartTime);
        Debug.Log(timelost);
        if (timelost > 0)
        {
            Debug.Log("少于一次交互:"+timelost);
            GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
            gm.ShowWord("正在通告....");
            gm.ShowNetLoading();
            yield return new WaitForSeconds(timelost);
            gm.HideNetLoading();
        }
    }

    private void OnSpecialBattleRewardRes(SerData.SpecialRewardRes obj)
    {
        // Applies the special rewards before showing the special report.
        BattleManager.DealResultValue(obj, IsWin, Arg.Energy);
        StartCoroutine(DealSpecialResult(obj));
    }

    private void OnBurningBattleRewardRes(GameResponseBase obj)
    {
        GameUIManager uim = AppRoot.GetInstance<GameUIManager>();
        // The response is not read. The special report opens without reward data.
        StartCoroutine(uim.ShowSpecialReport(this));
    }

    private IEnumerator DealSpecialResult(SerData.SpecialRewardRes data)
    {
        GameUIManager uim = AppRoot.GetInstance<GameUIManager>();
        yield return StartCoroutine(uim.ShowSpecialReport(this, data));
    }

    private IEnumerator AttackLevelRequire()
    {
        yield return StartCoroutine(WaitForFirstInBattle());
        PVEBattleArg arge = (PVEBattleArg)Arg;
        switch (arge.PVEType)
        {
            case EmPVEType.Normal:
                // Same star extraction and ID rewrite as in OnPVEConfirm, so the post matches the
                // started level.
                string cid = arge.ChildID;
                int star = Convert.ToInt32(cid[3].ToString());
                string changeID = cid;
                string oldid = changeID.Substring(0, 4);
                changeID = changeID.Replace(oldid, changeID.Substring(0, 3) + 1);
                cid = changeID;
                yield return StartCoroutine(m_net.AttackLevelPost(cid, star, (BattleConsume)Consume, OnBattleRewardRes));
                break;
            case EmPVEType.Day:
                TaskManager tm = AppRoot.GetInstance<TaskManager>();
                // Counts daily battles unless the task manager's isHuodong flag is set.
                if (!tm.isHuodong)
                {
                    tm.m_huodongCount++;
                }
                yield return StartCoroutine(m_net.AttackDialyBattlePost(arge.ChildID, (BattleConsume)Consume, OnBattleRewardRes));
                break;
            case EmPVEType.Piece:
                PVEPieceBattleArg parg = (PVEPieceBattleArg)arge;
                // The piece post is started without being waited for.
                StartCoroutine(m_net.PieceBattlePost(parg.Type, parg.Star, (BattleConsume)Consume, OnBattleRewardRes));
                break;
                default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void OnBattleRewardRes(SerData.BattleRewardRes obj)
    {
        // Stops the heartbeat started by name in OnPvEStart or OnPvPStart. Modes other than normal
        // PVE and PVP get no handling here.
        StopCoroutine("StartInBattleCommit");
        switch (Arg.ArgType)
        {
            case EmBattleArgType.PVENormal:
                BattleManager bm = AppRoot.GetInstance<BattleManager>();
                RewardOldData olddata2 = bm.DealResultValueInPVE(obj, IsWin, Arg.Energy);
                StartCoroutine(DealResult(obj, olddata2));
                break;
            case EmBattleArgType.PVP:
                RewardOldData olddata = BattleManager.DealResultValueInPVP(obj, IsWin, Arg.Energy);
                StartCoroutine(DealResult(obj, olddata));
                //成就系统
                TaskManager tm = AppRoot.GetInstance<TaskManager>();
                if (!tm.islveduo)
                {
                    // PVP results also update the achievement counter and add 3 through
                    // CacheData.Num_add.
                    tm.m_lveduoCount++;
                }
                CacheData cd = AppRoot.GetInstance<CacheData>();
                cd.Num_add(3);
                break;
        }
    }

    private IEnumerator DealResult(SerData.BattleRewardRes data, RewardOldData oldrole)
    {
        // Waits 2 seconds. On a win, the end story plays, though ShowStory only shows it for an
        // uncleared normal level or a tutorial.
        yield return new WaitForSeconds(2);
        if (IsWin)
        {
            yield return StartCoroutine(ShowStory(Arg.EndStorys));
        }
        if (Arg.ArgType == EmBattleArgType.PVENormal)
        {
            if (IsWin)
            {
                PVEBattleArg arg = (PVEBattleArg)Arg;
                BattleManager bm = AppRoot.GetInstance<BattleManager>();
                // On a normal PVE win, the map node is marked as cleared before the report opens.
                bm.AttackMapNodeSuccess(arg.ChildID);
            }
        }
        GameUIManager uim = AppRoot.GetInstance<GameUIManager>();
        BgmHelp bgm = AppRoot.GetInstance<BgmHelp>();
        bgm.StopBgm();
        if (Arg.ArgType == EmBattleArgType.PVP)
        {
            yield return StartCoroutine(uim.ShowPvPReport(this, data, oldrole));
        }
        else
        {
            if (Arg.ArgType == EmBattleArgType.Tutorials)
            {
                // In tutorials, any open BarWinUIPanel is destroyed before the standard report
                // opens.
                BarWinUIPanel go = FindObjectOfType<BarWinUIPanel>();
                if (go != null)
                {
                    Destroy(go.gameObject);
                }
            }
            yield return StartCoroutine(uim.ShowReport(this, data, oldrole));
        }
    }

    /// <summary>
    /// CheckFAte
    /// </summary>
    /// <param name="node"></param>
    /// <param name="count"></param>
    public void CheckFateAndAttach(BattleNode node, int count)
    {
        // Only left-side nodes take part in fate bonuses. Their partner groups are registered
        // before the check, so this hero's own groups can trigger right away.
        if (node.IsLeft)
        {
            ModelConfigItem mci = ConfigManager.GetConfig<ModelConfigItem>(node.OriData.CfgID);
            AddFateDatas(mci);
            m_leftTeamHeros.Add(node);
            StartCoroutine(CheckFate(node, node.OriData.CfgID, count));
        }
    }

    private void AddFateDatas(ModelConfigItem mci)
    {
        foreach (int item in mci.Partner)
        {
            string fateId = item.ToString();
            // Skips zero partner IDs and groups already tracked. Zero hero IDs are left out of
            // each group's remaining list.
            if (item == 0 || m_fateDatas.ContainsKey(fateId))
            {
                continue;
            }
            PairsConfigItem pci = ConfigManager.GetConfig<PairsConfigItem>(fateId);
            List<string> report = new List<string>();
            foreach (int fate in pci.Heros)
            {
                if(fate!=0)
                report.Add(fate.ToString());
            }
            m_fateDatas.Add(pci.ID, report);
        }
    }

    private IEnumerator CheckFate(BattleNode node, string heroID, int count)
    {
        foreach (KeyValuePair<string, List<string>> fate in m_fateDatas)
        {
            // Removes this hero from every group the loop reaches. The first group to empty out
            // applies its buff to each registered left hero in the group, shows the effect, and is
            // deleted.
            fate.Value.Remove(heroID);
            if (fate.Value.Count == 0)
            {
                PairsConfigItem pci = ConfigManager.GetConfig<PairsConfigItem>(fate.Key);
                EffectManager em = AppRoot.GetInstance<EffectManager>();
                BattleField bf = (BattleField)node.Battle;
                foreach (BattleNode lnode in m_leftTeamHeros)
                {
                    foreach (int pairHero in pci.Heros)
                    {
                        if (lnode.OriData.CfgID == pairHero.ToString())
                        {
                            // Each matching hero gets the pair buff. A popup shows the stat label
                            // and value, for example "攻击+" + 10 + "%↑" for a percentage buff.
                            // Popups are staggered by count × 0.5 seconds.
                            int value = em.BuffAdd(0, pci.BuffID, lnode);
                            BuffConfigItem bci = ConfigManager.GetConfig<BuffConfigItem>(pci.BuffID.ToString());
                            string report = bf.GetShowText(bci);
                            HurtAction ha = lnode.gameObject.GetComponent<HurtAction>();
                            report += value;
                            if (bci.Percentage)
                            {
                                report += "%↑";
                            }
                            else
                            {
                                report += "↑";
                            }
                            StartCoroutine(ha.PlayHaloMsg(report,
                                new Color(0f, 1f, 0f), count*0.5f));
                            // Stops after the first match, so each hero is buffed once per group.
                            break;
                        }
                    }
                }
                yield return new WaitForSeconds(0.3f);
                GameObject pref = Resources.Load("Skill/taoyuanjieyi_eff") as GameObject;
                GameObject effObj = (GameObject)Instantiate(pref);
                EffFateUI efui = effObj.GetComponent<EffFateUI>();
                efui.SetName(pci.Name);
                m_fateDatas.Remove(fate.Key);
                // Leaving the loop is required because the group was just removed from the
                // dictionary being enumerated. Groups after it are not visited in this call.
                break;
            }
        }
        yield return 1;
    }

    /// <summary>
    /// StartRes
    /// </summary>
    public IStartRes StartRes { get; set; }

    /// <summary>
    /// AddHalo
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="skill"></param>
    public void AddHalo(GameObject obj, NodeSkillData skill)
    {
        // Dictionary.Add throws if the same halo source is added twice.
        m_haloDatas.Add(obj, skill);
    }

    /// <summary>
    /// RemoveHalo
    /// </summary>
    /// <param name="obj"></param>
    public void RemoveHalo(GameObject obj)
    {
        if (m_haloDatas.ContainsKey(obj))
        {
            // Searches every object sharing the source's tag and detaches at most one buff per
            // object: the first whose config ID matches the halo's buffer ID.
            GameObject[] gos = GameObject.FindGameObjectsWithTag(obj.tag);
            foreach (GameObject go in gos)
            {
                BuffStatus[] bu = go.GetComponents<BuffStatus>();
                foreach (BuffStatus buff in bu)
                {
                    if (buff.bci.ID == m_haloDatas[obj].BufferID.ToString())
                    {
                        buff.DettchBuff();
                        break;
                    }
                }
            }
            m_haloDatas.Remove(obj);
        }
    }

    /// <summary>
    /// GetHaloDatas
    /// </summary>
    public Dictionary<GameObject, NodeSkillData> GetHaloDatas()
    {
        // Returns the live dictionary, so callers see and share later changes.
        return m_haloDatas;
    }

    /// <summary>
    /// GetShowText
    /// </summary>
    /// <param name="bci"></param>
    public string GetShowText(BuffConfigItem bci)
    {
        // The first set flag decides the label, checked in this order. The result is empty when
        // none applies.
        string report = string.Empty;
        if (bci.ApdAtk)
        {
            report = "攻击+";
        }
        else if (bci.ApdDef)
        {
            report = "防御+";
        }
        else if (bci.ApdHp)
        {
            report = "生命+";
        }
        else if (bci.ApdCrit)
        {
            report = "暴击+";
        }
        else if (bci.ApdDge)
        {
            report = "闪避+";
        }
        else if (bci.ApdHit)
        {
            report = "命中+";
        }
        else if (bci.SuckBlood)
        {
            report = "吸血+";
        }
        else if (bci.SubDmg)
        {
            report = "减伤+";
        }
        else if (bci.AddEnergy > 0)
        {
            report = "能量恢复+";
        }
        else if (bci.ReboundDmg)
        {
            report = "反伤+";
        }
        else if (bci.AddHp > 0)
        {
            report = "回血+";
        }
        return report;
    }

    internal void OnDestroy()
    {
        // Time.timeScale is global, so it is reset to normal speed when the battle is destroyed.
        Time.timeScale = 1;
    }
    /// <summary>
    /// OnPlaySkill
    /// </summary>
    /// <param name="node"></param>
    /// <param name="skill"></param>
    public void OnPlaySkill(BattleNode node, NodeSkillData skill)
    {

    }
    /// <summary>
    /// Lost
    /// </summary>
    public int Lost { get; private set; }
    /// <summary>
    /// EnemyRunAway
    /// </summary>
    /// <param name="node"></param>
    public void EnemyRunAway(BattleNode node)
    {
        // The runaway count rises before DelNode, so CheckResult already sees the new count.
        Lost++;
        DelNode(node);
    }
    internal IEnumerator StartInBattleCommit()
    {
        // Sends an empty in-battle commit every 7 seconds until OnBattleRewardRes stops it by
        // name.
        while (true)
        {
            yield return new WaitForSeconds(7f);
            InBattleCommitData data = new InBattleCommitData();
            yield return StartCoroutine(m_net.InBattleInterCommit(data, InBattleCommit));
        }
    }

    private void InBattleCommit(SerData.InBattleCommitRes obj)
    {
        // The decrypted heartbeat reply is not used.
        NetworkManager.DecryptEncRes<SerData.SerInBattleCommitData>(obj);
    }
    /// <summary>
    /// OnNetRevierError
    /// </summary>
    /// <param name="response"></param>
    public void OnNetRevierError(GameResponseBase response)
    {
        LocalizationManager lm = AppRoot.GetInstance<LocalizationManager>();
        // The response state is turned into the ErrorMsg enum name, which is used as the
        // localization key. Confirming the message exits the battle.
        string msg = lm.ErrorData.Get(((ErrorMsg)response.state).ToString());
        GameUIManager guim = AppRoot.GetInstance<GameUIManager>();
        guim.ShowConfirm(msg, BattleExit);
    }
}
