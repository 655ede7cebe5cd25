/*
 * Holds the client-side player state as static members of PlayerData: role resources, bag props,
 * red and black heroes, chat, league applications, friend energy, mails and marquee entries, plus
 * small attribute types for hero stats. Server data enters through SetData, AddProp, AddHero,
 * AddUnit, AddMails and similar methods, and many bag and hero changes are written back through
 * LocalStoreData.SRole. ReadLocalData loads heroes and bag from local storage and clears the sync
 * flags. After that, the WaitGetHero and WaitGetBagProps coroutines null their list, ask
 * NetworkManager for fresh data and poll each frame until something such as AddHero or AddProp
 * fills the list again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SerData;
using System.Runtime.InteropServices;

/// <summary>
/// Holds Mail lists under int keys, together with Page and PageCount values.
/// </summary>
public class MailData
{
    public Dictionary<int, List<Mail>> Mails = new Dictionary<int,List<Mail>>();
    public  int Page ;
    public int PageCount;
}

//包括英雄、主角
public class AttributeData
{    
    public int hp_max;
    public int attack_max;
    public int defense;
    public double agile;
    public double dodge;
    public double crit;
    public AttributeData()
    {
        hp_max = 0;
        attack_max = 0;
        defense = 0;
        agile = 0;
        dodge = 0;
        crit = 0;
    }
    public double fight_power { get; set; }
    /// <summary>
    /// Adds each stat of data into this instance in place, fight_power included. ReduceValue
    /// subtracts the same fields, so adding and then reducing the same data restores the totals
    /// apart from floating-point rounding.
    /// </summary>
    public void AddValue(AttributeData data)
    {
        fight_power += data.fight_power;
        hp_max += data.hp_max;
        attack_max += data.attack_max;
        defense += data.defense;
        agile += data.agile;
        dodge += data.dodge;
        crit += data.crit;
    }

    public void ReduceValue(AttributeData data)
    {
        fight_power -= data.fight_power;
        hp_max -= data.hp_max;
        attack_max -= data.attack_max;
        defense -= data.defense;
        agile -= (float)data.agile;
        dodge -= (float)data.dodge;
        crit -= (float)data.crit;
    }
    /// <summary>
    /// Builds a fresh snapshot on each read. agile maps to Hit and dodge to Dge, the doubles are
    /// narrowed to float, and Power stays 0 because fight_power is not copied.
    /// </summary>
    public AttributeStruct Attributes
    {
        get
        {
            var atr = new AttributeStruct {Atk=attack_max,Crit=(float)crit,Def=defense,Dge=(float)dodge,Hit=(float)agile,HpMax=hp_max};
            return atr;
        }
    }
}

/// <summary>
/// Value-type stat bundle whose operators combine the stats field by field.
/// </summary>
public struct AttributeStruct
{    
    public int Power { get; set; }    
    public int HpMax { get; set; }
    public int Atk { get; set; }    
    public int Def { get; set; }
    //命中
    public float Hit { get; set; }
    //闪避
    public float Dge { get; set; }
    //暴击
    public float Crit { get; set; }
    /// <summary>
    /// Sums every stat except Power, which is 0 in the result whatever the inputs hold; operator-
    /// follows the same rule.
    /// </summary>
    public static AttributeStruct operator+(AttributeStruct x1,AttributeStruct x2)
    {
        return new AttributeStruct
        {
            Atk=x1.Atk+x2.Atk,
            Crit=x1.Crit+x2.Crit,
            Def=x1.Def+x2.Def,
            Dge=x1.Dge+x2.Dge,
            Hit=x1.Hit+x2.Hit,
            HpMax=x1.HpMax+x2.HpMax
        };
    }
    public static AttributeStruct operator-(AttributeStruct x1, AttributeStruct x2)
    {
        return new AttributeStruct
        {
            Atk = x1.Atk - x2.Atk,
            Crit = x1.Crit - x2.Crit,
            Def = x1.Def - x2.Def,
            Dge = x1.Dge - x2.Dge,
            Hit = x1.Hit - x2.Hit,
            HpMax = x1.HpMax - x2.HpMax
        };
    }
    /// <summary>
    /// Scales each stat by f. The int stats are truncated toward zero, so Atk 15 * 0.5f gives 7.5,
    /// which is stored as 7, while Hit, Dge and Crit keep their fractions. Power is not carried
    /// over.
    /// </summary>
    public static AttributeStruct operator*(AttributeStruct x1,float f)
    {
        return new AttributeStruct()
        {
            Atk=(int)(x1.Atk*f),
            Crit=x1.Crit*f,
            Def=(int)(x1.Def*f),
            Dge=x1.Dge*f,
            Hit=x1.Hit*f,
            HpMax=(int)(x1.HpMax*f)
        };
    }
}
/// <summary>
/// Pairs an attribute type with one float argument; GenAtr is a shorthand constructor.
/// </summary>
public struct BaseAttribute
{
    public EmAttribute AtrType;
    public float Arg1;
    public static BaseAttribute GenAtr(EmAttribute type, float args)
    {
        BaseAttribute attr = new BaseAttribute();
        attr.AtrType = type;
        attr.Arg1 = args;
        return attr;
    }
}

/// <summary>
/// Prefixes the base message with "MemData error|" whenever Message is read.
/// </summary>
public class MemDataException : Exception
{
    public override string Message
    {
        get { return "MemData error|" + base.Message; }
    }
}

/// <summary>
/// Response type with no members beyond those of GameResponseBase.
/// </summary>
[Serializable]
public class AllRankingListRes : GameResponseBase
{
}

/// <summary>
/// Carries a list of league entries, an allCount total and a separate mine entry.
/// </summary>
[Serializable]
public class RankingLeagueRes : GameResponseBase
{
    public List<RankingLeague> list { get; set; }
    public int allCount { get; set; }
    public RankingLeague mine { get; set; }
}

public class RankingLeague
{
    public string name { get; set; }
    public int level { get; set; }
    public int vitality { get; set; }
    public int ranking { get; set; }
    public int change { get; set; }
    public string leader_uid { get; set; }
    public int sex { get; set; }
    public string leader_name { get; set; }
    public int member_count { get; set; }
    public string notice { get; set; }
}

/// <summary>
/// Static, so every value lives for the whole process and is reset only through InitData,
/// ClearHeros, ClearBag and ReadLocalData.
/// </summary>
public static class PlayerData
{
    /// <summary>
    /// GeneralID that marks the player's own hero inside the red hero list; PlayerHero looks it up
    /// by this value.
    /// </summary>
    public const int PlayerHeroID = 4999000;

    public static AchievementRes AppAchievement;
    public static RankingListRes AppRankingZGData;
    public static Dictionary<int,ShopEquipRes> AppShopData;
    public static AppDaySignData AppDaySignData;

    static bool s_popcmp;
    /// <summary>
    /// Every assignment is logged, including a repeat of the same value; InitData sets it back to
    /// false.
    /// </summary>
    public static bool PopCompleted{set{s_popcmp=value; Debug.Log("Set PopCompleted to:"+value);}get{return s_popcmp;}}

    /// <summary>
    /// Bag contents. Null means a fetch started by WaitGetBagProps is pending, and its poll loop
    /// relies on that.
    /// </summary>
    static List<GameData.BagPropData> s_bagprops;    
    /// <summary>
    /// Once set, WaitGetBagProps returns at once without fetching; ReadLocalData clears it.
    /// </summary>
    static bool s_syncbag;

    public static League M_league;

    /// <summary>
    /// Resets session state. PVPCount becomes null so DoPvP stops counting, heroes become null and
    /// the bag an empty list. The sync flags are left as they are; ReadLocalData is what clears
    /// them.
    /// </summary>
    public static void InitData()
    {
        PVPCount = null;
        PopCompleted = false;
        AppDaySignData = null;
        ClearHeros();
        ClearBag();
    }

    /// <summary>
    /// One-shot slot read through Employ, which hands the value out once and then clears it.
    /// </summary>
    static GameData.RedHeroData s_employ;
    /// <summary>
    /// Holds the player hero only while the red hero list is null; see PlayerHero.
    /// </summary>
    static GameData.RedHeroData s_playerHeroCache;
    //实例化与装备相关的数据
    static List<GameData.RedHeroData> s_redheros;
    static List<GameData.BlackHeroData> s_blackheros;
    public static bool IsActiveBigSkillCam = true;
    /// <summary>
    /// Loads red heroes, black heroes and bag from LocalStoreData.SRole, and clears both sync flags
    /// so the next WaitGetHero and WaitGetBagProps fetch from the server again.
    /// </summary>
    public static void ReadLocalData()
    {


        s_synchero = false;
        s_redheros = LocalStoreData.SRole.GetHeroData();
        s_blackheros = LocalStoreData.SRole.GetUnitData();

        s_syncbag = false;
        s_bagprops = LocalStoreData.SRole.GetBagData();
    }
	#region 基础属性

    //User Data
    public static RoleData RoleData { get; private set; }


    public static PvPDefData DefData { get; set; }

    /// <summary>始终获取当前最大的金条存储值</summary>
    public static int GoldMax()
    {
        // Returns 0 until building data exists. Otherwise the current level of building 101001
        // selects the cap from config.
        if (LocalStoreData.SBuilding != null)
        {
            //101001 金矿
            int bid = 101001;
            int lv = LocalStoreData.SBuilding.GetBuildingLevel(bid.ToString());

            return GetGoldMax(lv);
        }

        return 0;
    }

    /// <summary>
    /// Builds the config key as building id, underscore, level, so level 3 gives "101001_3", and
    /// reads GoldMax from that BuildingConfigItem.
    /// </summary>
    public static int GetGoldMax(int lv)
    {
        int bid = 101001;
        string bidend = bid + "_" + lv;
        BuildingConfigItem tConfig = ConfigManager.GetConfig<BuildingConfigItem>(bidend);
        return tConfig.GoldMax;
    }
    /// <summary>始终获取当前最大的食物存储值</summary>
    public static int FoodMax()
    {
        if (LocalStoreData.SBuilding != null)
        {
            //102001 鱼塘
            int bid = 102001;
            int lv = LocalStoreData.SBuilding.GetBuildingLevel(bid.ToString());

            return GetFoodMax(lv);
        }

        return 0;
    }

    /// <summary>
    /// Same key scheme as GetGoldMax with building 102001, so level 2 reads "102001_2", returning
    /// FoodMax.
    /// </summary>
    public static int GetFoodMax(int lv)
    {
        int bid = 102001;
        string bidend = bid + "_" + lv;
        BuildingConfigItem tConfig = ConfigManager.GetConfig<BuildingConfigItem>(bidend);
        return tConfig.FoodMax;
    }

    /// <summary> Sex:true -> man;false -> woman </summary>
    public static bool IsMan { get { return RoleData == null ? true : RoleData.sex == 1; } }
    /// <summary> 剩余食物 </summary>
    public static int Food
    {
        // Unlike Gold and the other currencies, which fall back to 0, Food throws when RoleData
        // has not been set yet.
        get
        {
            if (RoleData == null) throw new Exception("RoleData is null");
            return RoleData.food;
        }
    }
    /// <summary> 剩余金钱 </summary>
    public static int Gold { get { return RoleData == null ? 0 : RoleData.gold; } }
    /// <summary> 元宝 </summary>
    public static int Ingot { get { return RoleData == null ? 0 : RoleData.gold_bond; } }
    /// <summary> 军令 </summary>
    public static int Honor { get { return RoleData == null ? 0 : RoleData.tokens; } }
    /// <summary> 性别 </summary>
    public static int Sex { get { return RoleData != null ? RoleData.sex : 1; } }
    public static string Name { get { return RoleData != null ? RoleData.r_name : string.Empty; } }
    /// <summary> 会员 </summary>
    public static int Vip { get { return RoleData == null ? 0 : 0; } }

    
    /// <summary>
    /// Stores the role and sweep count. The hero built from response.general only lands in the
    /// PlayerHero cache while the red hero list is null, because the PlayerHero setter ignores
    /// writes otherwise.
    /// </summary>
    public static void SetData(SerData.RoleRes response)
    {
        RoleData = response.role;
        if (response.general != null)
            PlayerHero = new GameData.RedHeroData(new GameData.RedHeroBattleData(response.general));
        SweepCount = response.sweep_count;
    }
    public static void SetData(RoleData data)
    {
        RoleData = data;
    }

    /// <summary>Data Computing</summary>
    public static void Cost(PlayerCost cost)
    {
        RoleData.gold -= cost.Gold;
        RoleData.food -= cost.Food;
        RoleData.gold_bond -= cost.Ingot;
        RoleData.tokens -= cost.Honor;
        Debug.Log(string.Format("gold={0},food={1}.ingot={2},tokens={3}", RoleData.gold, RoleData.food, RoleData.gold_bond, RoleData.tokens));
    }
    /// <summary>
    /// Replaces the whole RoleData with the role from the level-up response instead of patching
    /// fields.
    /// </summary>
    public static void LevelUp(LevelUpData data)
    {
        RoleData = data.role;
    }
    /// <summary>
    /// Adds the signed delta to the role's energy, then passes the same delta to RedPointManager.
    /// </summary>
    public static void EnergyChange(int value)
    {
        RoleData.energy += value;
        RedPointManager red = AppRoot.GetInstance<RedPointManager>();
        red.OnEnergyChange(value);
    }
    #endregion

	#region 道具相关

    /// <summary> 获取玩家背包 </summary>
    public static List<GameData.BagPropData> GetBagProps()
    {
        List<GameData.BagPropData> bp = new List<GameData.BagPropData>();
        if (s_bagprops!=null)
        foreach (GameData.BagPropData pro in s_bagprops)
        {  
            if (pro.Count <= 0) continue;
            bp.Add(pro);
        }
        return bp;
    }
    /// <summary> 清除背包 </summary>
    public static void ClearBag()
    {
        s_bagprops = new List<GameData.BagPropData>();
    }
    /// <summary> 获取背包数据 </summary>
    public static IEnumerator WaitGetBagProps()
    {   if (s_syncbag) yield break;

        // Nulls the bag so the loop below can tell when a reply has filled it, asks NetworkManager
        // for the props, and yields one frame at a time until s_bagprops is non-null.
        s_bagprops = null;
        NetworkManager net = AppRoot.GetInstance<NetworkManager>();
        net.GetBagProps();
        while (s_bagprops==null)
        {
            yield return 1;
        }
        s_syncbag = true;
    }

    /// <summary>
    /// Upserts each incoming prop by Index. A match replaces the old entry at the same position;
    /// otherwise the prop is appended. The lookup goes through GetPropByIndex, which only sees
    /// positive-count props, so a zero-count entry with the same Index is not replaced and the new
    /// prop is appended beside it. The whole bag is then saved when SRole exists.
    /// </summary>
    public static void AddProp(params SerBagPropData[] bag)
    {
        if (s_bagprops==null) s_bagprops = new List<GameData.BagPropData>();
        foreach (SerBagPropData data in bag)
        {
            GameData.BagPropData pro = new GameData.BagPropData(data);
            GameData.BagPropData c_pro = GetPropByIndex(pro.Index);
            if (c_pro == null)
                s_bagprops.Add(pro);
            else 
            {
                int i= s_bagprops.IndexOf(c_pro);
                s_bagprops[i] = pro;  
            }
        }

        if (LocalStoreData.SRole != null)
        {
            LocalStoreData.SRole.SetBagData(s_bagprops);
        }
    }

    /// <summary>
    /// Removes the whole stack for that Index; nothing happens if no positive-count prop has it.
    /// </summary>
    public static void DelAllPropByIndex(int bindex)
    {
        GameData.BagPropData pitem = GetPropByIndex(bindex);
        if (pitem != null)
        {
            DelProp(pitem, pitem.Count);
        }
    }
    /// <summary>
    /// Ignores a count of zero or less, so it can never add items.
    /// </summary>
    public static void DelPropByBindex(int bindex, int count)
    {
        if (count <= 0)
            return;
        GameData.BagPropData pitem = GetPropByIndex(bindex);
        if (pitem != null)
            DelProp(pitem, count);
    }
    /// <summary>
    /// Clamps the new count at zero, so 3 minus 5 gives 0, and drops the prop from the bag once it
    /// reaches zero. It saves the bag on every call, so LocalStoreData.SRole must be set.
    /// </summary>
    public static void DelProp(GameData.BagPropData prop, int count)
    {
        int c_count = prop.Count;
        c_count -= count;
        if (c_count <= 0)
            c_count = 0;
        prop.ChangeCount(c_count);
        if (prop.Count <= 0)
        {
            s_bagprops.Remove(prop);
        }
        LocalStoreData.SRole.SetBagData(s_bagprops);
    }
    /// <summary>
    /// Sets the count directly and saves. Unlike DelProp it never removes the entry, so a zero
    /// count stays in the list and is only hidden by the filtering getters.
    /// </summary>
    public static void PropCountChangeTo(GameData.BagPropData bprop, int itemCount)
    {
        bprop.ChangeCount(itemCount);
        LocalStoreData.SRole.SetBagData(s_bagprops);
    }
    /// <summary>
    /// Searches the filtered copy from GetBagProps, so zero-count props are never returned; the
    /// first match wins.
    /// </summary>
    public static GameData.BagPropData GetPropByIndex(int index)
    {
        List<GameData.BagPropData> bp = GetBagProps();
        if (bp != null)
        {
            foreach (GameData.BagPropData pro in bp)
            {
                if (pro.Index == index)
                    return pro;
            }
        }
        return null;
    }

    /// <summary> 获取玩家背包装备数据，非推荐 >软编码< </summary>
    public static List<GameData.BagPropData> GetBagEquips()
    {
        List<GameData.BagPropData> bp = new List<GameData.BagPropData>();
        if (s_bagprops!=null)
        foreach (GameData.BagPropData pro in s_bagprops)
        {
            if (pro.PropType != EmPropType.Equipment) continue;
            if (pro.Count <= 0) continue;
            bp.Add(pro);
        }
        return bp;
    }

    /// <summary>
    /// Sums over every stack whose RealID equals the string rather than stopping at the first
    /// match.
    /// </summary>
    public static int GetCountByCfgID(string cfgid)
    {
        int count = 0;
        if (s_bagprops!=null)
        foreach (GameData.BagPropData pro in s_bagprops)
        {
            if (pro.RealID != cfgid) continue;
            if (pro.Count <= 0) continue;
            count += pro.Count;
        }
        return count;
    }
    public static int GetCountByCfgID(int cfgid)
    {
        return GetCountByCfgID(cfgid.ToString());
    }
    /// <summary>
    /// Same sum, matched on Index instead of RealID.
    /// </summary>
    public static int GetCountByBindex(int bindex)
    {
        int count = 0;
        if (s_bagprops!=null)
        foreach (GameData.BagPropData pro in s_bagprops)
        {
            if (pro.Index != bindex) continue;
            if (pro.Count <= 0) continue;
            count += pro.Count;
        }
        return count;
    }

    /// <summary>
    /// Returns the first positive-count stack with that RealID, or null.
    /// </summary>
    public static GameData.BagPropData GetOnePropByCfgID(string cfgid)
    {
        if (s_bagprops!=null)
        foreach (GameData.BagPropData pro in s_bagprops)
        {
            if (pro.RealID != cfgid) continue;
            if (pro.Count <= 0) continue;
            return pro;

        }
        return null;
    }

    public static GameData.BagPropData GetOnePropByCfgID(int cfgid)
    {
        return GetOnePropByCfgID(cfgid.ToString());
    }
    /// <summary>
    /// 获取玩家碎片数据
    /// </summary>
    /// <returns></returns>
    public static List<GameData.BagPropData> GetBagPieces()
    {
        List<GameData.BagPropData> bp = new List<GameData.BagPropData>();
        if (s_bagprops != null)
        foreach (GameData.BagPropData pro in s_bagprops)
        {         
            if (pro.PropType != EmPropType.HeroFragment)  continue;          
            if (pro.Count <= 0) continue;
            bp.Add(pro);
        }
        return bp;
    }
    /// <summary>
    /// Returns the Count of the first entry with that RealID, with no type or zero-count filter. A
    /// first stack at zero therefore yields 0, and later stacks with the same id are not added.
    /// </summary>
    public static int GetOneHeroPiece(string cfgid)
    {
        if (s_bagprops != null)
        foreach (GameData.BagPropData data in s_bagprops)
        {
            if (data.RealID == cfgid)
                return data.Count;
        }
        return 0;
    }
    public static int GetOneHeroPiece(int herocfgid)
    {
        return GetOneHeroPiece(herocfgid.ToString());
    }
    /// <summary>
    /// Deducts only from the first entry with a matching RealID, through DelProp, so the zero clamp
    /// and bag save apply. Nothing happens if no entry matches.
    /// </summary>
    public static void SubtractHeroSomePiece(string cfgid, int subtractNum)
    {
        if (s_bagprops != null)
        foreach (GameData.BagPropData data in s_bagprops)
        {
            if (data.RealID == cfgid)
            {
                DelProp(data, subtractNum);
                break;
            }
        }        
    }
    public static void SubtractHeroSomePiece(int generalID, int subtractNum)
    {
        SubtractHeroSomePiece(generalID.ToString(), subtractNum);
    }

    /// <summary> 获取玩家道具数据 </summary>
    public static List<GameData.BagPropData> GetBagDaoju()
    {
        List<GameData.BagPropData> bp = new List<GameData.BagPropData>();
        if (s_bagprops != null)
        foreach (GameData.BagPropData pro in s_bagprops)
        {          
            if (pro.Count <= 0) continue;
            // Normal, Package, Consume and EquipExp props are kept. None, Equipment, HeroFragment
            // and ZpAccess are skipped, and any PropType not named here throws
            // ArgumentOutOfRangeException.
            switch (pro.PropType)
            {
                        case EmPropType.None:
                        break;
                        case EmPropType.Equipment:
                        break;
                        case EmPropType.Normal:
                        case EmPropType.Package:
                        case EmPropType.Consume:
                        case EmPropType.EquipExp:
                        bp.Add(pro);
                        break;
                        case EmPropType.HeroFragment:
                        break;
                        case EmPropType.ZpAccess:
                        break;
                        default:throw new ArgumentOutOfRangeException();
            }
           
        }
        return bp;
    }
    #endregion

    public static BussinessInfoRes LeijiSignInfo { get; set; }

	#region 好友相关
	//好友聊天列表
    public static Dictionary<string, bool> ChatList { get; set; }
    /// <summary>
    /// Creates ChatList on first use and ignores null names. A name already present keeps its flag,
    /// and new entries start as false.
    /// </summary>
    public static void AddChat(string sendName)
    {
        if (sendName == null)
            return;
        if(ChatList==null)
            ChatList=new Dictionary<string, bool>();
        if (!ChatList.ContainsKey(sendName))
        {
            ChatList.Add(sendName, false);
        }
    }
    /// <summary>
    /// Does nothing when the list was never created or the name is absent.
    /// </summary>
    public static void RemoveChat(string sendName)
    {
        if (ChatList == null)
            return;
        if (ChatList.ContainsKey(sendName))
        {
            ChatList.Remove(sendName);
        }
    }
    #endregion

	#region 联盟相关
    public static Dictionary<string, MemberInfos> LeagueApplyList { get; set; }
    /// <summary>
    /// Merges obj.result into LeagueApplyList, keeping the stored value for any key already
    /// present.
    /// </summary>
    public static void AddLeagueApply(ApplyListRes obj)
    {
        if(LeagueApplyList==null)
            LeagueApplyList=new Dictionary<string, MemberInfos>();
        if (obj.result != null)
        {
            foreach (KeyValuePair<string, MemberInfos> pair in obj.result)
            {
                if (!LeagueApplyList.ContainsKey(pair.Key))
                    LeagueApplyList.Add(pair.Key, pair.Value);
            }
        }
    }
    /// <summary>
    /// LeagueApplyList is only created by AddLeagueApply, which must have run first.
    /// </summary>
    public static void RemoveLeagueApply(string key)
    {
        if (LeagueApplyList.ContainsKey(key))
            LeagueApplyList.Remove(key);
    }
    #endregion

	#region 能量邮件相关
    public static Dictionary<string, EnergyInfo> FriendEnergyList { get; set; }
    /// <summary>
    /// Same merge rule as AddLeagueApply: keys already present keep their stored value.
    /// </summary>
    public static void AddFriendEnergy(EnergyList obj)
    {
        if (FriendEnergyList == null)
            FriendEnergyList = new Dictionary<string, EnergyInfo>();
        if (obj.list != null)
        {
            foreach (KeyValuePair<string, EnergyInfo> pair in obj.list)
            {
                if (!FriendEnergyList.ContainsKey(pair.Key))
                    FriendEnergyList.Add(pair.Key, pair.Value);
            }
        }
    }

    /// <summary>
    /// Matches on the value's uid, not the key. The break right after Remove is needed because
    /// changing a Dictionary during foreach invalidates the enumerator. FriendEnergyList must
    /// already exist.
    /// </summary>
    public static void RemoveFriendEnergy(string uid)
    {
        foreach (KeyValuePair<string, EnergyInfo> pair in FriendEnergyList)
        {
            if (pair.Value.uid == uid)
            {
                FriendEnergyList.Remove(pair.Key);
                break;
            }
        }
    }

    public static Dictionary<string, Mail> Emails { get; set; }


    /// <summary>
    /// Adds only mails not yet stored. A stored mail keeps its local state, such as is_read set by
    /// SetEmailIsRead, instead of being overwritten by the incoming copy.
    /// </summary>
    public static void AddMails(EmailRes email)
    {

        if (Emails == null)
            Emails = new Dictionary<string, Mail>();

        if (email.mails != null)
        {
            foreach (Mail obj in email.mails)
            {
                if (!Emails.ContainsKey(obj.mail_id))
                {
                    Emails.Add(obj.mail_id, obj);
                }
            }
        }
    }

    /// <summary>
    /// Marks the stored mail read by setting is_read to 1. Unknown ids are ignored, but Emails must
    /// exist.
    /// </summary>
    public static void SetEmailIsRead(string mailId)
    {
        if (Emails.ContainsKey(mailId))
            Emails[mailId].is_read = 1;
    }

    /// <summary>
    /// Applies a collect response to the stored mail. gold, wine and gold_b2 are cleared outright,
    /// and each collected item removes the first attachment item with the same item_id.
    /// </summary>
    public static void SetEmailAttachment(string mailId, CollectWpRes obj)
    {
        if (Emails.ContainsKey(mailId))
        {
            Mail god = Emails[mailId];
            if (god.attachment != null)
            {
                god.attachment.gold = null;
                god.attachment.wine = null;
                god.attachment.gold_b2 = null;
                if (god.attachment.items != null)
                {
                    // Removals are gathered here and applied after the loops, so the items list is
                    // not changed while it is being enumerated.
                    List<ItemId> removeItem = new List<ItemId>();
                    if (obj.items != null)
                    {
                        foreach (SerBagPropData bobj in obj.items)
                        {
                            foreach (ItemId gobj in god.attachment.items)
                            {
                                if (bobj.item_id == gobj.item_id)
                                {
                                    removeItem.Add(gobj);
                                    break;
                                }

                            }

                        }
                    }

                    foreach (ItemId itemId in removeItem)
                    {
                        god.attachment.items.Remove(itemId);
                    }
                }

                // attachment is non-null at this point, so this drops it when no items remain. For
                // example, a mail that carried only gold has no attachment after collecting.
                if (god.attachment == null || god.attachment.items == null || god.attachment.items.Count <= 0)
                    god.attachment = null;
            }
        }
    }

    /// <summary>
    /// Ignores unknown ids; Emails must exist.
    /// </summary>
    public static void RemoveMail(string mailId)
    {
        if (Emails.ContainsKey(mailId))
        {
            Emails.Remove(mailId);
        }
    }
    #endregion

	#region 走马灯

    public static Dictionary<string, int> Bofang_system { get; set; }
    public static Dictionary<string, Marquee_Normal> Bofang_normal { get; set; }
    public static Dictionary<string, Marquee_System> Dict_System { get; set; }
    public static Dictionary<string, Marquee_Normal> Dict_Normal { get; set; }

    /// <summary>
    /// Keys by sys_id as a string, so RemoveSystemInDict takes the id as text. For a duplicate id,
    /// the first stored entry is kept.
    /// </summary>
    public static void AddSystemInDict(Marquee_System obj)
    {
        if (Dict_System == null)
            Dict_System = new Dictionary<string, Marquee_System>();
        if (!Dict_System.ContainsKey(obj.sys_id.ToString()))
        {
            Dict_System.Add(obj.sys_id.ToString(), obj);
        }
    }
    public static void RemoveSystemInDict(string sys_id)
    {
        if (Dict_System == null)
            return;
        if (Dict_System.ContainsKey(sys_id))
        {
            Dict_System.Remove(sys_id);
        }
    }
    /// <summary>
    /// Same rule as AddSystemInDict, keyed by id.
    /// </summary>
    public static void AddNormalInDict(Marquee_Normal obj)
    {
        if (Dict_Normal == null)
            Dict_Normal = new Dictionary<string, Marquee_Normal>();
        if (!Dict_Normal.ContainsKey(obj.id.ToString()))
        {
            Dict_Normal.Add(obj.id.ToString(), obj);
        }
    }
    public static void RemoveNormalInDict(string id)
    {
        if (Dict_Normal == null)
            return;
        if (Dict_Normal.ContainsKey(id))
        {
            Dict_Normal.Remove(id);
        }
    }
    #endregion


	#region 装备相关

    //获取玩家身上装备
    public static GameData.EquipmentData GetEquipFromWear(EmEquipPosition position,GameData.RedHeroData container)
    {
        // Slots are keyed by the EmEquipPosition value cast to int; an empty slot gives null.
        return container.EquipmentDatas.ContainsKey((int)position) ? container.EquipmentDatas[(int)position] : null;
    }
    public static bool EquipDirty { get; set; }

    /// <summary>
    /// 获取玩家身上的武器
    /// </summary>
    /// <returns></returns>
    public static EquipmentConfigItem GetWeapon(Dictionary<int, GameData.EquipmentData> equipments)
    {
        // Reads slot key 9 and returns the config for its RealID. A null dictionary or an empty
        // slot gives null.
        if (equipments != null && equipments.ContainsKey(9))
        {
            GameData.EquipmentData data = equipments[9];
            EquipmentConfigItem info = ConfigManager.GetConfig<EquipmentConfigItem>(data.RealID);
            return info;

        }
        return null;
    }
    #endregion

	#region 主角自身数据
    /// <summary>
    /// A read hands out the stored value and clears it, so a second read returns null until
    /// something sets it again.
    /// </summary>
    public static GameData.RedHeroData Employ { get { GameData.RedHeroData r = s_employ; s_employ = null; return r; } set { s_employ = value; } }

    /// <summary> 等级 </summary>
    public static int Lv { get { return RoleData == null ? 0 : RoleData.level; } }
    /// <summary> 经验 </summary>
    public static int Exp
    {
        get { return PlayerHero==null?0 : PlayerHero.BattleData.Exp; }
        set
        {
            // Writes through to the player hero and saves the whole red hero list. With no player
            // hero, the value is dropped.
            if (PlayerHero != null)
            {
                PlayerHero.BattleData.Exp = value;
				LocalStoreData.SRole.SetHeroData(s_redheros);
            }
        }
    }
    public static int FightPower
    {
        // Throws when PlayerHero is null.
        get{return PlayerHero.FightPower;}
    }    
    /// <summary>
    /// While the red hero list is null, reads and writes use s_playerHeroCache. Once the list
    /// exists, the getter returns the entry whose GeneralID equals PlayerHeroID, or null, and the
    /// setter does nothing, so the cached hero is no longer seen.
    /// </summary>
    public static GameData.RedHeroData PlayerHero
    {
        get { return RedHeros==null?s_playerHeroCache:RedHeros.FirstOrDefault(h => h.BattleData.GeneralID == PlayerHeroID); }
        set{
            if(RedHeros==null)
                s_playerHeroCache=value;
        }
    }
    public static string GetPlayerModel()
    { return GetPlayerModel(RoleData.sex, PlayerHero.BattleData.Grade); }
    /// <summary>
    /// Clamps grade to 0..7 and adds it to a base chosen by sex: 11000 for sex 0, 11010 for any
    /// other value. For example, sex 1 with grade 9 clamps to 7 and returns "11017".
    /// </summary>
    public static string GetPlayerModel(int sex, int grade)
    {
        if (grade > 7)
            grade = 7;
        if (grade < 0)
            grade = 0;
        //根据性别和进阶阶数取对应的ID
        int modelConfig = 0;
        if (sex == 0)
            modelConfig = 11000 + grade;
        else
            modelConfig = 11010 + grade;
        return modelConfig + "";
    }
    /// <summary>
    /// Null means no count is tracked. DoPvP only decrements a value that is set, and it does not
    /// stop at zero.
    /// </summary>
    public static int? PVPCount { get; set; }
    public static void DoPvP()
    {
        if (PVPCount!=null)
            PVPCount--;
    }
    public static int SweepCount { get; set; }

    /// <summary>
    /// Returns a new array on each read, or null before heroes are loaded. Callers can change the
    /// array without affecting s_redheros, but the hero objects are shared.
    /// </summary>
    public static GameData.RedHeroData[] RedHeros {get{ return s_redheros==null? null : s_redheros.ToArray(); }}

    public static IEnumerator WaitGetHero()
    {
        if (s_synchero) yield break;

        // Nulls the list so the loop can detect when the hero reply has arrived, for example
        // through AddHero, which recreates it.
        s_redheros = null;
        NetworkManager net = AppRoot.GetInstance<NetworkManager>();
        net.GetHeros();
        while (RedHeros == null)
        {
            yield return 1;
        }
    
        // After the list arrives, hero 4200033 is looked up. If it is absent, GetFirstHero is
        // requested once, and the loop below yields each frame until that hero appears; only then
        // is the sync flag set.
        GameData.RedHeroData first = GetRedHero("4200033");
        if (first == null)
        {
            net.GetFirstHero();
        }
        while (true)
        {
            first = GetRedHero("4200033");
            if (first == null)
            {
                yield return 1;
                continue;
            }
            break;
        }
        s_synchero = true;
    }
    /// <summary>
    /// Set only after WaitGetHero has seen both the list and hero 4200033; ReadLocalData clears it.
    /// </summary>
    static bool s_synchero;

    /// <summary>
    /// Both lists become null, which RedHeros and BlackHeros report as not loaded.
    /// </summary>
    public static void ClearHeros()
    {
        s_redheros = null;
        s_blackheros = null;
    }
    //军营英雄管理
    public static GameData.RedHeroData GetRedHero(string id)
    {
        // int.Parse throws on a non-numeric id.
        int gid = int.Parse(id);
        return GetRedHero(gid);        
    }
    /// <summary>
    /// Linear search over a fresh copy from RedHeros; the first GeneralID match wins.
    /// </summary>
    public static GameData.RedHeroData GetRedHero(int id)
    {
        if (RedHeros != null)
        foreach (GameData.RedHeroData data in RedHeros)
        {
            if (data.BattleData.GeneralID == id)
                return data;
        }
        return null;
    }
    /// <summary>
    /// heroType 0 searches red heroes; any other value searches black heroes.
    /// </summary>
    public static GameData.HeroData GetHero(int id, int heroType)
    {
        if (heroType == 0)
            return GetRedHero(id);
        else
            return GetBlackHero(id.ToString());
    }
    /// <summary>
    /// Keeps only entries whose BattleData.HeroType is 0.
    /// </summary>
    public static List<GameData.RedHeroData> GetAllRedHeros()
    {
        List<GameData.RedHeroData> reds = new List<GameData.RedHeroData>();
        if (RedHeros != null)
        foreach (GameData.RedHeroData d in RedHeros)
        {
            if (d.BattleData.HeroType == 0)
                reds.Add(d);
        }
        return reds;
    }
    /// <summary>
    /// Appends without checking for an existing GeneralID, so adding the same hero twice keeps two
    /// entries and GetRedHero returns the first. The list is then saved, which needs SRole set.
    /// </summary>
    public static void AddHero(params GameData.RedHeroBattleData[] heros)
    {
        if (s_redheros==null) s_redheros = new List<GameData.RedHeroData>();
        foreach (GameData.RedHeroBattleData hero in heros)
        {
            GameData.RedHeroData data = new GameData.RedHeroData(hero);
            s_redheros.Add(data);
        }
        
        LocalStoreData.SRole.SetHeroData(s_redheros);
    }
    /// <summary>
    /// Swaps in new battle data and saves the list. The parameterless overload only saves, for
    /// changes already made in place.
    /// </summary>
    public static void ChangeHero(GameData.RedHeroData hero, GameData.RedHeroBattleData battleData)
    {
        hero.BattleData = battleData;
        LocalStoreData.SRole.SetHeroData(s_redheros);
    }
    public static void ChangeHero()
    {
        LocalStoreData.SRole.SetHeroData(s_redheros);
    }
    /// <summary>
    /// 获取获取队伍中英雄
    /// </summary>
    /// <returns></returns>
    public static List<GameData.RedHeroData> GetTeamHeros()
    {
        List<GameData.RedHeroData> team = new List<GameData.RedHeroData>();
        List<int> data = LocalStoreData.STeam.GetTeam();
        // Walks the stored team ids in order, skips ids with no matching red hero and stops once
        // five heroes are found. For example, ids [a, missing, b, c, d, e, f] give a, b, c, d, e.
        int count = 0;
        if (data != null && data.Count > 0)
        {
            foreach (int d in data)
            {
                if (count >= 5)
                    break;
                GameData.RedHeroData red = GetRedHero(d);
                if (red != null)
                {
                    team.Add(red);
                    count++;
                }
            }
        }
        return team;
    }

    //无双
    public static GameData.BlackHeroData[] BlackHeros { get { return s_blackheros == null ? null : s_blackheros.ToArray(); } }

    public static GameData.BlackHeroData GetBlackHero(string cfgid)
    {
        // Convert.ToInt32 maps a null string to 0 and throws FormatException on non-numeric text.
        int id =System.Convert.ToInt32(cfgid);      
        return GetBlackHero(id);
    }
    public static GameData.BlackHeroData GetBlackHero(int cfgid)
    {
        if (BlackHeros != null)
            foreach (GameData.BlackHeroData data in BlackHeros)
            {
                if (data.BattleData.GeneralID == cfgid)
                    return data;
            }
        return null;
    }
    public static List<GameData.BlackHeroData> GetAllBlackHeros()
    {
        List<GameData.BlackHeroData> blacks = new List<GameData.BlackHeroData>();
        if (BlackHeros != null)
            foreach (GameData.BlackHeroData d in BlackHeros)
            {
                // The opposite filter to GetAllRedHeros: keeps entries whose HeroType is not 0.
                if (d.BattleData.HeroType != 0)
                    blacks.Add(d);
            }
        return blacks;
    }
    /// <summary>
    /// Wraps and appends one black hero, with no merging of duplicates, and saves when SRole
    /// exists.
    /// </summary>
    public static void AddUnit(GameData.BlackHeroBattleData bdata)
    {
        if (s_blackheros == null) s_blackheros = new List<GameData.BlackHeroData>();
        GameData.BlackHeroData black = new GameData.BlackHeroData(bdata);
        s_blackheros.Add(black);
        if (LocalStoreData.SRole != null)
            LocalStoreData.SRole.SetUnitData(s_blackheros);
    }
    public static void AddUnit(List<GameData.BlackHeroBattleData> hero)
    {
        if (s_blackheros == null) s_blackheros = new List<GameData.BlackHeroData>();
        foreach (GameData.BlackHeroBattleData data in hero)
        {
            GameData.BlackHeroData black = new GameData.BlackHeroData(data);
            s_blackheros.Add(black);
        }
        if (LocalStoreData.SRole != null)
            LocalStoreData.SRole.SetUnitData(s_blackheros);
    }
    public static void AddUnit(GameData.BlackHeroData unit)
    {
        // Raises the unit's count by one through SetCount. Unlike the list overloads, this one
        // does not save to local storage.
        TssSdtInt count = unit.BattleData.Count;
        unit.BattleData.SetCount((int)count+1);
    }
    public static void UseUnit(GameData.BlackHeroData unit)
    {
        TssSdtInt count = unit.BattleData.Count;
        // Lowers the count by one through SetCount; this is the inverse of AddUnit for an existing
        // unit.
        unit.BattleData.SetCount((int)count-1);
    }
    #endregion

	#region 主城建筑相关
    // 获取建筑列表
    public static IEnumerable<int> GetOpenedBuilding()
    {
        // As an iterator, this runs only when enumerated, so PlayerData.Lv is read then rather
        // than at call time. It yields buildings whose CanUp is not 0 and whose OpenLevel is at or
        // below that level.
        BuildingOpenConfig items = ConfigManager.GetConfigs<BuildingOpenConfig>();

        foreach (BuildingOpenConfigItem item in items.Datas)
        {
            if (item.CanUp == 0)
                continue;
            if (item.OpenLevel <= PlayerData.Lv)
            {
                yield return System.Convert.ToInt32(item.ID);
            }
        }
    }
    /// <summary>
    /// 建筑升级
    /// </summary>
    /// <param name="obj"></param>
    public static void UpgradeBuilding(BuildUpgradeRes obj)
    {
        int buildid = obj.build.build_id;
        int buildLevel = obj.build.build_level;
        LocalStoreData.SBuilding.SetBuildingLevel(buildid.ToString(), buildLevel);
        // The new level is recorded first, then the cost comes from the previous level's config.
        // Reaching level 4 of building 101001 reads "101001_3". If that config is missing, no cost
        // is applied.
        string key = buildid + "_" + (buildLevel - 1);
        BuildingConfigItem item = ConfigManager.GetConfig<BuildingConfigItem>(key);
        if (item == null)
            return;
        PlayerCost cost = CostGenHelp.GetUpgradeBuildingCost(item);
        Cost(cost);
        
        // Building 103001 also triggers a red-point check with the new level.
        if(System.Convert.ToDecimal(obj.build.build_id)==103001)
        {
            RedPointManager manager = AppRoot.GetInstance<RedPointManager>();
            manager.CheckBuildCampRed(buildLevel);
        }
    }
    #endregion
}
