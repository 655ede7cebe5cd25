/*
 * Drives the town's main HUD panel. Each frame, Update copies PlayerData resources, level and
 * experience into labels and refreshes red-point sprites from RedPointManager. OnWaitStart waits
 * for GameManager.GameReady, fetches the managers, starts a repeating marquee check and a one-shot
 * line-reward check, then opens the default building menu. Building menus switch through the
 * static SetMenu, which finds the live panel, swaps the active menu and animates its children in.
 * OnUIShow runs TownControl checks, recomputes the main-task flag once hero data is present, and
 * shortly afterwards may show or remove a SoftBootPanel depending on the current level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System;

/// <summary>
/// Its lifecycle comes from GamePanel; OnWaitStart, OnUIShow and OnClose override that lifecycle.
/// </summary>
public sealed class TownMainUIPanel2 : GamePanel
{
    public UISprite Spr_leijiSign;
    /// <summary>
    /// Index 0 is shown together with StrLineReward text, index 1 when BoolLineReward is true. The
    /// parent of index 0 is the container toggled by BoolHaveLineReward.
    /// </summary>
    public GameObject[] Spr_LineReward;
    public UILabel Lab_LineReward;
    /// <summary>
    /// Receives every marquee message. CheckMarquee also hides it when both message queues are
    /// empty.
    /// </summary>
    public Paomadeng Pmd;

    public UISprite Spr_task_RedPoint;

    /// <summary>
    /// These red-point sprites are enabled or disabled every frame by UpdateRedPoint.
    /// </summary>
    public UISprite Spr_sign_RedPoint;
    public UISprite Spr_chat_RedPoint;
    public UISprite Spr_operator_RedPoint;

    public UISprite Spr_hero_RedPoint;
    public UISprite Spr_friend_RedPoint;

    /// <summary>
    /// Header labels, rewritten every frame by Update.
    /// </summary>
    public UIImageLabel LbiLv;
    public UISprite SpPic;
    public UILabel LbName;
    public UILabel LbVip;
    public UILabel LbIngot;
    public UILabel LbEnergy;
    public UILabel LbFood;
    public UILabel LbGold;

    /// <summary>
    /// Activated by ShowInTown when the panel starts.
    /// </summary>
    public GameObject Res;

    /// <summary>
    /// Menu roots chosen by OpenBuildingMenu: MenuDefault for type 0, the others by EmBuildType.
    /// </summary>
    public GameObject MenuDefault;
    public GameObject MenuZhucheng;
    public GameObject MenuBar;
    public GameObject MenuCamp;
    public GameObject MenuTiejiangPu;
    public GameObject MenuJingjiChang;
    public GameObject MenuMail;
    public GameObject MenuGold;
    public GameObject MenuDrink;
    public GameObject MenuWall;
    public GameObject MenuShop;

    public GameObject Icon_operator;

    /// <summary>
    /// Its world position is passed to the SoftBootPanel that CheckRuanyindao creates.
    /// </summary>
    public GameObject FightGo;
    private NetworkManager m_net;
    /// <summary>
    /// Assigned in OnWaitStart; CheckLinereward and LineReward read it, so they must run after
    /// that.
    /// </summary>
    private RedPointManager m_redPointManager;
    /// <summary>
    /// Assigned in OnUIShow; task types 5 and 6 in CheckZhuxianIsComplete read it.
    /// </summary>
    private CacheData m_cacheData;

    /// <summary>
    /// Seconds since 1970-01-01 on the local clock, recomputed at the start of every CheckMarquee
    /// call and compared against marquee intervals.
    /// </summary>
    private int m_nowTimeTick;


    /// <summary>
    /// Hides every active SoftBootPanel under the same parent before the base close, so no guidance
    /// overlay stays on screen after the panel closes. CheckRuanyindao can later reactivate the
    /// hidden panel by name.
    /// </summary>
    protected override void OnClose()
    {
        SoftBootPanel[] softBootPanels = transform.parent.GetComponentsInChildren<SoftBootPanel>();
        if (softBootPanels != null)
        {
            foreach (SoftBootPanel sbp in softBootPanels)
            {
                sbp.gameObject.SetActive(false);
            }
        }
        base.OnClose();
    }

    /// <summary>
    /// Each show reruns the four TownControl checks in this order, then refreshes the main-task
    /// flag. If PlayerData.RedHeros is not loaded yet, the refresh waits in WaitHero, because task
    /// types 7 to 11 read the hero list.
    /// </summary>
    public override void OnUIShow(object[] args)
    {
        TownControl townControl = GameObject.Find("/home").GetComponent<TownControl>();
        if (townControl != null)
        {
            townControl.SetYindaoInit();
            townControl.CheckUpdate();
            townControl.CheckBuildOpen();
            townControl.CheckBuildCanUp();
        }
        m_cacheData = AppRoot.GetInstance<CacheData>();
        if (PlayerData.RedHeros == null)
        {
            StartCoroutine(WaitHero());
        }
        else
        {
            ShuaxinZhuxianNum();
        }
        // Runs 0.1 s later through Invoke by method name, so renaming CheckRuanyindao would stop
        // it being called without any error.
        Invoke("CheckRuanyindao", 0.1f);
        base.OnUIShow(args);
    }

    /// <summary>
    /// Yields until PlayerData.WaitGetHero completes, so the flag is computed with heroes loaded.
    /// </summary>
    public IEnumerator WaitHero()
    {
        yield return StartCoroutine(PlayerData.WaitGetHero());
        ShuaxinZhuxianNum();
    }

    /// <summary>
    /// Scans the main-line tasks in CacheData.Task_zhuxianRes and stops at the first task whose
    /// condition holds. The flag therefore ends up 1 or 0 rather than a count. When the task data
    /// is missing, the flag keeps its previous value.
    /// </summary>
    public void ShuaxinZhuxianNum()
    {
        Debug.Log(12345);
        if (CacheData.Task_zhuxianRes != null && CacheData.Task_zhuxianRes.tasks != null)
        {
            int values = 0;
            foreach (KeyValuePair<string, TaskRes> kv in CacheData.Task_zhuxianRes.tasks)
            {
                // The condition fields CompleteType, Com_type1 and Com_type2 come from the config
                // looked up by task_id.
                TaskBasicConfigItem2 configItem = ConfigManager.GetConfig<TaskBasicConfigItem2>(kv.Value.task_id);
                bool re = CheckZhuxianIsComplete(configItem.CompleteType, configItem.Com_type1, configItem.Com_type2);
                if (re == true)
                {
                    values++;
                    break;
                }
            }
            // This writes IsAnyMainTaskCompleted, which is separate from the IsAnyTaskCompleted
            // flag that UpdateTaskTip displays.
            LocalStoreData.SRedPoint.IsAnyMainTaskCompleted = values;
        }
    }

    /// <summary>
    /// Evaluates one task condition: type picks the check, and tj1 and tj2 are its thresholds.
    /// Unlisted types, including 4, return false.
    /// </summary>
    private bool CheckZhuxianIsComplete(int type, int tj1, int tj2)
    {
        switch (type)
        {
            case 1:
                return PlayerData.Lv >= tj1;
            case 2:
                // The building id is tj1 as a string. For example, tj1=3 and tj2=5 are met when
                // building "3" is at level 5 or higher.
                return LocalStoreData.SBuilding.GetBuildingLevel(tj1.ToString()) >= tj2;
            case 3:
                // Met once the current level id reaches tj1.
                return (tj1 <= LocalStoreData.SLevel.CurLevel);
            case 5:
                // Types 5 and 6 compare a list size with tj1 and count as unmet while that list is
                // null.
                if (m_cacheData.FriendUidDatas.list != null)
                {
                    return (tj1 <= m_cacheData.FriendUidDatas.list.Count);
                }
                else
                {
                    return false;
                }
            case 6:
                if (m_cacheData.EmployDatas.employs != null)
                {
                    return (tj1 <= m_cacheData.EmployDatas.employs.Count);
                }
                else
                {
                    return false;
                }
            // Types 7, 8, 9 and 11 count the heroes whose stat reaches tj1 and need at least tj2
            // of them. For example, tj1=30 and tj2=2 with hero levels 35, 31 and 10 counts 2 and
            // passes.
            case 7:
                if (PlayerData.RedHeros != null)
                {
                    int i = 0;
                    foreach (GameData.RedHeroData item in PlayerData.RedHeros)
                    {
                        if (item.BattleData.Level >= tj1)
                        {
                            i++;
                        }
                    }
                    if (i >= tj2)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            case 8:
                if (PlayerData.RedHeros != null)
                {
                    int i = 0;
                    foreach (GameData.RedHeroData item in PlayerData.RedHeros)
                    {
                        if (item.BattleData.Quality >= tj1)
                        {
                            i++;
                        }
                    }
                    if (i >= tj2)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            case 9:
                if (PlayerData.RedHeros != null)
                {
                    int i = 0;
                    foreach (GameData.RedHeroData item in PlayerData.RedHeros)
                    {
                        if (item.BattleData.StarLevel >= tj1)
                        {
                            i++;
                        }
                    }
                    if (i >= tj2)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            // Only the number of heroes matters here: tj1 or more must be owned.
            case 10:
                if (PlayerData.RedHeros != null)
                {
                    if (PlayerData.RedHeros.Length >= tj1)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            // A hero counts once when any of its three skill levels reaches tj1; the else-if chain
            // keeps it from being counted twice.
            case 11:
                if (PlayerData.RedHeros != null)
                {
                    int i = 0;
                    foreach (GameData.RedHeroData item in PlayerData.RedHeros)
                    {
                        if (item.BattleData.BigSkillLvl >= tj1)
                        {
                            if (item.BattleData.GeneralID == 4999001)
                            {
                                Debug.Log(item.BattleData.BigSkillLvl);
                            }
                            i++;
                        }
                        else if (item.BattleData.SmallSkillLvl >= tj1)
                        {
                            i++;
                        }
                        else if (item.BattleData.SmallSkillLv2 >= tj1)
                        {
                            i++;
                        }
                    }
                    if (i >= tj2)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            // Met when league_name differs from string.Empty.
            case 12:
                if (PlayerData.RoleData.league_name != string.Empty)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            default:
                return false;
        }
    }

    /// <summary>
    /// Decides whether the SoftBoot_10110003 panel should exist for the current level. It exits
    /// without changes while guideui's obj child is active, or while an active SoftBootPanel
    /// exists. GetComponentInChildren finds components on active objects only by default, so a
    /// panel hidden by OnClose does not block it.
    /// </summary>
    private void CheckRuanyindao()
    {
        // 弹出新手引导时不在检查软引导
        Transform tranGuide = transform.parent.FindChild("guideui");
        if (tranGuide != null)
        {
            Transform tran1 = tranGuide.FindChild("obj");
            if (tran1.gameObject.activeSelf)
            {
                return;
            }
        }
        // 如果有软引导在toast则不打开
        SoftBootPanel softBootPanel = transform.parent.GetComponentInChildren<SoftBootPanel>();
        if (softBootPanel != null)
        {
            return;
        }


        // 主线是否通关
        bool bLevelClear = false;

        if (!bLevelClear)
        {

            // Level ids are compared as plain ints. The panel applies only to ids from 10110003 up
            // to, but not including, 10110008.
            int level = LocalStoreData.SLevel.CurLevel;
            Transform tran = transform.parent;
            // 第三关挖矿
            if (level < 10110008 && level >= 10110003)
            {
                // FindChild searches only direct children of the parent, inactive ones included. A
                // panel hidden earlier is therefore reactivated instead of created again.
                Transform t = tran.FindChild("SoftBoot_10110003");
                if (t == null)
                {
                    // Six values go to ShowSoftBootPanel2: a fixed triple, then FightGo's world x
                    // and y followed by the same third value.
                    List<float> ls = new List<float>();
                    ls.Add(0);
                    ls.Add(0);
                    ls.Add(200);

                    ls.Add(FightGo.transform.position.x);
                    ls.Add(FightGo.transform.position.y);
                    ls.Add(200);

                    GameUIManager gameUiManager = AppRoot.GetInstance<GameUIManager>();
                    gameUiManager.ShowSoftBootPanel2("SoftBoot_10110003", string.Empty, tran, ls, "Guide", 1, "down");
                }
                else
                {
                    t.gameObject.SetActive(true);
                }
            }
            else
            {
                // Outside the level range, a leftover panel is destroyed rather than hidden.
                Transform t = tran.FindChild("SoftBoot_10110003");
                if (t != null)
                {
                    Destroy(t.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Invoked once, 1 s after start, to set the initial line-reward display. The once-per-second
    /// LineReward poll starts only if BoolLineReward is false at that moment.
    /// </summary>
    private void CheckLinereward()
    {
        Spr_LineReward[0].transform.parent.gameObject.SetActive(m_redPointManager.BoolHaveLineReward);
        if (m_redPointManager.BoolLineReward)
        {
            Spr_LineReward[0].gameObject.SetActive(false);
            Spr_LineReward[1].gameObject.SetActive(true);
            Lab_LineReward.text = string.Empty;
        }
        else
        {
            Spr_LineReward[0].gameObject.SetActive(true);
            Spr_LineReward[1].gameObject.SetActive(false);
            Lab_LineReward.text = m_redPointManager.StrLineReward;
            StartCoroutine("LineReward");
        }
    }

    /// <summary>
    /// Loops for the panel's lifetime and redraws one of three states each second. With no reward,
    /// everything is hidden. With BoolLineReward true, sprite 1 shows and the label is empty.
    /// Otherwise sprite 0 shows with StrLineReward.
    /// </summary>
    private IEnumerator LineReward()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (m_redPointManager.BoolHaveLineReward)
            {
                if (m_redPointManager.BoolLineReward)
                {
                    Spr_LineReward[0].transform.parent.gameObject.SetActive(true);
                    Spr_LineReward[0].gameObject.SetActive(false);
                    Spr_LineReward[1].gameObject.SetActive(true);
                    Lab_LineReward.text = string.Empty;
                }
                else
                {
                    Spr_LineReward[0].transform.parent.gameObject.SetActive(true);
                    Spr_LineReward[0].gameObject.SetActive(true);
                    Spr_LineReward[1].gameObject.SetActive(false);
                    Lab_LineReward.text = m_redPointManager.StrLineReward;
                }
            }
            else
            {
                Spr_LineReward[0].transform.parent.gameObject.SetActive(false);
                Spr_LineReward[0].gameObject.SetActive(false);
                Spr_LineReward[1].gameObject.SetActive(false);
                Lab_LineReward.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Runs every 3 s after a 5 s delay, as scheduled in OnWaitStart. It first queues new system
    /// and normal messages into PlayerData.Bofang_system and Bofang_normal. It then shows at most
    /// one message per call. System messages take priority; normal ones are shown only while the
    /// system queue is null or empty.
    /// </summary>
    private void CheckMarquee()
    {
        // 当前时间
        m_nowTimeTick = (int)((System.DateTime.Now.Ticks - System.DateTime.Parse("1970-01-01 00:00:00").Ticks) / 10000000);

        if (PlayerData.Dict_System != null)
        {
            if (PlayerData.Bofang_system == null)
            {
                PlayerData.Bofang_system = new Dictionary<string, int>();
            }

            foreach (var item in PlayerData.Dict_System)
            {
                if (!PlayerData.Bofang_system.ContainsKey(item.Key))
                {
                    // The last-shown time is backdated by one interval so the message is due on
                    // the first pass. For example, interval 60 at now=1000 stores 940, and 940 +
                    // 60 <= 1000 shows it.
                    PlayerData.Bofang_system.Add(item.Key, (m_nowTimeTick - item.Value.interval));
                }
            }
        }

        if (PlayerData.Dict_Normal != null)
        {
            if (PlayerData.Bofang_normal == null)
            {
                PlayerData.Bofang_normal = new Dictionary<string, Marquee_Normal>();
            }

            foreach (var item in PlayerData.Dict_Normal)
            {
                string key = item.Key;
                Marquee_Normal marqueeNormal = item.Value;

                if (!PlayerData.Bofang_normal.ContainsKey(key))
                {
                    // A normal message is queued once per key; an existing key is not replaced.
                    PlayerData.Bofang_normal.Add(key, marqueeNormal);
                }
            }
        }

        if (PlayerData.Bofang_system != null && PlayerData.Bofang_system.Count > 0)
        {
            Pmd.gameObject.SetActive(true);
            // Keys to drop are collected here and removed after the loop ends, instead of being
            // removed from Bofang_system while it is enumerated.
            Dictionary<string, int> dicRemove = new Dictionary<string, int>();
            foreach (var item in PlayerData.Bofang_system)
            {
                if (PlayerData.Dict_System != null && PlayerData.Dict_System.ContainsKey(item.Key))
                {
                    if (PlayerData.Dict_System[item.Key].repeat_count > 0)
                    {
                        // After showing, the stored time becomes now, so with interval 60 the next
                        // showing is due at 1060.
                        if (item.Value + PlayerData.Dict_System[item.Key].interval <= m_nowTimeTick)
                        {
                            PlayerData.Bofang_system[item.Key] = m_nowTimeTick;
                            Pmd.Show(PlayerData.Dict_System[item.Key].content);
                            PlayerData.Dict_System[item.Key].repeat_count--;
                            Debug.Log(PlayerData.Dict_System.Count);
                            // When the count reaches zero, the message leaves Dict_System. Its
                            // Bofang_system key is dropped on a later call through the not-found
                            // branch.
                            if (PlayerData.Dict_System[item.Key].repeat_count <= 0)
                            {
                                PlayerData.RemoveSystemInDict(item.Key);
                            }
                            // Stops after one shown message, so system messages appear one per
                            // call.
                            break;
                        }
                    }
                    else
                    {
                        // Messages with no repeats left, or no longer in Dict_System, are dropped
                        // from both collections.
                        dicRemove.Add(item.Key, 0);
                        PlayerData.RemoveSystemInDict(item.Key);
                    }
                }
                else
                {
                    dicRemove.Add(item.Key, 0);
                    PlayerData.RemoveSystemInDict(item.Key);
                }
            }

            // The Where filter removes only keys that are still present.
            foreach (var item in dicRemove.Where(temp => PlayerData.Bofang_system.ContainsKey(temp.Key)))
            {
                PlayerData.Bofang_system.Remove(item.Key);
            }
        }
        else if (PlayerData.Bofang_normal != null && PlayerData.Bofang_normal.Count > 0)
        {
            Pmd.gameObject.SetActive(true);
            Dictionary<string, int> dicRemove = new Dictionary<string, int>();
            // Shows the first enumerated entry still present in Dict_Normal and removes it from
            // both collections. Entries already gone from Dict_Normal are dropped along the way.
            foreach (var item in PlayerData.Bofang_normal)
            {
                string key = item.Key;
                Marquee_Normal marNormal = item.Value;
                if (PlayerData.Dict_Normal != null && PlayerData.Dict_Normal.ContainsKey(key))
                {
                    ShowMarqueeNormal(marNormal);
                    dicRemove.Add(key, 0);
                    PlayerData.Dict_Normal.Remove(key);
                    break;
                }
                else
                {
                    dicRemove.Add(key, 0);
                }
            }

            foreach (var item in dicRemove.Where(temp => PlayerData.Bofang_normal.ContainsKey(temp.Key)))
            {
                PlayerData.Bofang_normal.Remove(item.Key);
            }
        }
        else
        {
            Pmd.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds one marquee line from marNormal.type and target_value and passes it to Pmd.Show.
    /// Types not handled below, and type 2 grades outside 1 to 6, show nothing. NGUI color tags
    /// such as [FF0000]...[-] color the player name and the item names.
    /// </summary>
    private void ShowMarqueeNormal(Marquee_Normal marNormal)
    {
        string playerName = "[FF0000]" + marNormal.r_name + "[-]";
        if (marNormal.type == 1)
        {
            // target_value[0] holds a config id. Types 2 and 12 look it up in PropConfigItem;
            // types 1, 3, 8, 10, 13 and 14 look it up in ModelConfigItem.
            ModelConfigItem modelConfig = ConfigManager.GetConfig<ModelConfigItem>((int)marNormal.target_value[0]);
            string generalName = modelConfig.Name;
            Pmd.Show(playerName + "人品大爆发,竟然抽到了[00FFFF]" + generalName + "[-],横扫天下指日可待!");
        }
        else if (marNormal.type == 2)
        {
            string itemName;
            int itemGrade;
            PropConfigItem propConfig = ConfigManager.GetConfig<PropConfigItem>((int)marNormal.target_value[0]);
            itemName = propConfig.Name;
            itemGrade = propConfig.Grade;
            // Grades 1 to 6 each select a name color; only one of these independent checks can
            // match.
            if (itemGrade == 1)
            {
                Pmd.Show(playerName + "人品大爆发,竟然抽到了[FFFFFF]" + itemName + ",简直碉堡了!");
            }
            if (itemGrade == 2)
            {
                Pmd.Show(playerName + "人品大爆发,竟然抽到了[FFFF00]" + itemName + ",简直碉堡了!");
            }
            if (itemGrade == 3)
            {
                Pmd.Show(playerName + "人品大爆发,竟然抽到了[0000FF]" + itemName + ",简直碉堡了!");
            }
            if (itemGrade == 4)
            {
                Pmd.Show(playerName + "人品大爆发,竟然抽到了[40E0D0]" + itemName + ",简直碉堡了!");
            }
            if (itemGrade == 5)
            {
                Pmd.Show(playerName + "人品大爆发,竟然抽到了[800080]" + itemName + ",简直碉堡了!");
            }
            if (itemGrade == 6)
            {
                Pmd.Show(playerName + "人品大爆发,竟然抽到了[FF6100]" + itemName + ",简直碉堡了!");
            }
        }
        else if (marNormal.type == 3)
        {
            ModelConfigItem modelConfig = ConfigManager.GetConfig<ModelConfigItem>((int)marNormal.target_value[0]);
            string generalName = modelConfig.Name;
            int quality = modelConfig.Grade;
            string fromQuality = string.Empty;
            string toQuality = string.Empty;
            // The model grade picks the starting and target colors. Grades outside 1 to 11 leave
            // both empty, so the names appear uncolored.
            if (quality == 1)
            {
                fromQuality = "[FFFFFF]";
                toQuality = "[FFFF00]";
            }
            else if (quality == 2)
            {
                fromQuality = "[FFFF00]";
                toQuality = "[0000FF]";
            }
            else if (quality == 3)
            {
                fromQuality = "[0000FF]";
                toQuality = "[40E0D0]";
            }
            else if (quality == 4)
            {
                fromQuality = "[40E0D0]";
                toQuality = "[40E0D0]";
            }
            else if (quality == 5)
            {
                fromQuality = "[40E0D0]";
                toQuality = "[800080]";
            }
            else if (quality == 6 || quality == 7)
            {
                fromQuality = "[800080]";
                toQuality = "[800080]";
            }
            else if (quality == 8)
            {
                fromQuality = "[800080]";
                toQuality = "[FF6100]";
            }
            else if (quality == 9 || quality == 10 || quality == 11)
            {
                fromQuality = "[FF6100]";
                toQuality = "[FF6100]";
            }
            // The target grade text is target_value[1] as it stands.
            string gradeName = marNormal.target_value[1].ToString();
            Pmd.Show(playerName + "成功将武将" + fromQuality + generalName + "[-]进阶到" + toQuality + gradeName + "品阶,拽酷霸吊炸天");
        }
        else if (marNormal.type == 4)
        {
            string playerLevel = marNormal.target_value[0].ToString();
            Pmd.Show(playerName + "玩家经过不懈的努力,怒于将等级提升到了" + playerLevel + "级");
        }
        else if (marNormal.type == 5)
        {
            string champion = string.Empty;
            // Every element is checked, and the last one matching 1 to 4 sets the text. For
            // example, {3, 9} picks the entry for 3, while values with no match leave the text
            // empty.
            foreach (var item in marNormal.target_value)
            {
                if (item.ToString() == "1")
                {
                    champion = "大肉盾挑战";
                }
                else if (item.ToString() == "2")
                {
                    champion = "狙击手挑战";
                }
                else if (item.ToString() == "3")
                {
                    champion = "贤内助挑战";
                }
                else if (item.ToString() == "4")
                {
                    champion = "燃烧远征活动";
                }
            }
            Pmd.Show(playerName + "玩家一路所向披靡,成功通关" + champion);
        }
        else if (marNormal.type == 6)
        {
            string vipName = marNormal.target_value[0].ToString();
            Pmd.Show(playerName + "玩家成功晋升为" + vipName + ",得以享受至尊特权!");
        }
        else if (marNormal.type == 7)
        {
            Pmd.Show(playerName + "所向披靡，荣获竞技场冠军宝座！");
        }
        else if (marNormal.type == 8)
        {
            // Unlike the other types, this id goes through ToString and int.Parse rather than a
            // cast.
            ModelConfigItem modelConfig = ConfigManager.GetConfig<ModelConfigItem>(int.Parse(marNormal.target_value[0].ToString()));
            string generalName = modelConfig.Name;
            string generalGrade = marNormal.target_value[1].ToString();
            Pmd.Show(playerName + "成功将武将[00FFFF]" + generalName + "[-]升星至" + generalGrade + "星,吊爆了！");
        }
        else if (marNormal.type == 10)
        {
            ModelConfigItem modelConfig = ConfigManager.GetConfig<ModelConfigItem>((int)marNormal.target_value[0]);
            string generalName = modelConfig.Name;
            Pmd.Show(playerName + "在酒馆中招募到[00FFFF]" + generalName + "[-],又添一员猛将！");
        }
        else if (marNormal.type == 11)
        {
            // The chapter shown is the third character of target_value[0]'s text, so 12345678
            // gives "3". Text shorter than three characters makes Substring throw.
            string chapter = marNormal.target_value[0].ToString().Substring(2, 1);
            Pmd.Show(playerName + "玩家一路过关斩将,成功通关第" + chapter + "章副本");
        }
        else if (marNormal.type == 12)
        {
            PropConfigItem propConfig = ConfigManager.GetConfig<PropConfigItem>((int)marNormal.target_value[0]);
            string itemName = propConfig.Name;
            Pmd.Show(playerName + "在远征活动中意外获得" + itemName + ",太幸运了！");
        }
        else if (marNormal.type == 13)
        {
            ModelConfigItem modelConfig = ConfigManager.GetConfig<ModelConfigItem>((int)marNormal.target_value[0]);
            string generalName = modelConfig.Name;
            string warForce = marNormal.target_value[1].ToString();
            Pmd.Show(playerName + "成功将武将[00FFFF]" + generalName + "[-]突破战斗力" + warForce + ",真霸气！");
        }
        else if (marNormal.type == 14)
        {
            ModelConfigItem modelConfig = ConfigManager.GetConfig<ModelConfigItem>((int)marNormal.target_value[0]);
            string generalName = modelConfig.Name;
            string artitle = marNormal.target_value[1].ToString();
            Pmd.Show(playerName + "成功将武将[00FFFF]" + generalName + "[-]的神器提升至" + artitle + ",实力大增！");
        }

    }

    /// <summary>
    /// Static entry point for other code. It finds the first loaded TownMainUIPanel2 and opens the
    /// menu for type, and does nothing when no such panel exists.
    /// </summary>
    public static void SetMenu(int type)
    {
        TownMainUIPanel2 ins = UnityEngine.Object.FindObjectOfType<TownMainUIPanel2>();
        if (ins != null)
        {
            ins.OpenBuildingMenu(type);
        }
    }

    /// <summary>
    /// The menu currently shown, or null when the last requested type matched no menu.
    /// </summary>
    private GameObject m_cur;
    /// <summary>
    /// Maps 0 to MenuDefault and other values, cast to EmBuildType, to their menus. An unmapped
    /// type yields null, which only hides the current menu. Requesting the menu already shown
    /// returns early, so its animation does not replay.
    /// </summary>
    private void OpenBuildingMenu(int menutype)
    {
        GameObject go = null;
        if (menutype == 0)
        {
            go = MenuDefault;
        }
        else
        {
            EmBuildType type = (EmBuildType)menutype;
            switch (type)
            {
                case EmBuildType.Bar:
                    go = MenuBar;
                    break;
                case EmBuildType.Camp:
                    go = MenuCamp;
                    break;
                case EmBuildType.FoodMaker:
                    go = MenuDrink;
                    break;
                case EmBuildType.GoldMaker:
                    go = MenuGold;
                    break;
                case EmBuildType.Mail:
                    go = MenuMail;
                    break;
                case EmBuildType.PvP:
                    go = MenuJingjiChang;
                    break;
                case EmBuildType.Strenth:
                    go = MenuTiejiangPu;
                    break;
                case EmBuildType.Wall:
                    go = MenuWall;
                    break;
                case EmBuildType.Castle:
                    go = MenuZhucheng;
                    break;
                case EmBuildType.Shop:
                    go = MenuShop;
                    break;
            }
        }

        if (go != null && m_cur == go)
        {
            return;
        }

        if (m_cur != null)
        {
            m_cur.SetActive(false);
        }

        m_cur = go;

        if (m_cur != null)
        {
            // MenuDefault is not activated here. PlayMenuItem first hides its children, so they
            // start invisible before animating in.
            if (m_cur != MenuDefault)
            {
                m_cur.SetActive(true);
            }
            StartCoroutine(PlayMenuItem());
        }
    }


    /// <summary>
    /// The experience needed for the next level, cached by GetMaxLv from its last successful
    /// lookup.
    /// </summary>
    private int m_maxexp;
    /// <summary>
    /// Refreshes the HUD every frame once RoleData is loaded. Negative energy is displayed as 0, so
    /// -3 with a maximum of 60 reads "0/60".
    /// </summary>
    internal void Update()
    {
        if (PlayerData.RoleData == null)
        {
            return;
        }

        LbGold.text = PlayerData.Gold.ToString();
        LbFood.text = PlayerData.Food.ToString();
        int val = PlayerData.RoleData.energy;
        if (val < 0)
        {
            val = 0;
        }
        LbEnergy.text = val + "/" + PlayerData.RoleData.energy_max;
        // The VIP label is always written as "0".
        LbVip.text = "0";
        LbIngot.text = PlayerData.Ingot.ToString();
        LbiLv.Text = PlayerData.Lv.ToString();
        // The bar fill is current Exp divided by the next level's Exp: 150 of 600 gives 0.25.
        SpExp.fillAmount = (float)PlayerData.Exp / (float)GetMaxLv(PlayerData.Lv);

        UpdateTaskTip();
        UpdateRedPoint();
    }

    /// <summary>
    /// Returns the Exp field of the config for lv + 1, or 0 when that config is absent.
    /// </summary>
    private int GetMaxLv(int lv)
    {
        LevelConfigItem level = ConfigManager.GetConfig<LevelConfigItem>(lv + 1);
        if (level != null)
        {
            m_maxexp = level.Exp;
            return m_maxexp;
        }

        return 0;
    }
    // 查看自己城堡
    internal void OnBackBtnClick(GameObject sender)
    {
        GameManager.LoadLevel(GameManager.TownTag);
    }



    /// <summary>
    /// Polls each frame until GameManager.GameReady, then fetches the managers before scheduling
    /// timed calls. CheckLinereward, due 1 s later, reads m_redPointManager. Both timers name their
    /// methods by string.
    /// </summary>
    protected override IEnumerator OnWaitStart()
    {
        while (!GameManager.GameReady)
        {
            yield return 1;
        }

        m_redPointManager = AppRoot.GetInstance<RedPointManager>();
        m_net = AppRoot.GetInstance<NetworkManager>();
        InvokeRepeating("CheckMarquee", 5, 3);
        Invoke("CheckLinereward", 1);
        ShowInTown();
        LbName.text = PlayerData.Name;
        // The avatar sprite name is built from the sex value, so 1 gives "role_1".
        SpPic.spriteName = "role_" + PlayerData.Sex;
        // Opening the default menu here also plays its child animation; the BuildingNode selection
        // is cleared afterwards.
        OpenBuildingMenu(0);
        BuildingNode.SetSelect(null);
    }

    /// <summary>
    /// Slid horizontally by OnMainBtnCheck through Ani.
    /// </summary>
    public GameObject Down;
    public UISprite SpExp;
    public GameObject TaskCon;
    public UISprite Taskshowtype;

    /// <summary>
    /// Waits one frame; for MenuDefault it deactivates the whole tree, then reactivates only the
    /// root, so the children start hidden. After another frame, each child is shown from scale
    /// zero, last child first. Each grows to 1 for the default menu or 0.8 for the others, spinning
    /// 720 degrees over 0.2 s.
    /// </summary>
    private IEnumerator PlayMenuItem()
    {
        yield return 1;
        if (m_cur == MenuDefault)
        {
            m_cur.SetActiveRecursively(false);
            m_cur.SetActive(true);
        }

        yield return 1;
        int count = m_cur.transform.childCount;
        float scaleBili = (m_cur == MenuDefault) ? 1f : 0.8f;
        for (int i = count - 1; i >= 0; i--)
        {
            Transform child = m_cur.transform.GetChild(i);
            child.gameObject.SetActiveRecursively(true);
            child.localScale = Vector3.zero;
            TweenScale.Begin(child.gameObject, 0.2f, new Vector3(scaleBili, scaleBili, 1f));
            TweenRotation.Begin(child.gameObject, 0.2f, new Vector3(0, 0, 720), Tweener.Method.Linear);
        }

    }

    private void ShowInTown()
    {
        Res.gameObject.SetActive(true);
    }

    /// <summary>
    /// Tweens tar along x or y, to min when ischeck is true and to max otherwise, over 0.4 s with
    /// EaseInOutBack. A null or inactive target is left alone.
    /// </summary>
    private void Ani(GameObject tar, bool ischeck, float min, float max, bool isx)
    {
        if (tar == null || !tar.activeInHierarchy)
        {
            return;
        }

        Vector3 tarPos = tar.transform.localPosition;
        if (ischeck)
        {
            if (isx)
            {
                tarPos.x = min;
            }
            else
            {
                tarPos.y = min;
            }
        }
        else
        {
            if (isx)
            {
                tarPos.x = max;
            }
            else
            {
                tarPos.y = max;
            }
        }
        TweenPosition tp = TweenPosition.Begin(tar, 0.4f, tarPos);
        tp.method = Tweener.Method.EaseInOutBack;
    }

    #region 主界面按钮点击消息
    internal void OnMainBtnCheck(UICheckbox box)
    {
        // A checked box rests at 0 degrees and slides Down to x 375. An unchecked box turns to -90
        // and slides Down to x 1230.
        box.transform.localEulerAngles = (box.isChecked) ? (new Vector3(0, 0, 0)) : (new Vector3(0, 0, -90));
        Ani(Down, box.isChecked, (375), (1230), true);
    }


    private void UpdateTaskTip()
    {
        Spr_task_RedPoint.enabled = LocalStoreData.SRedPoint.IsAnyTaskCompleted;
    }


    /// <summary>
    /// Looks up RedPointManager on every call rather than using the cached m_redPointManager.
    /// Icon_operator follows BoolHaveOperator independently of its red point.
    /// </summary>
    private void UpdateRedPoint()
    {
        RedPointManager redPoint = AppRoot.GetInstance<RedPointManager>();
        Spr_sign_RedPoint.enabled = redPoint.BoolSignRed;
        Spr_chat_RedPoint.enabled = redPoint.BoolChatRed;
        Spr_hero_RedPoint.enabled = redPoint.BoolCanWear;
        Spr_friend_RedPoint.enabled = redPoint.BoolFriendRed;
        Spr_operator_RedPoint.enabled = redPoint.BoolOperatorRed;
        Icon_operator.SetActive(redPoint.BoolHaveOperator);
    }

    #region 新UI界面

    internal void OnTaskBtnClick2(GameObject sender)
    {
        Gui.ShowInsUI<TaskPanel2>("taskui2", 100);
    }

    public void OnClickLineReward(GameObject sender)
    {
        Debug.Log("OnClickLineReward11");
        GameUIManager gameUiManager = AppRoot.GetInstance<GameUIManager>();
        gameUiManager.ShowLineRewardui();
    }

    private void OnGetBussinessInfoRes(BussinessInfoRes obj)
    {
    }

    /// <summary>
    /// Opens the panel only when PlayerData.LeijiSignInfo is loaded; otherwise the click only logs.
    /// </summary>
    public void OnClickLeijiSign(GameObject sender)
    {
        Debug.Log("打开累计签到");
        if (PlayerData.LeijiSignInfo != null)
        {
            GameUIManager gameUiManager = AppRoot.GetInstance<GameUIManager>();
            gameUiManager.ShowLeijisign(PlayerData.LeijiSignInfo);
        }
    }
    #endregion

    #endregion
}
