/*
 * Sets up the battle panel for each arg type. After data loads, it toggles the change button,
 * resource area, item counter and pause button, fills names and the boss, gold and food bars, and
 * lays out unit and hero cards. In PVE battles whose ChildID is above the stored current level,
 * m_fpos counts successful placements. For two listed child IDs, that count restricts the allowed
 * cells and moves a drag hint. Each frame, with AutoSkill on in a started battle and no skill
 * running, the first hero with full rage and a ready AI casts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleUIPanel : BattleInUIPanel

{
    public GameObject ChangeBtn;

    public UILabel Leftname;
    public UILabel Leftlv;
    public UISprite Changlong;
    public UILabel Rightlv;
    public UILabel Rightname;

    public GameObject GoItemCount;

    public GameObject LeftTopUI;

    public GameObject RightTopUI;

    public GameObject UpUI;

    public GameObject Dialog;

    public GameObject Point;

    public GameObject StartPos;

    public GameObject PauseBtn;
    //记录在第几个位置
    int m_fpos = 0;
    /// <summary>
    /// Drag hint created by ShowTutorialTb2 or ShowTutorialTb3, and used later only for the same
    /// two child IDs.
    /// </summary>
    private BattleDragPointHelp m_draghelp;

    public ENameConfig FirstName;
    public ENameConfig SecondName;
    public GameObject ResRoot;
    /// <summary>
    /// 防守方资源ui组件列表
    /// </summary>
    public List<BattleResControl> LeftResControls;

    /// <summary>
    /// 进攻方资源UI组件列表
    /// </summary>
    public List<BattleResControl> RightResControls;

    internal override void Awake()
    {
        base.Awake();
        TimeGo.SetActive(false);
    }

    /// <summary>
    /// Hero list taken from the arg when the change button is clicked and passed to the change
    /// dialog.
    /// </summary>
    private List<GameData.RedHeroData> heros = new List<GameData.RedHeroData>();
    protected override void OnAddNodeSuccess()
    {
        //第一次添加
        m_fpos++;
        // m_fpos is raised for every successful placement before the arg check, so it counts drops
        // in every battle type. The rest applies only to PVE battles.
        PVEBattleArg arg = Field.Arg as PVEBattleArg;
        if (arg == null)
        {
            return;
        }
        // ChildID must be numeric; int.Parse throws otherwise.
        int childId = int.Parse(arg.ChildID);
        if (LocalStoreData.SLevel.CurLevel < childId)
        {
            var lastid = arg.ChildID.ToString();
            //如果是第二场战斗,添加两个武将到击杀名单,方便立即死掉
            if (m_fpos == 1 && arg.Heros.Count >= 2)
            {
                // After the first drop with at least two heroes, each listed ID narrows the grid
                // to the cell AllowPos accepts next and points the hint at slot 0. Other drops
                // unlock camera dragging and hide the hint for those IDs.
                if (lastid == "10110001")
                {
                    UI.Grid.SetGridEnableOnly(3, 1);
                    m_draghelp.ShowDragNodeToBattle(0, new Vector3(-6.5f, 0, -3.5f));
                }
                if (lastid == "10110002")
                {
                    UI.Grid.SetGridEnableOnly(2, 0);
                    m_draghelp.ShowDragNodeToBattle(0, new Vector3(-8, 0, 0));
                }
            }
            else
            {
                UnityEngine.Camera.main.GetComponent<CameraDrag>().Lock = false;
                if (lastid == "10110001" || lastid == "10110002")
                {
                    m_draghelp.HideDrag();
                }
            }
        }
    }

    /// <summary>
    /// Non-PVE battles and levels at or past ChildID accept every cell. For the two listed IDs,
    /// m_fpos 0 allows one cell, and m_fpos 1 with at least two heroes allows another. Later drops
    /// allow either cell before the start and any cell after it. For example, the first ID with
    /// m_fpos 0 accepts only x 4, z 1, while m_fpos 1 with fewer than two heroes falls through to
    /// true.
    /// </summary>
    public override bool AllowPos(int x, int z)
    {
        PVEBattleArg arg = Field.Arg as PVEBattleArg;
        if (arg == null)
        {
            return true;
        }
        int childId = int.Parse(arg.ChildID);
        //教学战斗,限制出牌位置
        if (LocalStoreData.SLevel.CurLevel < childId)
        {

            if (arg.ChildID.ToString() == "10110001")
            {
                if (m_fpos == 0)
                {
                    return x == 4 && z == 1;
                }
                if (m_fpos == 1 && arg.Heros.Count >= 2)
                {
                    return x == 3 && z == 1;
                }
                if (m_fpos > 1)
                {
                    if (Battle.GameStart)
                    {
                        return true;
                    }
                    return x == 3 && z == 1 || x == 4 && z == 1;
                }
                return true;
            }
            if (arg.ChildID.ToString() == "10110002")
            {
                if (m_fpos == 0)
                {
                    return x == 2 && z == 2;
                }
                if (m_fpos == 1 && arg.Heros.Count >= 2)
                {
                    return x == 2 && z == 0;
                }
                if (m_fpos > 1)
                {
                    if (Battle.GameStart)
                    {
                        return true;
                    }
                    return x == 2 && z == 2 || x == 2 && z == 0;
                }
                return true;
            }
            return true;
        }
        return true;
    }

    /// <summary>
    /// PVP shows the resource area except in friend battles, and shows the change button only for
    /// Normal against a uid other than robot_uid. PVENormal hides resources and shows the item
    /// counter; for the two IDs it destroys the pause button's collider so it stops taking clicks,
    /// then starts the matching hint. PVEBurning hides the change button, item counter and pause
    /// button. Unlisted types, including Tutorials, throw before ShowRoleInfo runs.
    /// </summary>
    protected override void OnInitDataComplete()
    {
        switch (Field.Arg.ArgType)
        {
            case EmBattleArgType.PVP:
                {
                    PVPBattleArg pvp = (PVPBattleArg)Field.Arg;
                    switch (pvp.PVPType)
                    {
                        case EmPVPType.Normal:
                            ShowChangeBtn(pvp.Uid != "robot_uid");
                            ResRoot.gameObject.SetActive(true);
                            GoItemCount.SetActive(false);
                            break;
                        case EmPVPType.Revenge:
                            ShowChangeBtn(false);
                            GoItemCount.SetActive(false);
                            ResRoot.gameObject.SetActive(true);
                            break;
                        case EmPVPType.Friend:
                            ShowChangeBtn(false);
                            GoItemCount.SetActive(false);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                break;
            case EmBattleArgType.PVENormal:
                ShowChangeBtn(false);
                ResRoot.gameObject.SetActive(false);
                GoItemCount.gameObject.SetActive(true);
                {
                    PVEBattleArg temp = (PVEBattleArg)Field.Arg;
                    int childId = int.Parse(temp.ChildID);
                    if (LocalStoreData.SLevel.CurLevel < childId)
                    {
                        string chidID = temp.ChildID.ToString();
                        if (chidID == "10110001")
                        {
                            //禁用交战按钮
                            GameObject.Destroy(PauseBtn.collider);
                            ShowTutorialTb2();
                        }
                        if(chidID == "10110002")
                        {
                            //禁用交战按钮
                            GameObject.Destroy(PauseBtn.collider);
                            ShowTutorialTb3();
                        }
                    }
                }
                break;
            case EmBattleArgType.PVESpecial:

                break;
            case EmBattleArgType.PVEBurning:
                {
                    ShowChangeBtn(false);
                    GoItemCount.SetActive(false);
                    PauseBtn.SetActive(false);
                }
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        ShowRoleInfo(Field.Arg);
    }

    private void ShowTutorialTb3()
    {
        // The enabled cell matches what AllowPos accepts for m_fpos 0 with this ID. The hint
        // starts at slot 1 with two or more heroes, else at slot 0.
        UI.Grid.SetGridEnableOnly(2, 2);
        m_draghelp = gameObject.AddComponent<BattleDragPointHelp>();
        int index = Field.Arg.Heros.Count < 2 ? 0 : 1;
        m_draghelp.ShowDragNodeToBattle(index, new Vector3(-8, 0, -7));
    }

    private void ShowTutorialTb2()
    {
        // Same setup as ShowTutorialTb3, but for the other listed ID and its first allowed cell, x
        // 4, z 1.
        UI.Grid.SetGridEnableOnly(4, 1);
        m_draghelp = gameObject.AddComponent<BattleDragPointHelp>();
        int index = Field.Arg.Heros.Count < 2 ? 0: 1;
        m_draghelp.ShowDragNodeToBattle(index, new Vector3(-5, 0, -3.5f));
    }
    /// <summary>
    /// 检查是否能够放技能了
    /// </summary>
    internal override void Update()
    {
        // At most one hero casts per frame: the loop returns after the first hero whose AI is
        // skillable, having played its card animation, notified the panel, cleared its rage and
        // disabled the HurtAction on the node's root. A full-rage hero with HP at or below zero
        // ends the scan for that frame.
        base.Update();
        if (AutoSkill && Battle.GameStart && !Field.IsSkilling)
        {
            foreach (UIRedHeroData item in RedHeroDatas)
            {
                if (item.BindNode != null && item.BindNode.Angry >= 100)
                {
                    if(item.BindNode == null || item.BindNode.Hp<=0)
                    {
                        return;
                    }
                    var ai = item.BindNode.GetComponentInChildren<AINormalHero>();
                    if (ai != null && ai.Skillable)
                    {
                        
                        item.SetAnim();
                        OnSkill();
                        item.ClearAngry();
                        ai.HandSkill();
                        HurtAction hurt = ai.transform.root.gameObject.GetComponent<HurtAction>();
                        hurt.enabled = false;
                        return;
                    }
                }
            }
        }
    }



    /// <summary>
    /// 显示双方信息
    /// </summary>
    /// <param name="defData"></param>
    private void ShowRoleInfo(IBattleArg defData)
    {
        Leftname.text = defData.AtkName;
        Leftlv.text = defData.AtkLv;
        // Attacker names of six or more characters widen the Changlong sprite's scale.
        if (defData.AtkName.Length >=6)
        {
            Changlong.transform.localScale = new Vector3(230, 38, 1);
        }
        
        Rightlv.text = defData.DefLv;
        // Boss bars use live node HP when the node exists; without a right boss, the right bar
        // falls back to the arg's Castal HP and MaxHp.
        BattleNode leftboss = Field.LeftBoss;
        BattleNode rightboss = Field.RightBoss;
        if (leftboss != null)
        {
            SetRes(leftboss.Hp, leftboss.HpMax, true, 0);
        }
        //如果是静态城池，第二个参数已经不是城池等级而是城池血量，
        if (rightboss != null)
        {
            SetRes(rightboss.Hp, rightboss.HpMax, false, 0);
        }else
        {
            SetRes((int)defData.Castal.HP, (int)defData.Castal.MaxHp, false, 0);
        }
        // Only PVP keeps the gold and food bars. The attacker's bars start empty and the
        // defender's full, matching the split that BattleUI.ShowPvPRes computes later.
        bool showPvPRes = false;
        switch (defData.ArgType)
        {
            case EmBattleArgType.PVP:
                showPvPRes = true;
                break;
            case EmBattleArgType.PVENormal:
                break;
            case EmBattleArgType.PVESpecial:
                break;
            case EmBattleArgType.PVEBurning:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        PVPBattleArg pvparg = Field.Arg as PVPBattleArg;
        if (showPvPRes)
        {
            SetRes(0, defData.Gold, true, 1);
            SetRes(0, defData.Food, true, 2);
            SetRes(defData.Gold, defData.Gold, false, 1);
            SetRes(defData.Food, defData.Food, false, 2);

            // Uids starting with robot_uid get a name joined from a random ID in each name config;
            // other opponents show the castle name.
            if (!pvparg.Uid.StartsWith("robot_uid"))
            {
                Rightname.text = defData.Castal.Name;
            }
            else
            {
                int fn = UnityEngine.Random.Range(0, FirstName.Datas.Count);
                int sn = UnityEngine.Random.Range(0, SecondName.Datas.Count);
                Rightname.text = FirstName.Datas[fn].ID.ToString() + SecondName.Datas[sn].ID.ToString();
            }
           
            
        }
        else
        {
            HideRes(false, 1);
            HideRes(false, 2);
            HideRes(true, 1);
            HideRes(true, 2);
            Rightname.text = "主城";
        }
    }

    /// <summary>
    /// Returns 0 when there is no control for that side and index.
    /// </summary>
    public override int GetRes(bool isleft, int restype)
    {
        BattleResControl control = GetControl(isleft, restype);
        if (control == null)
        {
            return 0;
        }
        return control.CurRes;
    }

    public override void SetRes(int value, bool isleft, int restype)
    {
        // Writes are dropped while this component is disabled.
        if (!enabled)
        {
            return;
        }
        BattleResControl control = GetControl(isleft, restype);
        if (control == null)
        {
            return;
        }
        control.SetValue(value);
    }

    /// <summary>
    /// 获取资源控件
    /// </summary>
    /// <param name="isleft"></param>
    /// <param name="restype"></param>
    /// <returns></returns>
    private BattleResControl GetControl(bool isleft, int restype)
    {
        // The side picks the list and restype indexes it. An index at or past the list length
        // yields null, which every caller treats as nothing to do.
        List<BattleResControl> controls = LeftResControls;
        if (!isleft)
        {
            controls = RightResControls;
        }
        return restype < controls.Count ? controls[restype] : null;
    }

    private void HideRes(bool isleft, int restype)
    {
        BattleResControl control = GetControl(isleft, restype);
        if (control == null)
        {
            return;
        }
        control.gameObject.SetActive(false);
    }

    private void SetRes(int value, int max, bool isleft, int restype)
    {
        BattleResControl control = GetControl(isleft, restype);
        if (control == null)
        {
            return;
        }
        // The maximum is set before the value, so the value is shown against the new maximum.
        control.SetMax(max);
        SetRes(value, isleft, restype);
    }

    protected override void InitBlackHeroControl()
    {
        List<GameData.BlackHeroData> lists = Data.BlackHeros;
        // Sorts the shared BlackHeros list in place by GeneralID. Cards are then filled in that
        // order, using only entries with a Count above zero and stopping when the slots run out.
        lists.Sort((x1, x2) =>
        {
            return x1.BattleData.GeneralID.CompareTo(x2.BattleData.GeneralID);
        });
        //布开黑卡
        int index = 0;
        foreach (GameData.BlackHeroData item in Data.BlackHeros)
        {
            if (item.BattleData.Count <= 0)
            {
                continue;
            }
            if (index >= BlackHeroDatas.Count)
            {
                break;
            }
            BlackHeroDatas[index].gameObject.SetActive(true);
            BlackHeroDatas[index].Data = item;
            index++;
        }
        BlackGrid.Reposition();
    }

    protected override void InitRedHeroControl()
    {
        // Own heroes fill slots from the front, then the employed hero is written into the last
        // slot.
        AddMyHeros();
        //备战英雄,雇佣英雄
        AddEmployHero();
        RedGrid.Reposition();
    }

    /// <summary>
    /// 添加从备战位置拖过来的英雄
    /// </summary>
    private void AddEmployHero()
    {
        var employ = Field.Arg.Employe;
        if (employ != null)
        {
            // The employed hero always takes the final slot, however many slots AddMyHeros used.
            int index = RedHeroDatas.Count - 1;
            RedHeroDatas[index].gameObject.SetActive(true);
            RedHeroDatas[index].Data = employ;
        }
    }

    /// <summary>
    /// 添加已经上场的历史英雄
    /// </summary>
    private void AddMyHeros()
    {
        var heros = Field.Arg.Heros;
        int index = 0;
        foreach (var item in heros)
        {
            // Null heroes are skipped without using a slot, and heroes beyond the slot count are
            // not shown.
            if (index >= RedHeroDatas.Count)
            {
                break;
            }
            if (item == null)
            {
                continue;
            }
            RedHeroDatas[index].gameObject.SetActive(true);
            RedHeroDatas[index].Data = item;
            index++;
        }
    }



    public override void ShowChangeBtn(bool tf)
    {
        ChangeBtn.gameObject.SetActive(tf);
    }

    internal void OnChangeBtnClick(GameObject sender)
    {
        // The cost is passed as a string, which BattleUIChange parses back to charge it, together
        // with the arg's heroes for the new search.
        var cost = CostGenHelp.GetPvPSearchCost();
        var money = cost.Gold.ToString();
        heros = Field.Arg.Heros;
        var sui = AppRoot.GetInstance<GameUIManager>();

        sui.ShowBattleChange(money,heros);

    }


    public override void HideTopUI()
    {
        LeftTopUI.SetActive(false);
        RightTopUI.SetActive(false);
        UpUI.SetActive(false);

    }
    public override void ShowTopUI()
    {
        LeftTopUI.SetActive(true);
        RightTopUI.SetActive(true);
        UpUI.SetActive(true);
    }
}
