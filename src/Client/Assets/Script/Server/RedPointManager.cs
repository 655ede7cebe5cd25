/*
 * Works out a set of public boolean badge flags covering heroes, chat, friends, mail, sign-in,
 * barracks, hero pieces, league, lottery, activities and an online reward, which other code reads;
 * this class only sets them. Init starts a coroutine that waits for the game to be ready and then
 * starts the periodic work: hero and piece checks every 5 s, a server sync every 30 s, a
 * one-second lottery countdown and the activity fetch. Server requests go through NetworkManager
 * coroutines whose callbacks merge results into PlayerData and recompute the matching flag.
 * Activity data is cached in LocalStoreData.SOperator under "typeN", "BussinessDataN" and
 * "type1_4" keys. GetInfo and OnGetBussinessInfoRes write that cache, the energy and map-node
 * handlers patch the "type1_4" JSON, and CheckOperatorRed reads it all back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;
using LitJson;
using GameData;
using SerData;

/// <summary>
/// Implements IMsgLevelUp and IMsgMapNodeComplete through the coroutines OnLevelUp and
/// OnMapNodeComplete. Several members are reached by name through Invoke, InvokeRepeating or
/// StartCoroutine(string), so renaming them stops their timers silently.
/// </summary>
public class RedPointManager : MonoBehaviour, IMsgLevelUp,IMsgMapNodeComplete
{
    /// <summary>
    /// Fetched in Awake from the same GameObject, so a NetworkManager component must sit beside
    /// this one; every request made here is a coroutine on it.
    /// </summary>
    private NetworkManager m_net;
    /// <summary>
    /// Refilled from PlayerData on each CheckHeroRed pass.
    /// </summary>
    private List<GameData.RedHeroData> m_heros;
    /// <summary>
    /// Set true when any owned hero can take equipment, raise a skill, gain a star or advance, not
    /// only when it can wear gear.
    /// </summary>
    public bool BoolCanWear
    {
        get;
        set;
    }
    public bool BoolChatRed = false; //聊天信息有无0某人聊天了信息，有内容   1没有
    public bool BoolFriendRed = false;//好友体力小红点0在好友进来你好友赠送你体力时候1在领取完所有体力后
    public bool BoolEmailRed = false; //邮箱有无新消息   0 某玩家发来了消息 有邮件未领取  1领取了奖励后

    /// <summary>
    /// InitSign reads this once during startup: 1 clears the sign-in flag, and any other value,
    /// including the default 0, lights it. It must be assigned before WaitInit reaches InitSign.
    /// </summary>
    public int SignRes;
    Dictionary<string, string> m_signMsg;
    public bool BoolSignRed = false; //有无签到
    public bool BoolBuildCampRed = false; //兵营小红点
    public bool BoolHeroPieceRed = false; //可否碎片合成
    /// <summary>
    /// Holds the first hero found by CheckHeroCanCompound. When the piece flag later goes false
    /// this value is not reset, so it is only meaningful while BoolHeroPieceRed is true.
    /// </summary>
    public int CanCompouneHeroId=0; //可以合成的英雄
    public bool BoolZhangongRed=false; //队长职位变动小红点
    /// <summary>
    /// Uses the same keys as heart_info in OnSyncRes; InitHeart2 applies it.
    /// </summary>
    public Dictionary<string, Dictionary<string, int>> HeartInfo;
    /// <summary>
    /// The highest normal marquee id seen so far, sent with each sync request. InitHeart resets it
    /// to -1, and so does a response whose marquee has no normal list.
    /// </summary>
    private int m_lastId;
    public bool BoolLeagueRed = false; //同盟相关
    /// <summary>
    /// The countdown and the lottery checks read and change this every second, so it must be
    /// non-null before InitLottery runs.
    /// </summary>
    public SerData.LotterInfo Lottery_res;
    public bool BoolLotteryRed = false;
    /// <summary>
    /// Guard that keeps LotteryTime to a single running instance. It is never reset, so later
    /// StartTimeLottery calls return at once.
    /// </summary>
    bool m_lottery = false;
    public bool BoolHaveOperator = false;
    /// <summary>
    /// Set true by GetInfo when activity type 7 is present; nothing in this class sets it back to
    /// false.
    /// </summary>
    public static bool bool_haveShuangbei = false;
    /// <summary>
    /// Shared between GetInfo and the OnGetConfigBussinessDataRes callback, which has no other way
    /// to know which activity type its response belongs to.
    /// </summary>
    AllActivityInfoRes m_allActivityInfoRes;
    string m_lastType;
    /// <summary>
    /// Only negative energy changes reach this field, so it accumulates the total spent as a
    /// negative number.
    /// </summary>
    public int Energycost = 0;
    private static Dictionary<string, int> zl;
    /// <summary>
    /// Runs before Init, so m_net is ready by the time any check fires.
    /// </summary>
    internal void Awake()
    {
        m_net = GetComponent<NetworkManager>();
    }
    public void Init()
    {
        StartCoroutine(WaitInit());
    }
    /// <summary>
    /// In local test mode nothing is started. Otherwise it polls once per frame until GameReady and
    /// waits one more second, then starts every periodic check in order. InitBuildCamp,
    /// InitFriendEnergy, InitLeague, InitNotice and InitLeijiSign are not started here and must be
    /// called from outside.
    /// </summary>
    IEnumerator WaitInit()
    {
        var gm = AppRoot.GetInstance<GameManager>();
        if (gm.LocalTest)
            yield break;
        while (!GameManager.GameReady)
            yield return 1;
        yield return new WaitForSeconds(1);
        InitHero();
        InitSign();
        InitHeart();
        InitHeroPiece();
        InitLottery();
        InitOperator();
        InitIsToday();
    }
    private void InitHero()
    {
        // First check runs immediately and then every 5 seconds.
        InvokeRepeating("CheckHeroRed", 0f, 5f);
    }
    /// <summary>
    /// Stops at the first hero that passes any of the four checks; these are evaluated left to
    /// right and short-circuit, so the cheaper equipment test runs first. If the hero list is empty
    /// the loop body never runs and BoolCanWear keeps its previous value.
    /// </summary>
    public void CheckHeroRed()
    {
        m_heros = PlayerData.GetAllRedHeros();
        foreach (var hero in m_heros)
        {
            if (CheckHeroCanWear(hero) || CheckHeroCanUpSkill(hero) || CheckHeroCanUpStar(hero) || CheckHeroCanJinjie(hero))
            {
                BoolCanWear = true;
                break;
            }
            BoolCanWear = false;
        }
    }
    /// <summary>
    /// Walks the six equipment slots, pairing slot i with Equip(i+1) from the hero's config row and
    /// with a part key from GetPartId. The row key is "&lt;id&gt;_&lt;quality&gt;", so id 10 at
    /// quality 3 reads row "10_3". With no equipment dictionary every slot counts as empty and the
    /// id comes from BattleData.GeneralID; otherwise occupied part keys are skipped and the id
    /// comes from ModelData.ID. A slot qualifies when CheckState passes for its equipment id.
    /// </summary>
    public bool CheckHeroCanWear(GameData.RedHeroData rhd)
    {
        for (int i = 0; i < 6; i++)
        {
            if (rhd.EquipmentDatas == null)
            {
                var id = rhd.BattleData.GeneralID;
                HeroListConfigItem cfg = ConfigManager.GetConfig<HeroListConfigItem>((id + "_" + rhd.BattleData.Quality));
                EquipmentConfigItem cfg2 = ConfigManager.GetConfig<EquipmentConfigItem>(GetEquipId(cfg, i));
                // cfg2 must exist, because CompoundId is read before Chazhao runs; the result of
                // Chazhao itself depends only on whether the equipment prop is owned.
                if (Chazhao(cfg2.CompoundId, GetEquipId(cfg, i)) == 3)
                {
                    if (CheckState(GetEquipId(cfg, i), rhd)) return true;
                }
            }
            else
            {
                if (rhd.EquipmentDatas.ContainsKey(GetPartId(i))) continue;
                HeroListConfigItem cfg = ConfigManager.GetConfig<HeroListConfigItem>((rhd.ModelData.ID + "_" + rhd.BattleData.Quality));
                EquipmentConfigItem cfg2 = ConfigManager.GetConfig<EquipmentConfigItem>(GetEquipId(cfg, i));
                if (Chazhao(cfg2.CompoundId, GetEquipId(cfg, i)) == 3)
                {
                    if (CheckState(GetEquipId(cfg, i), rhd)) return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// True only when the player owns at least one prop with this config id and the hero's level
    /// reaches the prop's required Level. For example, a level-20 hero fails for a prop that needs
    /// level 25.
    /// </summary>
    bool CheckState(int equipId, GameData.RedHeroData Rhd)
    {
        var propData = PlayerData.GetOnePropByCfgID(equipId);
        if (propData == null)
           return false;
        var conf= ConfigManager.GetConfig<PropConfigItem>(equipId);
        if ((int)Rhd.BattleData.Level < conf.Level)
            return false;
        return true;
    }
    /// <summary>
    /// Maps slot index 0–4 to Equip1–Equip5; any other value, negative ones included, falls through
    /// to Equip6.
    /// </summary>
    private int GetEquipId(HeroListConfigItem cfg, int num)
    {
        if (num == 0) return cfg.Equip1;
        else if (num == 1) return cfg.Equip2;
        else if (num == 2) return cfg.Equip3;
        else if (num == 3) return cfg.Equip4;
        else if (num == 4) return cfg.Equip5;
        else return cfg.Equip6;
    }
    /// <summary>
    /// Gives the EquipmentDatas key for each slot index, in the same slot order as GetEquipId, so
    /// both methods must change together. Any index of 5 or above returns 8.
    /// </summary>
    private int GetPartId(int num)
    {
        if (num == 0) return 9;
        else if (num == 1) return 1;
        else if (num == 2) return 2;
        else if (num == 3) return 5;
        else if (num == 4) return 7;
        else return 8;
    }
    /// <summary>
    /// Returns 3 only when propId is supplied and the player holds a prop with that config id; it
    /// returns 0 when no prop is held or propId is left at -1.
    /// </summary>
    int Chazhao(int id,int propId=-1)
    {
        if (propId != -1)
        {
            var info = PlayerData.GetOnePropByCfgID(propId);
            if (info != null)
            {
                return 3;
            }
            return 0;
        }
        return 0;
    }

    /// <summary>
    /// Checks up to three skills, gated by hero quality: the big skill always, the first small
    /// skill from quality 2, the second from quality 6. A skill qualifies when its level is below
    /// the hero level and gold covers the truncated cost 0.3·L³ + 20·L + 80. For L = 5 that is 37.5
    /// + 100 + 80 = 217.5, which becomes 217.
    /// </summary>
    public bool CheckHeroCanUpSkill(GameData.RedHeroData rhd)
    {
        if (rhd.BattleData.BigSkillLvl < rhd.BattleData.Level)
        {
            int cost = (int)(0.3f * Mathf.Pow(rhd.BattleData.BigSkillLvl, 3) + 20 * rhd.BattleData.BigSkillLvl + 80);
            if (PlayerData.RoleData.gold >= cost)
                return true;
        }

        // Heroes below quality 2 stop here, so neither small skill is considered for them.
        if (rhd.BattleData.Quality < 2)
            return false;

        if (rhd.BattleData.SmallSkillLvl < rhd.BattleData.Level)
        {
            int cost = (int)(0.3f * Mathf.Pow(rhd.BattleData.SmallSkillLvl, 3) + 20 * rhd.BattleData.SmallSkillLvl + 80);
            if (PlayerData.RoleData.gold >= cost)
                return true;
        }

        if (rhd.BattleData.Quality < 6)
            return false;

        if (rhd.BattleData.SmallSkillLv2 < rhd.BattleData.Level)
        {
            int cost = (int)(0.3f * Mathf.Pow(rhd.BattleData.SmallSkillLv2, 3) + 20 * rhd.BattleData.SmallSkillLv2 + 80);
            if (PlayerData.RoleData.gold >= cost)
                return true;
        }

        return false;

    }
    /// <summary>
    /// Star 5 is treated as the maximum. Pieces are counted under the hero's GeneralID and compared
    /// with the table entry for the next star; a hero at star 2 needs SPiecesStar[3] = 110 pieces.
    /// </summary>
    public bool CheckHeroCanUpStar(GameData.RedHeroData Rhd)
    {
        if (Rhd.BattleData.StarLevel >= 5)
        {
            return false;
        }
        int own = PlayerData.GetCountByCfgID(Rhd.BattleData.GeneralID);
        int need = GetNextStarPieces(Rhd.BattleData.StarLevel + 1);
        if (own >= need)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Indexed by target star level. GetNextStarPieces returns 999 for any level of 6 or above, so
    /// a star-up is never offered past the table.
    /// </summary>
    private static readonly int[] SPiecesStar = new[] { 0, 10, 30, 110, 180, 350 };
    public static int GetNextStarPieces(int starLevel)
    {
        if (starLevel < SPiecesStar.Length)
            return SPiecesStar[starLevel];
        return 999;
    }
    /// <summary>
    /// True exactly when the hero has six equipment entries; a null dictionary returns false.
    /// </summary>
    public bool CheckHeroCanJinjie(GameData.RedHeroData Rhd)
    {
        if (Rhd.EquipmentDatas == null)
        {
            return false;
        }
        if (Rhd.EquipmentDatas.Count == 6)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// A null or empty chat list clears the flag; any entry at all lights it.
    /// </summary>
    public void CheckChatRed()
    {
        if (PlayerData.ChatList == null || PlayerData.ChatList.Count == 0)
        {
            BoolChatRed = false;
        }
        else
        {
            BoolChatRed = true;
        }
    }

    /// <summary>
    /// Waits one second, then requests the energy list. OnGetEnergy merges the result into
    /// PlayerData and recomputes the flag from the merged list, not from the response alone.
    /// </summary>
    public void InitFriendEnergy()
    {
        Invoke("CheckFriend", 1);
    }
    void CheckFriend()
    {
        StartCoroutine(m_net.GetEnergyList(OnGetEnergy));
    }

    public void OnGetEnergy(EnergyList obj)
    {
        PlayerData.AddFriendEnergy(obj);
        CheckFriendRed();
    }
    public void CheckFriendRed()
    {
        if (PlayerData.FriendEnergyList != null && PlayerData.FriendEnergyList.Count > 0)
        {
            BoolFriendRed = true;
        }
        else
        {
            BoolFriendRed = false;
        }
    }

    /// <summary>
    /// The flag lights for the first mail that is unread (is_read 0) or that still has a non-null
    /// attachment, even if read. An empty mailbox clears it.
    /// </summary>
    public void CheckEmailRed()
    {
        bool t_hasEmail = false;
        foreach (System.Collections.Generic.KeyValuePair<string, Mail> kvp in PlayerData.Emails)
        {
            if (kvp.Value.is_read == 0)
            {
                BoolEmailRed = true;
                t_hasEmail = true;
                break;
            }
            else if (kvp.Value.attachment != null)
            {
                BoolEmailRed = true;
                t_hasEmail = true;
                break;
            }
        }

        if (!t_hasEmail)
        {
            BoolEmailRed = false;
        }
    }

    #region 签到
    public void InitSign()
    {
        if (SignRes == 1)
        {
            BoolSignRed = false;
        }
        else
        {
            BoolSignRed = true;
        }
    }

    #endregion

    #region 兵营
    public void InitBuildCamp()
    {
        //获取兵营信息
        OnGetBuildInfoRes();
    }
    /// <summary>
    /// Reads the barracks level from local storage only; no server call is made. Every
    /// HeroOpenConfig entry whose OpenLevelNeed is reached and that the player lacks is added as a
    /// level-1, count-0 unit. For example, with barracks level 3, an entry needing level 2 is added
    /// and one needing level 4 is not. The barracks flag is then recomputed.
    /// </summary>
    private void OnGetBuildInfoRes()
    {
        int buildId = 103001; //兵营
        int campLv = LocalStoreData.SBuilding.GetBuildingLevel(buildId.ToString());

        HeroOpenConfig cfgs = ConfigManager.GetConfigs<HeroOpenConfig>();
        foreach (var cfgItem in cfgs.Datas)
        {
            var blackhero = PlayerData.GetBlackHero(cfgItem.ID);
            bool achieveOpenLv = campLv >= cfgItem.OpenLevelNeed;
            if (achieveOpenLv && blackhero==null)
            {
                // The config ID is used for both general_id and type, and Convert.ToInt32 throws
                // FormatException if it is not numeric.
                GameData.BlackHeroBattleData blackHeroData = new GameData.BlackHeroBattleData(new SerBlackHeroData() { general_id = System.Convert.ToInt32(cfgItem.ID), type = System.Convert.ToInt32(cfgItem.ID), level = 1, count = 0 });
                PlayerData.AddUnit(blackHeroData);
            }
        }

        CheckBuildCampRed(campLv);
    }

    /// <summary>
    /// Cleared first, then lit by the first black hero still below the cap returned by
    /// GetSoliderCanMaxLv, which reads the barracks level from storage itself.
    /// </summary>
    public void CheckBuildCampRed(int campLv)
    {
        BoolBuildCampRed = false;
        var blackHeroList = PlayerData.GetAllBlackHeros();
        foreach (var blackHero in blackHeroList)
        {
            // Ids outside the six known ones get a cap of 0, so those units are always skipped and
            // never light the flag.
            var maxLv = GetSoliderCanMaxLv(blackHero.BattleData.GeneralID.ToString());
            if (blackHero.BattleData.Level >= maxLv)
            {
                continue;
            }
            BoolBuildCampRed = true;
            break;
        }
    }

    #endregion

    /// <summary>
    /// Looks up the level-limit row for the current barracks level and picks the column that
    /// matches one of six fixed soldier ids; any other id yields 0.
    /// </summary>
    private int GetSoliderCanMaxLv(string soliderId)
    {
        int buildId = 103001; //兵营
        int campLv = LocalStoreData.SBuilding.GetBuildingLevel(buildId.ToString());
        SoliderLevelLimitConfigItem cfg = ConfigManager.GetConfig<SoliderLevelLimitConfigItem>(campLv);
        switch (soliderId)
        {
            case "4100001":
                 return cfg.lvMax_1;
            case "4100002":
                return cfg.lvMax_2;
            case "4100003":
                return cfg.lvMax_3;
            case "4100004":
                return cfg.lvMax_4;
            case "4100005":
                return cfg.lvMax_5;
            case "4100006":
                return cfg.lvMax_6;
            default:
                return 0;
        }
    }

    #region 英雄碎片
    private void InitHeroPiece()
    {
        // Runs immediately and then every 5 seconds, alongside CheckHeroRed.
        InvokeRepeating("CheckHeroCanCompound", 0f, 5f);
    }
    /// <summary>
    /// Clears the flag, then scans ModelConfig for IDs starting with "42000", skipping heroes
    /// already owned. The first unowned one whose pieces reach NeedCount sets CanCompouneHeroId and
    /// the flag. Substring(0, 5) throws on an ID shorter than five characters, so every ModelConfig
    /// ID must be at least that long.
    /// </summary>
    public void CheckHeroCanCompound()
    {
        BoolHeroPieceRed = false;
        ModelConfig cfgs = ConfigManager.GetConfigs<ModelConfig>();
        foreach (var cfg in cfgs.Datas)
        {
            if (cfg.ID.Substring(0, 5) == "42000")
            {
                int id = int.Parse(cfg.ID);
                var redhero = PlayerData.GetRedHero(id);
                if (redhero != null) continue;
                //合成
                ModelConfigItem cfgH = ConfigManager.GetConfig<ModelConfigItem>(id);

                int own = PlayerData.GetOneHeroPiece(id);
                int need = cfgH.NeedCount;
                if (own >= need)
                {
                    CanCompouneHeroId = id;
                    BoolHeroPieceRed = true;
                    break;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Applies HeartInfo with the same key meanings as heart_info in OnSyncRes, but it only ever
    /// sets flags to true and never clears them.
    /// </summary>
    public void InitHeart2()
    {
        if (HeartInfo != null && HeartInfo != null)
        {
            if (HeartInfo.ContainsKey("1"))
            {
                BoolEmailRed = true;
            }
            if (HeartInfo.ContainsKey("2"))
            {
                BoolFriendRed = true;
            }
            if (HeartInfo.ContainsKey("3"))
            {
                BoolLeagueRed = true;
            }
            if (HeartInfo.ContainsKey("4"))
            {
                BoolLeagueRed = true;
                // league_name is overwritten for each key in turn, so it ends up as the last key
                // enumerated.
                foreach (var kvp in HeartInfo["4"])
                {
                    PlayerData.RoleData.league_name = kvp.Key;
                }
            }
        }
    }
    /// <summary>
    /// m_lastId starts at -1 for the first request; the first sync fires after 30 seconds and then
    /// every 30 seconds.
    /// </summary>
    private void InitHeart()
    {
        m_lastId = -1;
        InvokeRepeating("CheckHeart", 30f, 30f);
    }
    internal void CheckHeart()
    {
        // While the login scene is loaded, the sync is skipped but the timer keeps running.
        if (Application.loadedLevelName == GameManager.LoginTag)
            return;
        StartCoroutine(m_net.SyncResRequire(OnSyncRes, m_lastId));
    }
    /// <summary>
    /// Adds system marquee entries, then adds normal entries while raising m_lastId to the largest
    /// id seen. Heart-info keys only ever set flags to true here: "1" mail, "2" friend, "3" and "4"
    /// league, "5" the captain-position flag. Key "6" clears stored league entries for the listed
    /// uids. Energy is taken from every response.
    /// </summary>
    private void OnSyncRes(SyncResRes obj)
    {
        if (obj.marquee != null)
        {
            if (obj.marquee.system != null)
            {
                foreach (var marqueeSys in obj.marquee.system)
                {
                    PlayerData.AddSystemInDict(marqueeSys);
                }
            }
            if (obj.marquee.normal != null)
            {
                foreach (var marqueeNr in obj.marquee.normal)
                {
                    // With m_lastId 5 and normal ids 4, 9 and 7, m_lastId ends as 9.
                    if (marqueeNr.id > m_lastId)
                    {
                        m_lastId = marqueeNr.id;
                    }
                    PlayerData.AddNormalInDict(marqueeNr);
                }
            }
            else
            {
                // Only a response that has a marquee but no normal list resets the id; a response
                // with no marquee at all leaves it unchanged.
                m_lastId = -1;
            }
        }
        if (obj.heart_info != null)
        {
            if (obj.heart_info.ContainsKey("1"))
            {
                BoolEmailRed = true;
            }
            if (obj.heart_info.ContainsKey("2"))
            {
                BoolFriendRed = true;
            }
            if (obj.heart_info.ContainsKey("3"))
            {
                BoolLeagueRed = true;
            }

            if (obj.heart_info.ContainsKey("4"))
            {
                BoolLeagueRed = true;
                foreach (var kvp in obj.heart_info["4"])
                {
                    PlayerData.RoleData.league_name = kvp.Key;
                }
            }
            if (obj.heart_info.ContainsKey("4"))
            {
                BoolLeagueRed = true;
                foreach (var kvp in obj.heart_info["4"])
                {
                    PlayerData.RoleData.league_name = kvp.Key;
                }
            }
            if (obj.heart_info.ContainsKey("5"))
            {
                BoolZhangongRed = true;
            }

            // Each key under "6" is a uid; stored SLeague data for that uid is removed if present.
            if (obj.heart_info.ContainsKey("6"))
            {
                foreach (var kvp in obj.heart_info["6"])
                {
                    var uid = kvp.Key;
                    if (LocalStoreData.SLeague.HasKey(uid))
                        LocalStoreData.SLeague.ClearKey(uid);
                }
            }
        }
        // Overwritten on every sync, whatever else the response holds.
        PlayerData.RoleData.energy = obj.energy;
    }

    public void InitLeague()
    {
        // No league request is made while the stored league name equals the empty string.
        if (PlayerData.RoleData.league_name != string.Empty)
        {
            StartCoroutine(m_net.GetLeagueInfo(OnGetGetLeagueInfoRes));
        }
    }

    //同盟
    private void OnGetGetLeagueInfoRes(LeagueInfoRes obj)
    {
        // Stores the league, then finds the player's own member record by uid. The apply list is
        // requested only when that member is found and its position is not 1.
        PlayerData.M_league = obj.league;

        //找出自己
        Member self = null;
        if (obj.members != null)
        {
            foreach (var kvp in obj.members)
            {
                if (PlayerData.RoleData.uid == kvp.Value.uid)
                {
                    self = kvp.Value;
                    break;
                }
            }
        }

        // If no member matches, nothing further happens and the league flag keeps its current
        // value.
        if (self != null && self.position != 1)
        {
            StartCoroutine(m_net.GetApplyList(OnGetApplyListRes));
        }
    }
    void OnGetApplyListRes(ApplyListRes obj)
    {
        // Merges the apply list into PlayerData before the check, so the flag reflects all stored
        // applications.
        PlayerData.AddLeagueApply(obj);
        CheckleagueRed();
    }

    /// <summary>
    /// Can clear a flag that OnSyncRes or InitHeart2 had set, since it looks only at the stored
    /// apply list.
    /// </summary>
    public void CheckleagueRed()
    {

        if (PlayerData.LeagueApplyList == null || PlayerData.LeagueApplyList.Count == 0)
        {
            BoolLeagueRed = false;
        }
        else
        {
            BoolLeagueRed = true;
        }
    }
    /// <summary>
    /// Cancels any pending expiry first, so only one timer exists. With haveNext and num ≥ 0 it
    /// stores num and schedules CheckM_freeLastTime after num seconds; a negative num stores -1 at
    /// once. Without haveNext, num is stored with no timer. For num = 60, LotteryTime also
    /// decrements the value each second, and either path ends at or below 0, which lets the flag
    /// light.
    /// </summary>
    public void M_freeLastTime(int num, bool haveNext = true)
    {
        if (IsInvoking("CheckM_freeLastTime"))
        {
            CancelInvoke("CheckM_freeLastTime");
        }
        if (haveNext)
        {
            if (num >= 0) //有倒计时
            {
                Lottery_res.freeLastTime = num;
                Invoke("CheckM_freeLastTime", num);
            }
            else
            {
                Lottery_res.freeLastTime = -1;
            }

        }
        else
        {
            Lottery_res.freeLastTime = num;
        }
        CheckLotteryRed();
    }
    /// <summary>
    /// Same scheme as M_freeLastTime, applied to the gold timer and its CheckM_goldLastTime expiry.
    /// </summary>
    public void M_goldLastTime(int num, bool haveNext = true)
    {
        if (IsInvoking("CheckM_goldLastTime"))
        {
            CancelInvoke("CheckM_goldLastTime");
        }
        if (haveNext)
        {
            if (num >= 0)
            {
                Lottery_res.goldLastTime = num;
                Invoke("CheckM_goldLastTime", num);
            }
            else
            {
                Lottery_res.goldLastTime = -1;
            }
        }
        else
        {
            Lottery_res.goldLastTime = num;
        }
        CheckLotteryRed();
    }
    private void InitLottery()
    {
        // Evaluates the flag after one second, while the countdown starts at once.
        Invoke("CheckLottery", 1);
        StartTimeLottery();
    }

    public void StartTimeLottery()
    {
        StartCoroutine("LotteryTime");
    }
    /// <summary>
    /// Ticks once per second for as long as this component lives. The free timer counts down only
    /// while fewer than 5 free draws are used and it is positive; the gold timer counts down while
    /// positive. The flag is re-evaluated after each tick.
    /// </summary>
    IEnumerator LotteryTime()
    {
        if (m_lottery)
            yield break;
        m_lottery = true;
        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (Lottery_res.freeCount < 5 && Lottery_res.freeLastTime > 0)
            {
                Lottery_res.freeLastTime--;
            }
            if (Lottery_res.goldLastTime > 0)
            {
                Lottery_res.goldLastTime--;
            }
            CheckLotteryRed();
        }
    }
    /// <summary>
    /// Re-evaluates with the Lottery_res already held; no request is made.
    /// </summary>
    public void CheckLottery()
    {
        OnGetLotteryInfoRes(Lottery_res);
    }
    void OnGetLotteryInfoRes(SerData.LotterInfo obj)
    {
        CheckLotteryRed();
    }
    /// <summary>
    /// Expiry target for the free timer: forcing -1 makes the free condition true when free draws
    /// remain.
    /// </summary>
    private void CheckM_freeLastTime()
    {
        Lottery_res.freeLastTime = -1;
        CheckLotteryRed();
    }

    private void CheckM_goldLastTime()
    {
        Lottery_res.goldLastTime = -1;
        CheckLotteryRed();
    }
    /// <summary>
    /// Updates only while in town, so outside town the flag keeps its last value. It lights when
    /// free draws remain (freeCount &lt; 5) with the free timer at or below 0, or when the gold
    /// timer is at or below 0. With freeCount 5, free timer 0 and gold timer 120 it is false.
    /// </summary>
    public void CheckLotteryRed()
    {
        if (GameManager.InTown == true)
        {
            if ((Lottery_res.freeCount < 5 && Lottery_res.freeLastTime <= 0) || Lottery_res.goldLastTime <= 0)
            {
                BoolLotteryRed = true;
            }
            else
            {
                BoolLotteryRed = false;
            }
        }
    }

    #region 资源管理

    /// <summary>
    /// Recomputed by CheckOperatorRed; true when any of the four activity checks passes.
    /// </summary>
    public bool BoolOperatorRed { get; set; }

    public bool BoolEnergy { get; set; }

    public bool BoolLv { get; set; }

    public bool BoolMapNode { get; set; }

    public bool BoolDay { get; set; }

    public int IntTili { get; set; }

    private void InitOperator()
    {
        // Delayed one second after the other startup checks.
        Invoke("CheckOperator", 1f);
    }

    public void CheckOperator()
    {
        StartCoroutine(CheckOperator2());
    }

    /// <summary>
    /// Waits for the activity request to finish; the response is handled in
    /// OnGetAllActivityInfoRes.
    /// </summary>
    IEnumerator CheckOperator2()
    {
        yield return StartCoroutine(m_net.GetAllActivityInfo(OnGetAllActivityInfoRes));
    }
    /// <summary>
    /// With infos present it starts GetInfo without waiting for it. If any key "1" to "4" exists,
    /// it starts a minute-by-minute recheck and marks that activities exist. A null infos clears
    /// BoolHaveOperator.
    /// </summary>
    private void OnGetAllActivityInfoRes(AllActivityInfoRes obj)
    {
        if (obj.infos != null)
        {
            StartCoroutine(GetInfo(obj));
            for (int i = 1; i < 5; i++)
            {
                if(obj.infos.ContainsKey(i.ToString()))
                {
                    InvokeRepeating("CheckOnefenzhong", 2f, 60f);
                    BoolHaveOperator = true;
                    break;
                }
            }
        }
        else
        {
            BoolHaveOperator = false;
        }
        // Runs on whatever data was cached before; GetInfo runs the check again once fresh data is
        // stored.
        CheckOperatorRed();
    }
    /// <summary>
    /// Resets the stored flags for types 1 to 9, then walks the activity list. Type 7 sets the
    /// static bool_haveShuangbei. Types of 5 or above are skipped except 7, 9 and 10. Each kept
    /// type is marked 1 and appended to a comma list, so keys 1, 3, 6 and 9 give "1,3,9" in
    /// enumeration order. Config is fetched only for types whose stored version differs, one
    /// request after another, and finally the business info is fetched for the whole list.
    /// </summary>
    IEnumerator GetInfo(AllActivityInfoRes obj)
    {
        for (int i = 1; i < 10; i++)
        {
            LocalStoreData.SOperator.SetInt("type"+i, 0);
        }
        m_allActivityInfoRes = obj;
        string types = string.Empty;
        foreach (var info in obj.infos)
        {
            m_lastType = info.Key;
            // int.Parse throws if an activity key is not numeric.
            int lastType = int.Parse(m_lastType);
            if (lastType == 7)
            {
                bool_haveShuangbei = true;
            }
            if(lastType >=5 && lastType != 9 && lastType != 7 && lastType != 10)
            {
                continue;
            }
            LocalStoreData.SOperator.SetInt("type"+m_lastType, 1);
            if (types == string.Empty)
            {
                types += m_lastType;
            }
            else
            {
                types = types + "," + m_lastType;
            }
            // The bare type key holds the version value from the last config download; a match
            // means the cached "BussinessData" JSON for that type is current, so the fetch is
            // skipped.
            if (LocalStoreData.SOperator.HasKey(m_lastType) && LocalStoreData.SOperator.GetInt(m_lastType) == info.Value)
            {
                continue;
            }
            // Waiting here keeps m_lastType unchanged until this request's callback has stored its
            // data.
            yield return StartCoroutine(m_net.GetConfigBussinessData(m_lastType, OnGetConfigBussinessDataRes));
        }
        if (types != string.Empty)
        {
            yield return StartCoroutine(m_net.GetBussinessInfo(types, OnGetBussinessInfoRes));
        }
        CheckOperatorRed();
    }
    /// <summary>
    /// Relies on m_lastType still naming the type just requested; it stores that type's version and
    /// its config as JSON.
    /// </summary>
    private void OnGetConfigBussinessDataRes(ConfigBussinessDataRes obj)
    {
        LocalStoreData.SOperator.SetInt(m_lastType, m_allActivityInfoRes.infos[m_lastType]);
        string json = JsonMapper.ToJson(obj);
        LocalStoreData.SOperator.SetString("BussinessData"+m_lastType, json);
    }

    /// <summary>
    /// The online reward is enabled only when the cached type-9 config holds an entry whose
    /// bussiness_id equals next_id. When enabled, the countdown starts; a seconds value of 0 or
    /// less marks the reward ready, otherwise the remaining time is formatted. With no match, none
    /// of the reward fields change.
    /// </summary>
    private void CheckLineReward(BussinessInfoRes obj)
    {
        bool haveLineReward = false;
        if (LocalStoreData.SOperator.HasKey("BussinessData9"))
        {
            var configData = JsonMapper.ToObject<ConfigBussinessDataRes>(LocalStoreData.SOperator.GetString("BussinessData9"));
            if (configData.config != null && configData.config.Any(config => config.Value.bussiness_id == obj.next_id))
            {
                haveLineReward = true;
            }
        }
        if (haveLineReward)
        {
            BoolHaveLineReward = true;
            StartTimeLineReward();
            if (obj.seconds <= 0)
            {
                SecondLineReward = obj.seconds;
                BoolLineReward = true;
                StrLineReward = string.Empty;
            }
            else
            {
                SecondLineReward = obj.seconds;
                StrLineReward = MathHelp.SecondsToString(SecondLineReward);
                BoolLineReward = false;
            }
        }
    }

    private void OnGetBussinessInfoRes(BussinessInfoRes obj)
    {
        string json = JsonMapper.ToJson(obj);
        // Stores the whole response under "type1_4", the JSON that CheckOperatorRed reads and the
        // energy and map-node handlers patch.
        LocalStoreData.SOperator.SetString("type1_4", json);
        if (LocalStoreData.SOperator.GetInt("type9") == 1)
            CheckLineReward(obj);
    }

    /// <summary>
    /// Only spending is recorded; a zero or positive change returns before Energycost or the cache
    /// changes. The amount spent is added to mission_done["-1"], stored as a string.
    /// </summary>
    internal void OnEnergyChange(int val)
    {
        if (val >= 0)
            return;
        if (LocalStoreData.SOperator.HasKey("type1_4"))
        {
            var type1_4 = JsonMapper.ToObject<BussinessInfoRes>(LocalStoreData.SOperator.GetString("type1_4"));
            if (type1_4 != null)
            {
                if (type1_4.mission_done == null)
                {
                    type1_4.mission_done = new Dictionary<string, string>();
                }
                if (!type1_4.mission_done.ContainsKey("-1"))
                {
                    type1_4.mission_done.Add("-1", "0");
                }
                // With a stored "30" and val -20 the entry becomes "50", while Energycost moves
                // down by 20.
                type1_4.mission_done["-1"] = (int.Parse(type1_4.mission_done["-1"]) - val).ToString();
                string json = JsonMapper.ToJson(type1_4);
                LocalStoreData.SOperator.SetString("type1_4", json);
            }
        }
        Energycost += val;
        CheckOperatorRed();
    }
    #endregion
    #region 行动力关卡节点完成/系统时间分钟

    /// <summary>
    /// Normal and Piece stages bump a CacheData counter only on a win. Day stages bump their
    /// counter on a win but count the attempt, both on TaskManager and in mission_done for the
    /// node, whether won or lost. An unknown PVE type throws ArgumentOutOfRangeException. A Burning
    /// win bumps another counter, and other battle kinds change nothing.
    /// </summary>
    public IEnumerator OnMapNodeComplete(IBattleArg arg)
    {
        var cache = AppRoot.GetInstance<CacheData>();
        if (arg.ArgType == EmBattleArgType.PVENormal)
        {
            var pvearg = (PVEBattleArg)arg;
            var nodeid = pvearg.ChildID;
            switch (pvearg.PVEType)
            {
                case EmPVEType.Normal:
                    if (arg.IsWin)
                    {
                        cache.Num_add(2, 1);
                    }
                    break;
                case EmPVEType.Day:
                    if (arg.IsWin)
                    {
                        cache.Num_add(1, 1);
                    }
                    TaskManager tm = AppRoot.GetInstance<TaskManager>();
                    tm.m_huodongCount++;
                    if (LocalStoreData.SOperator.HasKey("type1_4"))
                    {
                        var type1_4 =JsonMapper.ToObject<BussinessInfoRes>(LocalStoreData.SOperator.GetString("type1_4"));
                        if (type1_4 != null)
                        {
                            if (type1_4.mission_done == null)
                            {
                                type1_4.mission_done = new Dictionary<string, string>();
                            }
                            // A node's first recorded attempt is stored as "1"; later ones parse
                            // and increment the string.
                            if (!type1_4.mission_done.ContainsKey(nodeid))
                            {
                                type1_4.mission_done.Add(nodeid, "1");
                            }
                            else
                            {
                                type1_4.mission_done[nodeid] =
                                    (int.Parse(type1_4.mission_done[nodeid]) + 1).ToString();
                            }
                            string json = JsonMapper.ToJson(type1_4);
                            LocalStoreData.SOperator.SetString("type1_4", json);
                        }
                    }
                    CheckOperatorRed();
                    break;
                case EmPVEType.Piece:
                    if (arg.IsWin)
                    {
                        cache.Num_add(8, 1);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            yield break;
        }
        if (arg.ArgType == EmBattleArgType.PVEBurning)
        {
            if (arg.IsWin)
            {
                cache.Num_add(6, 1);
            }
        }
    }

    /// <summary>
    /// Each sweep bumps the same counter as a Normal-stage win and adds one to the node's count in
    /// the cached "type1_4" JSON, then rechecks the activities.
    /// </summary>
    internal void OnMapNodeSaodang(string nodeid)
    {
        var cache = AppRoot.GetInstance<CacheData>();
        cache.Num_add(2, 1);
        if (LocalStoreData.SOperator.HasKey("type1_4"))
        {
            var saved = JsonMapper.ToObject<BussinessInfoRes>(LocalStoreData.SOperator.GetString("type1_4"));
            if (saved != null)
            {
                if (saved.mission_done == null)
                {
                    saved.mission_done = new Dictionary<string, string>();
                }
                if (saved.mission_done.ContainsKey(nodeid))
                {
                    saved.mission_done[nodeid] = (int.Parse(saved.mission_done[nodeid]) + 1).ToString();
                }
                else
                {
                    saved.mission_done.Add(nodeid, "1");
                }
                LocalStoreData.SOperator.SetString("type1_4", JsonMapper.ToJson(saved));
            }
        }
        CheckOperatorRed();
    }

    /// <summary>
    /// Rechecks the activities, since the level thresholds of type 1 depend on the player level.
    /// Then it counts uncommitted achievements whose level range contains the player level and
    /// whose prerequisite Qianxu is "-1" or already completed. For example, at level 10 an
    /// achievement with range 5–15 and Qianxu "-1" is counted. If no achievement data exists, the
    /// stored count is left unchanged.
    /// </summary>
    public IEnumerator OnLevelUp()
    {
        CheckOperatorRed();
        if (CacheData.Task_chengjiuRes != null && CacheData.Task_chengjiuRes.uncommitted != null)
        {
            int count = 0;
            foreach (var ach in CacheData.Task_chengjiuRes.uncommitted)
            {
                // Every uncommitted key needs a matching config row, because its fields are read
                // without a null check.
                TaskAchievementConfigItem tac = ConfigManager.GetConfig<TaskAchievementConfigItem>(ach.Key);
                if (PlayerData.RoleData.level >= tac.Min_lv && PlayerData.RoleData.level <= tac.Max_lv)
                {
                    if (tac.Qianxu == "-1")
                    {
                        count++;
                        continue;
                    }
                    if (CacheData.Task_chengjiuRes.completed != null)
                    {
                        if (CacheData.Task_chengjiuRes.completed.ContainsKey(tac.Qianxu))
                        {
                            count++;
                        }
                    }
                }
            }
            TaskManager tm  = AppRoot.GetInstance<TaskManager>();
            tm.AnyAchieveCompletedCount = count;

        }
        yield break;
    }
    #endregion

    #region 任务
    /// <summary>
    /// Builds a lazy query rather than running an iterator block, so no request starts until the
    /// enumerator is advanced. When run as a coroutine, each step starts one ReciveTask request and
    /// yields it, so the requests go out one at a time.
    /// </summary>
    private IEnumerator RequireTask()
    {
        var cfg = ConfigManager.GetConfigs<TaskBasicConfig2>();
        return cfg.Lines2.Select(node => StartCoroutine(m_net.ReciveTask(node.ID, OnReciveTaskRes))).GetEnumerator();
    }
    private void OnReciveTaskRes(TaskReciveRes obj)
    {
        TaskManager tm = AppRoot.GetInstance<TaskManager>();
        // Each task id is added only once, however many responses repeat it.
        if (!tm.ZhuxianTaskId.Contains(obj.task.task_id))
        {
            tm.ZhuxianTaskId.Add(obj.task.task_id);
        }
    }
    #endregion

    /// <summary>
    /// Clears every sub-flag, then checks the four activity kinds, each only when its stored typeN
    /// marker is 1. Kinds 1–3 also need their cached config. Without a cached "type1_4" everything
    /// stays false.
    /// </summary>
    public void CheckOperatorRed()
    {
        Bo_energy1 = false;
        Bo_energy2 = false;
        BoolOperatorRed = false;
        bool_operator1 = false;
        bool_operator2 = false;
        bool_operator3 = false;
        bool_operator4 = false;
        if(LocalStoreData.SOperator.HasKey("type1_4"))
        {
            var json = LocalStoreData.SOperator.GetString("type1_4");
            var type1_4 = JsonMapper.ToObject<BussinessInfoRes>(json);
            // Returns with every flag already cleared when the cached JSON parses to null.
            if (type1_4 == null)
            {
                BoolOperatorRed = false;
                return;
            }
            // Activity 1: any config entry of type 3 that is not yet claimed in level_info lights
            // the flag once the player level reaches done_value.
            if (LocalStoreData.SOperator.GetInt("type1") == 1 && LocalStoreData.SOperator.HasKey("BussinessData1"))
            {
                var configData =
                    JsonMapper.ToObject<ConfigBussinessDataRes>(LocalStoreData.SOperator.GetString("BussinessData1"));
                if (configData.config != null)
                {
                    foreach (var config in configData.config)
                    {
                        if (config.Value.type == 3)
                        {
                            if (type1_4.level_info != null)
                            {
                                if (type1_4.level_info.ContainsKey(config.Value.bussiness_id.ToString()))
                                {
                                    continue;
                                }
                                if (PlayerData.Lv >= config.Value.done_value)
                                {
                                    BoolOperatorRed = true;
                                    bool_operator1 = true;
                                }
                            }
                            else
                            {
                                if (PlayerData.Lv >= config.Value.done_value)
                                {
                                    BoolOperatorRed = true;
                                    bool_operator1 = true;
                                }
                            }
                        }
                    }
                }
            }
            // Activity 2: entries of type 4 light the flag when the current day equals done_value,
            // unless server_info already records today.
            if (LocalStoreData.SOperator.GetInt("type2") == 1 && LocalStoreData.SOperator.HasKey("BussinessData2"))
            {
                var configData =
                    JsonMapper.ToObject<ConfigBussinessDataRes>(LocalStoreData.SOperator.GetString("BussinessData2"));
                if (configData.config != null)
                {
                    foreach (var config in configData.config)
                    {
                        if (config.Value.type == 4)
                        {
                            if (type1_4.server_info != null)
                            {
                                // This key comes from the day itself, not from the entry, so once
                                // today is recorded every type-4 entry is skipped.
                                if (type1_4.server_info.ContainsKey(type1_4.day.ToString()))
                                {
                                    continue;
                                }
                                if (type1_4.day == config.Value.done_value)
                                {
                                    BoolOperatorRed = true;
                                    bool_operator2 = true;
                                }
                            }
                            else
                            {
                                if (type1_4.day == config.Value.done_value)
                                {
                                    BoolOperatorRed = true;
                                    bool_operator2 = true;
                                }
                            }
                        }
                    }
                }
            }
            // Activity 3: type 1 entries compare the recorded energy spent in mission_done["-1"]
            // with done_value. Type 2 entries compare the count for target_id with done_value.
            // Either kind is skipped once its bussiness_id, or for type 2 the node id, appears in
            // mission_info.
            if (LocalStoreData.SOperator.GetInt("type3") == 1 && LocalStoreData.SOperator.HasKey("BussinessData3"))
            {
                var configData =
                    JsonMapper.ToObject<ConfigBussinessDataRes>(LocalStoreData.SOperator.GetString("BussinessData3"));
                if (configData.config != null)
                {
                    foreach (var config in configData.config)
                    {
                        if (config.Value.type == 1)
                        {
                            if (type1_4.mission_done != null && type1_4.mission_done.ContainsKey("-1") &&
                                int.Parse(type1_4.mission_done["-1"]) >= config.Value.done_value)
                            {
                                if (type1_4.mission_info != null)
                                {
                                    if (type1_4.mission_info.ContainsKey(config.Value.bussiness_id.ToString()))
                                    {
                                        continue;
                                    }
                                    BoolOperatorRed = true;
                                    bool_operator3 = true;
                                }
                                else
                                {
                                    BoolOperatorRed = true;
                                    bool_operator3 = true;
                                }
                            }
                        }
                        else if (config.Value.type == 2)
                        {
                            if (type1_4.mission_info != null)
                            {
                                if (type1_4.mission_info.ContainsKey(config.Value.bussiness_id.ToString()))
                                {
                                    continue;
                                }
                                if (type1_4.mission_done != null)
                                {
                                    string nodeId = config.Value.target_id.ToString();
                                    if (type1_4.mission_done.ContainsKey(nodeId) &&
                                        int.Parse(type1_4.mission_done[nodeId]) >= config.Value.done_value)
                                    {
                                        if (type1_4.mission_info != null)
                                        {
                                            if (type1_4.mission_info.ContainsKey(nodeId))
                                            {
                                                continue;
                                            }
                                            BoolOperatorRed = true;
                                            bool_operator3 = true;
                                        }
                                        else
                                        {
                                            BoolOperatorRed = true;
                                            bool_operator3 = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (type1_4.mission_done != null)
                                {
                                    string nodeId = config.Value.target_id.ToString();
                                    if (type1_4.mission_done.ContainsKey(nodeId) &&
                                        int.Parse(type1_4.mission_done[nodeId]) >= config.Value.done_value)
                                    {
                                        if (type1_4.mission_info != null)
                                        {
                                            if (type1_4.mission_info.ContainsKey(nodeId))
                                            {
                                                continue;
                                            }
                                            BoolOperatorRed = true;
                                            bool_operator3 = true;
                                        }
                                        else
                                        {
                                            BoolOperatorRed = true;
                                            bool_operator3 = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Activity 4: energy_info keys are hours of past claims. A key below 15 marks the
            // first window as claimed and a key from 15 to 19 the second. The flag lights during
            // 11:00–14:59 or 16:00–19:59 when that window is unclaimed, so at 17:00 with only key
            // "12" stored it lights.
            if (LocalStoreData.SOperator.GetInt("type4") == 1)
            {
                var now = DateTime.Now;
                var hour = now.Hour;
                if (type1_4.energy_info != null)
                {
                    foreach (var config in type1_4.energy_info)
                    {
                        // int.Parse throws if a key is not numeric.
                        var time = int.Parse(config.Key);
                        if (time < 15)
                        {
                            Bo_energy1 = true;
                        }
                        else if (time < 20)
                        {
                            Bo_energy2 = true;
                        }
                    }
                    if (hour >= 11 && hour < 15)
                    {
                        if (!Bo_energy1)
                        {
                            BoolOperatorRed = true;
                            bool_operator4 = true;
                        }
                    }
                    else if (hour >= 16 && hour < 20)
                    {
                        if (!Bo_energy2)
                        {
                            BoolOperatorRed = true;
                            bool_operator4 = true;
                        }
                    }
                }
                else
                {
                    if (hour >= 11 && hour < 15)
                    {
                        BoolOperatorRed = true;
                        bool_operator4 = true;
                    }
                    else if (hour >= 16 && hour < 20)
                    {
                        BoolOperatorRed = true;
                        bool_operator4 = true;
                    }
                }
            }
        }
        else
        {
            BoolOperatorRed = false;
        }
    }
    /// <summary>
    /// Computed on each CheckOperatorRed pass from energy_info; true means that window's claim is
    /// already recorded.
    /// </summary>
    public bool Bo_energy1 = false;
    public bool Bo_energy2 = false;
    /// <summary>
    /// Each holds the result for one activity kind from the last CheckOperatorRed pass.
    /// </summary>
    public bool bool_operator1 = false;
    public bool bool_operator2 = false;
    public bool bool_operator3 = false;
    public bool bool_operator4 = false;

    #region pvl在线奖励
    /// <summary>
    /// Set by CheckLineReward; LineReward keeps looping only while this is true.
    /// </summary>
    public bool BoolHaveLineReward;
    public bool BoolLineReward;
    public string StrLineReward;
    public int SecondLineReward;
    private void StartTimeLineReward()
    {
        StartCoroutine("LineReward");
    }
    /// <summary>
    /// Stays true after the first start, so later StartTimeLineReward calls return immediately.
    /// </summary>
    bool IsFirst;
    /// <summary>
    /// Once per second, counts SecondLineReward down and reformats the label; at 0 or below it
    /// marks the reward ready and clears the label.
    /// </summary>
    IEnumerator LineReward()
    {
        if (IsFirst)
            yield break;
        IsFirst = true;
        while (BoolHaveLineReward)
        {
            yield return new WaitForSeconds(1f);
            if (SecondLineReward > 0)
            {
                BoolLineReward = false;
                SecondLineReward--;
                StrLineReward = MathHelp.SecondsToString(SecondLineReward);
            }
            else
            {
                BoolLineReward = true;
                StrLineReward = string.Empty;
            }
        }
    }
    #endregion

    #region 公告

    /// <summary>
    /// Players at level 7 or above get the notice request after 0.5 s; lower levels go straight to
    /// the seven-day sign-in check. The chain ends either with one of the two panels shown or with
    /// PopCompleted set.
    /// </summary>
    public void InitNotice()
    {
        if (PlayerData.Lv >= 7)
        {
            Invoke("CheckNotice", 0.5f);
        }
        else
        {
            InitSevenSign();
        }
    }

    private void CheckNotice()
    {
        StartCoroutine(m_net.GetNotice(OnGetNoticeRes));
    }
    /// <summary>
    /// When notices are shown, the seven-day check is not started from here.
    /// </summary>
    void OnGetNoticeRes(NoticeRes obj)
    {
        if (obj.notices != null && obj.notices.Count > 0)
        {
            GameUIManager guiM = AppRoot.GetInstance<GameUIManager>();
            guiM.ShowNoticeui(obj);
        }
        else
        {
            InitSevenSign();
        }
    }
    #endregion

    #region 7日签到
    private void InitSevenSign()
    {
        Invoke("CheckSevenSign", 0.5f);
    }
    private void CheckSevenSign()
    {
        StartCoroutine(m_net.GetCheckList(OnGetCheckListRes));
    }
    /// <summary>
    /// PopCompleted is set only when there is no sign-in data to show.
    /// </summary>
    void OnGetCheckListRes(SevenSignRes obj)
    {
        if (obj.checkin != null)
        {
            GameUIManager guiM = AppRoot.GetInstance<GameUIManager>();
            guiM.ShowSevenSignui(obj);
        }
        else
        {
            PlayerData.PopCompleted = true;
        }
    }
    #endregion

    #region 累计签到
    public void InitLeijiSign()
    {
        // Requests the business info for type "8" after two seconds.
        Invoke("CheckLeijiSign", 2);
    }
    private void CheckLeijiSign()
    {
        StartCoroutine(m_net.GetBussinessInfo("8", OnGetBussinessInfoRes8));
    }
    private void OnGetBussinessInfoRes8(BussinessInfoRes obj)
    {
        // A response without infos leaves IsCanSign and the stored info unchanged.
        if (obj.infos == null) return;
        IsCanSign = obj.isCanSigned;
        if (IsCanSign)
        {
            PlayerData.LeijiSignInfo = obj;
        }
    }
    public bool IsCanSign = false;
    #endregion
    /// <summary>
    /// Sets up CacheData for every daily-task config, then restores stored daily progress only when
    /// the stored date equals today. It also counts tasks that are in the player's level range, not
    /// yet finished and complete, and stores that count in SRedPoint.IsAnyDayTaskCompleted. On a
    /// new day nothing is restored and the stored count is left as it was.
    /// </summary>
    public void InitIsToday()
    {
        var tm = AppRoot.GetInstance<CacheData>();
        TaskEveryDayConfig cfgs = ConfigManager.GetConfigs<TaskEveryDayConfig>();
        foreach (TaskEveryDayConfigItem cfg in cfgs.Datas)
        {
            tm.InitEvery2(cfg.CompleteType, cfg.Com_type1);
        }
        DateTime now = DateTime.Now;
        // Local date with no zero padding, so month 3, day 7 ends in "_3_7"; the stored SDate must
        // use the same format for the comparison to match.
        string today = now.Year + "_" + now.Month + "_" + now.Day;
        if (LocalStoreData.STaskEveryDay.HasKey("EveryDay") && LocalStoreData.SDate.HasKey("SDate") && LocalStoreData.SDate.GetString("SDate") == today)
        {
            string json = LocalStoreData.STaskEveryDay.GetString("EveryDay");
            var every1 = JsonMapper.ToObject<EveryDayTasksRes>(json);
            CacheData.Task_everydayRes = every1;
            if (every1.dailyInfos != null)
            {
                foreach (var item in every1.dailyInfos)
                {
                    string key = item.Key;
                    string value = item.Value;
                    // Both key and value are parsed with int.Parse, which throws on non-numeric
                    // text.
                    tm.InitEvery1(int.Parse(key), int.Parse(value));
                }
                int anydayTask = 0;
                if (CacheData.Task_everydayRes != null && CacheData.Task_everydayRes.dailyInfos != null)
                {
                    TaskEveryDayConfig cfgs2 = ConfigManager.GetConfigs<TaskEveryDayConfig>();
                    foreach (TaskEveryDayConfigItem cfg in cfgs2.Datas)
                    {
                        if (PlayerData.Lv >= cfg.Min_lv && PlayerData.Lv <= cfg.Max_lv)
                        {
                            if (CacheData.Task_everydayRes.finishInfos != null)
                            {
                                if (CacheData.Task_everydayRes.finishInfos.ContainsKey(cfg.ID))
                                    continue;
                            }
                            bool isCompleted = tm.GetCompleteState(cfg.CompleteType);
                            if (isCompleted)
                            {
                                anydayTask++;
                            }

                        }
                    }
                }
                LocalStoreData.SRedPoint.IsAnyDayTaskCompleted = anydayTask;
            }
        }
    }
    /// <summary>
    /// Target of the 60-second repeat; needed because activity 4 depends on the current hour even
    /// when no data changes.
    /// </summary>
    public void CheckOnefenzhong()
    {
        CheckOperatorRed();
    }

    public IEnumerator OnHeroEvolveRes(SerData.HeroRes obj)
    {
        Debug.Log("OnHeroEvolveRes");
        // Needs an active GameObject named "home" with a TownControl, because neither lookup is
        // checked for null.
        var home = GameObject.Find("home");
        var tc = home.transform.GetComponent<TownControl>();
        StartCoroutine(tc.ReCreateMainRole());
        yield break;
    }
}
