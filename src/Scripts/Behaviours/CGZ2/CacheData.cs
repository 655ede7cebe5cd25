/*
 * Holds client-side session data: the selected level and map, map, battle and friend data, and ten
 * pairs of daily-task counters. For task types 1 to 10, the Count2 field holds the daily target
 * set by InitEvery2. The Count1 field holds progress, set by InitEvery1 and raised by Num_add; it
 * becomes -1 once it reaches the target and stays there, because Num_add skips -1. Each increment
 * runs CheckCache, which writes the reached count into the static Task_everydayRes and saves it as
 * JSON to local storage. It then recounts the level-eligible, unclaimed daily tasks that
 * GetCompleteState reports complete, and stores that number for the red-point badge.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
public class CacheData : MonoBehaviour {

    /// <summary>
    /// SelectLevel and SelectMapName are hidden from the Inspector and reset by Init.
    /// </summary>
    [HideInInspector]
    public int SelectLevel;//点击关卡
    [HideInInspector]
    public string SelectMapName;
    /// <summary>
    /// Emptied by Init, along with MapStarData.
    /// </summary>
    public Dictionary<string, BattleLevelData> MapData = new Dictionary<string, BattleLevelData>();//已经通过的关卡
    public Dictionary<int, SerData.MapStarInfoRes> MapStarData = new Dictionary<int, SerData.MapStarInfoRes>();
    /// <summary>
    /// Static, so every CacheData instance shares one daily-task response; CheckCache creates it
    /// when it is null and saves it after each change.
    /// </summary>
    public static EveryDayTasksRes Task_everydayRes;
    public static AchievementRes Task_chengjiuRes;
    public Dictionary<string, BattleData> MapBData = new Dictionary<string, BattleData>();
    public static RecivedTasksRes Task_zhuxianRes = null;
    public RandFriendRes RandFriendDatas = new RandFriendRes();
    public FriendRes FriendUidDatas = new FriendRes();
    public FriendRes FriendSendEngrys = new FriendRes();
    public Dictionary<string, FriendBaseData> FriendDatas = new Dictionary<string, FriendBaseData>();

    public bool isLoadOK = false;
    public EmployRes EmployDatas = new EmployRes();
    public static bool IsFirstOpenEveryDay = false;

    public static int League_lv = 0;

    //每日任务次数记录,数据为-1则完成
    public int YongwuCount1; //勇武每日完成次数
    public int YongwuCount2;

    public int PutongCount1; //普通征战每日完成次数
    public int PutongCount2;

    public int ZhengzhanCount1; //精英征战每日完成次数
    public int ZhengzhanCount2;

    public int LeagueGxCount1; //联盟贡献任务
    public int LeagueGxCount2;

    public int BuyEnergyCount1; //购买体力每日完成次数
    public int BuyEnergyCount2;

    public int QianliCount1; //千里挑一
    public int QianliCount2;

    public int BaifangCount1; //拜访好友
    public int BaifangCount2;

    public int HeroSlCount1; //英雄升级
    public int HeroSlCount2;

    public int HelpFriendCount1; //预告
    public int HelpFriendCount2;

    public int SaodangCount1;
    public int SaodangCount2;


    /// <summary>
    /// Resets only the level selection and the two map dictionaries; the task counters, friend data
    /// and static task responses are kept.
    /// </summary>
    public void Init()
    {
        SelectLevel = 0;
        SelectMapName = string.Empty;
        MapData.Clear();
        MapStarData.Clear();
    }
    /// <summary>
    /// Call this after InitEvery2 for the same type, because the target is read here. While Count2
    /// is still at its default 0, any num of 0 or more marks the task done at once. Example: with
    /// target 3, num 3 makes Count1 -1, while num 2 leaves it at 2. Types outside 1 to 10 are
    /// ignored.
    /// </summary>
    public void InitEvery1(int type, int num)
    {
        switch (type)
        {
            case 1:
                YongwuCount1 = num;
                if (YongwuCount1 >= YongwuCount2)
                {
                    YongwuCount1 = -1;
                }
                break;
            case 2:
                PutongCount1 = num;
                if (PutongCount1 >= PutongCount2)
                {
                    PutongCount1 = -1;
                }
                break;
            case 3:
                ZhengzhanCount1 = num;
                if (ZhengzhanCount1 >= ZhengzhanCount2)
                {
                    ZhengzhanCount1 = -1;
                }
                break;
            case 4:
                LeagueGxCount1 = num;
                if (LeagueGxCount1 >= LeagueGxCount2)
                {
                    LeagueGxCount1 = -1;
                }
                break;
            case 5:
                BuyEnergyCount1 = num;
                if (BuyEnergyCount1 >= BuyEnergyCount2)
                {
                    BuyEnergyCount1 = -1;
                }
                break;
            case 6:
                QianliCount1 = num;
                if (QianliCount1 >= QianliCount2)
                {
                    QianliCount1 = -1;
                }
                break;
            case 7:
                BaifangCount1 = num;
                if (BaifangCount1 >= BaifangCount2)
                {
                    BaifangCount1 = -1;
                }
                break;
            case 8:
                HeroSlCount1 = num;
                if (HeroSlCount1 >= HeroSlCount2)
                {
                    HeroSlCount1 = -1;
                }
                break;
            case 9:
                HelpFriendCount1 = num;
                if (HelpFriendCount1 >= HelpFriendCount2)
                {
                    HelpFriendCount1 = -1;
                }
                break;
            case 10:
                SaodangCount1 = num;
                if (SaodangCount1 >= SaodangCount2)
                {
                    SaodangCount1 = -1;
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Sets only the target and does not re-check a stored Count1 against it; that comparison
    /// happens in a later InitEvery1 call or in CheckCache.
    /// </summary>
    public void InitEvery2(int type, int num)
    {
        switch (type)
        {
            case 1:
                YongwuCount2 = num;
                break;
            case 2:
                PutongCount2 = num;
                break;
            case 3:
                ZhengzhanCount2 = num;
                break;
            case 4:
                LeagueGxCount2 = num;
                break;
            case 5:
                BuyEnergyCount2 = num;
                break;
            case 6:
                QianliCount2 = num;
                break;
            case 7:
                BaifangCount2 = num;
                break;
            case 8:
                HeroSlCount2 = num;
                break;
            case 9:
                HelpFriendCount2 = num;
                break;
            case 10:
                SaodangCount2 = num;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Adds num (default 1) to one type's progress, unless it is already -1. It then runs
    /// CheckCache with that type's task ID and the type number as a string key. Example: with
    /// target 3 and progress 2, Num_add(1) gives 3, which CheckCache turns into -1 and caches as
    /// "3".
    /// </summary>
    public void Num_add(int type, int num = 1)
    {
        switch (type)
        {
            case 1:
                if (YongwuCount1 != -1)
                {
                    YongwuCount1 = YongwuCount1 + num;
                    CheckCache("9200101", type.ToString());
                }
                break;
            case 2:
                if (PutongCount1 != -1)
                {
                    PutongCount1 = PutongCount1 + num;
                    CheckCache("9200201", type.ToString());
                }
                break;
            case 3:
                if (ZhengzhanCount1 != -1)
                {
                    ZhengzhanCount1 = ZhengzhanCount1 + num;
                    CheckCache("9200301", type.ToString());
                }
                break;
            case 4:
                if (LeagueGxCount1 != -1)
                {
                    LeagueGxCount1 = LeagueGxCount1 + num;
                    CheckCache("9200401", type.ToString());
                }
                break;
            case 5:
                if (BuyEnergyCount1 != -1)
                {
                    BuyEnergyCount1 = BuyEnergyCount1 + num;
                    CheckCache("9200501", type.ToString());
                }
                break;
            case 6:
                if (QianliCount1 != -1)
                {
                    QianliCount1 = QianliCount1 + num;
                    CheckCache("9200601", type.ToString());
                }
                break;
            case 7:
                if (BaifangCount1 != -1)
                {
                    BaifangCount1 = BaifangCount1 + num;
                    CheckCache("9200701", type.ToString());
                }
                break;
            case 8:
                if (HeroSlCount1 != -1)
                {
                    HeroSlCount1 = HeroSlCount1 + num;
                    CheckCache("9200801", type.ToString());
                }
                break;
            case 9:
                if (HelpFriendCount1 != -1)
                {
                    HelpFriendCount1 = HelpFriendCount1 + num;
                    CheckCache("9200901", type.ToString());
                }
                break;
            case 10:
                if (SaodangCount1 != -1)
                {
                    SaodangCount1 = SaodangCount1 + num;
                    CheckCache("9201001", type.ToString());
                }
                break;
            default:
                break;
        }
    }
    //此功能只需要做数据操作，获取每日任务记录缓存功能，具体显示工作由其他脚本控制
    private void CheckCache(string taskId, string type)
    {
        // num keeps the progress read before any reset, so the cache stores the count reached (for
        // example 3) rather than -1.
        int num = 0;
        int num2 = 0;
        // The task ID only selects which counter pair to check; an unmatched ID leaves num at 0,
        // and 0 is still written to the cache below.
        if (taskId == "9200101")
        {
            num = YongwuCount1;
            num2 = YongwuCount2;
            if (num >= num2)
            {
                YongwuCount1 = -1;
            }
        }
        else if (taskId == "9200201")
        {
            num = PutongCount1;
            num2 = PutongCount2;
            if (num >= num2)
            {
                PutongCount1 = -1;
            }
        }
        else if (taskId == "9200301")
        {
            num = ZhengzhanCount1;
            num2 = ZhengzhanCount2;
            if (num >= num2)
            {
                ZhengzhanCount1 = -1;
            }
        }
        else if (taskId == "9200401")
        {
            num = LeagueGxCount1;
            num2 = LeagueGxCount2;
            if (num >= num2)
            {
                LeagueGxCount1 = -1;
            }
        }
        else if (taskId == "9200501")
        {
            num = BuyEnergyCount1;
            num2 = BuyEnergyCount2;
            if (num >= num2)
            {
                BuyEnergyCount1 = -1;
            }
        }
        else if (taskId == "9200601")
        {
            num = QianliCount1;
            num2 = QianliCount2;
            if (num >= num2)
            {
                QianliCount1 = -1;
            }
        }
        else if (taskId == "9200701")
        {
            num = BaifangCount1;
            num2 = BaifangCount2;
            if (num >= num2)
            {
                BaifangCount1 = -1;
            }
        }
        else if (taskId == "9200801")
        {
            num = HeroSlCount1;
            num2 = HeroSlCount2;
            if (num >= num2)
            {
                HeroSlCount1 = -1;
            }
        }
        else if(taskId == "9200901")
        {
            num = HelpFriendCount1;
            num2 = HelpFriendCount2;
            if (num >= num2)
            {
                HelpFriendCount1 = -1;
            }
        }
        else if (taskId == "9201001")
        {
            num = SaodangCount1;
            num2 = SaodangCount2;
            if (num >= num2)
            {
                SaodangCount1 = -1;
            }
        }

        //缓存
        if (Task_everydayRes == null)
        {
            // Created on first use, so caching works before any response has been stored in the
            // static field.
            Task_everydayRes = new EveryDayTasksRes();
        }
        // dailyInfos maps the task type, as text, to its progress, as text; the entry is added if
        // missing and overwritten otherwise.
        if (Task_everydayRes.dailyInfos != null)
        {
            if (!Task_everydayRes.dailyInfos.ContainsKey(type))
            {
                Task_everydayRes.dailyInfos.Add(type, num.ToString());
            }
            else
            {
                Task_everydayRes.dailyInfos[type] = num.ToString();
            }
        }
        else
        {
            Task_everydayRes.dailyInfos = new Dictionary<string, string>();
            Task_everydayRes.dailyInfos.Add(type, num.ToString());
        }
        
        // The whole static response, including finishInfos, is serialized and saved again under
        // the "EveryDay" key on every call.
        string Task_everydayRes_str = JsonMapper.ToJson(Task_everydayRes);
        LocalStoreData.STaskEveryDay.SetString("EveryDay", Task_everydayRes_str);


        // Recounts from zero. A config item counts when the player level is within Min_lv and
        // Max_lv inclusive, its ID is not in finishInfos, and its CompleteType reports complete.
        int count = 0;
        // Completion is read from the CacheData on the AppRoot object, which need not be this
        // instance.
        var cache = AppRoot.GetInstance<CacheData>();
        if (Task_everydayRes != null && Task_everydayRes.dailyInfos != null)
        {
            TaskEveryDayConfig everyTask_config = ConfigManager.GetConfigs<TaskEveryDayConfig>();
            foreach (TaskEveryDayConfigItem item in everyTask_config.Datas)
            {
                if (PlayerData.Lv >= item.Min_lv && PlayerData.Lv <= item.Max_lv)
                {
                    if (Task_everydayRes.finishInfos != null && Task_everydayRes.finishInfos.ContainsKey(item.ID))
                    {
                        // Items already listed in finishInfos are skipped, so only completed but
                        // unclaimed tasks add to the count.
                        continue;
                    }
                    bool tem = cache.GetCompleteState(item.CompleteType);
                    if (tem == true)   //进度完成 未领取状态
                    {
                        count++;
                    }
                }
            }
        }
  
        // Replaces the previous badge count rather than adding to it.
        LocalStoreData.SRedPoint.IsAnyDayTaskCompleted = count;
    }
    //获取是否完成的状态
    public bool GetCompleteState(int type)
    {
        // Returns true only when the matching Count1 holds -1; type numbers follow InitEvery1,
        // InitEvery2 and Num_add, and any other type returns false.
        if(type == 1) //勇武
        {
            if(YongwuCount1 == -1)
            {
                return true;
            }
            return false;
        }
        else if( type == 2) //普通征战
        {
            if (PutongCount1 == -1)
            {
                return true;
            }
            return false;
        }
        else if (type == 3) //精英征战
        {
            if (ZhengzhanCount1 == -1)
            {
                return true;
            }
            return false;
        }
        else if (type == 4)  //联盟赞助
        {
            if (LeagueGxCount1 == -1)
            {
                return true;
            }
            return false;
        }
        else if (type == 5) //购买体力
        {
            if (BuyEnergyCount1 == -1)
            {
                return true;
            }
            return false;
        }
        else if (type == 6)  //千里挑一
        {
            if (QianliCount1 == -1)
            {
                return true;
            }
            return false;
        }
        else if (type == 7) //拜访好友
        {
            if (BaifangCount1 == -1)
            {
                return true;
            }
            return false;
        }
        else if (type == 8) //英雄升级
        {
            if (HeroSlCount1 == -1)
            {
                return true;
            }
            return false;
        }
        else if (type == 9) //预告
        {
            if (HelpFriendCount1 == -1)
            {
                return true;
            }
            return false;
        }
        else if (type == 10)
        {
            if (SaodangCount1 == -1)
            {
                return true;
            }
            return false;
        }

        return false;

    }
}
