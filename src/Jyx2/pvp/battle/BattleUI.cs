/*
 * Drives placement checks and the resource display for a battle. Each frame, once a panel exists,
 * it tests whether the dragged unit can land on the grid cell under it and shows or hides the grid
 * and the Kuang marker to match. It then pushes boss HP to the panel and, in started PVP battles,
 * the gold and food split. Drops go through AddNode, which converts hero data to battle node data
 * and hands it to BattleField. In synced battles, units placed before the start are tallied in
 * m_preuse and reported in StartBattle, while later ones are reported at once. The panel m_ui is
 * built lazily by WaitShowUI from the arg type, so most accessors need it to have finished.
 * BattleUIChange shows a gold cost and, on click, charges it and starts a new PVP search.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LingKingLib;

/// <summary>
/// 战斗UI界面
/// </summary>
public class BattleUI : MonoBehaviour
{

    #region 设置
    /// <summary>
    /// 框
    /// </summary>
    public BattleOperationPos Kuang;
    /// <summary>
    /// 格子
    /// </summary>
    public BattleGrid Grid;

    /// <summary>
    /// 自动放技能
    /// </summary>
    public SpecialBattleDel AutoDel;
    #endregion

    #region 基础变量

    private BattleField m_battle;
    /// <summary>
    /// 当前战斗
    /// </summary>
    protected BattleField Battle
    {
        // Looks up the BattleField on the same GameObject on first read and caches it, so later
        // reads skip the component search.
        get { return m_battle ?? (m_battle = GetComponent<BattleField>()); }
    }

    /// <summary>
    /// UI摄像机
    /// </summary>
    public Camera UICam;
    /// <summary>
    /// 场景摄像机
    /// </summary>
    public Camera MainCam;

    #endregion

#region UI显示控制

    /// <summary>
    /// 显示框
    /// </summary>
    /// <param name="position"></param>
    public void ShowKuang(Vector3 position)
    {
        // The marker is switched on here because HideKuang deactivates it whenever a drag check
        // fails.
        if (!Kuang.gameObject.activeInHierarchy)
        {
            Kuang.gameObject.SetActive(true);
        }
        // x is kept as given, while z is snapped: GetRow turns the world z into a row index and
        // GetRowPos turns that index back into the row's z, so any point inside a row lands on the
        // same line.
        float x = position.x;
        float z = BattleNode.GetRowPos(BattleNode.GetRow(position.z));
        Kuang.SetPos(new Vector3(x, 0, z));
    }
    /// <summary>
    /// 关闭框
    /// </summary>
    public void HideKuang()
    {
        Kuang.gameObject.SetActive(false);
    }

    protected void ShowGrid()
    {
        if (Grid != null)
        {
            // Once the game has started the grid is re-shown instead of shown from scratch.
            if(Battle.GameStart)
            {
                Grid.Reshow();
            }
            else
            {
                Grid.Show();
            }
            Grid.gameObject.SetActive(true);
        }
    }
    protected void HideGrid()
    {
        if (Grid != null)
        {
            Grid.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Last time value sent to the panel; SetTime forwards only values that differ from it.
    /// </summary>
    private int m_time;
    /// <summary>
    /// Boss and resource nodes are looked up by tag in UpdateRes and ShowPvPRes, and are cached
    /// once found so the lookup stops.
    /// </summary>
    private BattleNode m_leftboss;
    private BattleNode m_rightboss;

    private BattleNode m_rightres1;

    private BattleNode m_rightres2;

    /// <summary>
    /// Last gold and food values sent to the panel per side; ShowPvPRes calls SetResHP only when a
    /// newly computed value differs.
    /// </summary>
    private int m_mygold;
    private int m_myfood;
    private int m_enemygold;
    private int m_enemyfood;

    /// <summary>
    /// Panel created by WaitShowUI; it is null until then, and Update does nothing while it is
    /// missing.
    /// </summary>
    private BattleInUIPanel m_ui;

    /// <summary>
    /// 物理测试
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    protected bool PhysicTest(Vector3 pos)
    {
        // Shift binds tighter than OR, so this is the bit for Default combined with the bit for
        // InsPlayer1.
        int layerMask = 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("InsPlayer1");
        // Casts straight down from half a unit left and right of pos. A hit from either ray on
        // those layers means the spot is taken, so true requires both rays to miss.
        if (Physics.Raycast(pos + new Vector3(0.5f, 0, 0), Vector3.down, float.MaxValue, layerMask))
            return false;
        if (Physics.Raycast(pos - new Vector3(0.5f, 0, 0), Vector3.down, float.MaxValue, layerMask))
            return false;
        return true;
    }

    /// <summary>
    /// Result of the most recent drag check in UpdateDragShow; AddNode reads it to accept or reject
    /// a dragged drop.
    /// </summary>
    protected bool Allow { get; private set; }

    /// <summary>
    /// 更新拖拽显示
    /// </summary>
    private void UpdateDragShow()
    {
        if (m_ui.Draging && m_ui.DragGo != null)
        {
            GameObject o = m_ui.DragGo;
            ShowGrid();
            float xPos = Grid.GridPos.x;

            // Only rows 0 to 2 count, and the pointer must be inside the grid; anything else
            // rejects the drop and hides the marker.
            int sy = BattleNode.GetRow(o.transform.position.z);

            if (sy >= 0 && sy <= 2 && Grid.InGrid)
            {
                float z = BattleNode.GetRowPos(sy);
                Vector3 start = new Vector3(xPos, 10, z);
                // With a mid line in this row, the drop must lie left of the line plus half a
                // unit. For example, with the line at x 2, xPos 2.4 passes and 2.6 fails.
                if (m_lines.ContainsKey(sy))
                {
                    MidLineScript mid = m_lines[sy];
                    if (mid != null)
                    {
                        Allow = xPos < mid.transform.position.x + .5f;
                    }
                }
                // Later checks run only while earlier ones pass: first the panel's AllowPos for
                // the grid cell, then the physics test from height 10. The physics test runs only
                // once the game has started or when the drag began in the UI.
                if (Allow)
                {
                    Allow = m_ui.AllowPos(Grid.GridX, Grid.GridY);
                }
                if (Allow)
                {
                    if (Battle.GameStart || m_ui.DragFromUI)
                        Allow = PhysicTest(start);
                }
            }
            else
            {
                Allow = false;
            }
            if (Allow)
            {
                ShowKuang(o.transform.position);
            }
            else
            {
                HideKuang();
            }
            // The grid is given the final verdict and, when hero data is attached, the hero's AtkX
            // and AtkY so the attack area shows during the drag.
            Grid.SetEnable(Allow);
            if (m_ui.HeroData != null)
                Grid.SetAtkArea(m_ui.HeroData.AtkX, m_ui.HeroData.AtkY);
        }
        else
        {
            // With no drag in progress, the grid is hidden every frame.
            HideGrid();
        }
    }

    /// <summary>
    /// 放弃
    /// </summary>
    public void GiveUp()
    {
        Battle.GiveUp();
    }
    /// <summary>
    /// 备战位置
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool PosEmpty(Vector3 pos)
    {
        // Uses the grid's current x rather than pos.x, snaps z to its row and tests from 10 units
        // up. Rows outside 0 to 2 return false without any raycast.
        float xPos = Grid.GridPos.x;

        int sy = BattleNode.GetRow(pos.z);
        pos.x = xPos;
        pos.z = BattleNode.GetRowPos(sy);
        if (sy >= 0 && sy <= 2)
        {
            var test = PhysicTest(pos + new Vector3(0, 10, 0));
            return test;
        }
        return false;
    }

    /// <summary>
    /// 结束拖拽阶段
    /// </summary>
    /// <param name="data"></param>
    /// <param name="node"></param>
    /// <returns></returns>
    public bool TryAddDragNode(GameData.HeroData data, BattleNode node)
    {
        // Drag visuals are hidden before the add so they disappear whether or not the drop is
        // accepted.
        HideGrid();
        HideKuang();
        int row = BattleNode.GetRow(node.transform.position.z);
        return AddNode(data, node, row, true);
    }

    /// <summary>
    /// 拖放节点,不经过格子验证
    /// </summary>
    /// <param name="data"></param>
    /// <param name="node"></param>
    /// <returns></returns>
    public bool TryAddNode(GameData.HeroData data, BattleNode node)
    {
        // Unlike TryAddDragNode, this path ignores Allow, so only the row range is checked.
        int row = BattleNode.GetRow(node.transform.position.z);
        return AddNode(data, node, row, false);
    }
    /// <summary>
    /// 将节点加入到备战区域
    /// </summary>
    /// <param name="data"></param>
    /// <param name="node"></param>
    /// <param name="row"></param>
    /// <param name="isdrag"></param>
    /// <returns></returns>
    private bool AddNode(GameData.HeroData data, BattleNode node, int row, bool isdrag)
    {
        // Rows outside 0 to 2 are refused before any data conversion or network call.
        if (row < 0 || row > 2)
        {
            return false;
        }
        // Reads as (isdrag && Allow) || !isdrag: dragged nodes need the last drag check to have
        // passed, and other nodes always continue.
        if (isdrag && Allow || !isdrag)
        {
            var battleData = GetBattleNodeData(data);

            // Before the start, a dragged node is moved onto the grid's snapped position instead
            // of staying where it was released.
            if (isdrag && !Battle.GameStart)
            {
                if (Grid != null)
                {
                    node.transform.position = Grid.GridPos;
                }
            }

            // Only synced battles and units with a HeroType other than 0 are counted. Before the
            // start, m_preuse tallies placements per CfgID; dropping one unit twice stores 2,
            // which StartBattle reports. After the start and before game over, each placement is
            // reported at once and the local card count drops by one.
            if (Battle.Arg.NeedSync && battleData.HeroType != 0)
            {
                int curId = System.Convert.ToInt32(battleData.CfgID);
                if (!Battle.GameStart)
                {
                    if (m_preuse.ContainsKey(curId))
                    {
                        m_preuse[curId]++;
                    }
                    else
                    {
                        m_preuse.Add(curId, 1);
                    }
                }
                else if(!Battle.GameOver)
                {
                    var service = AppRoot.GetInstance<NetworkManager>();
                    StartCoroutine(service.UseUnit(curId, 1, OnUseHero));
                    GameData.BlackHeroData useheroinfo = PlayerData.GetBlackHero(curId);
                    GameData.BlackHeroBattleData ubdata = useheroinfo.BattleData;
                    ubdata.Count -= 1;//减去卡牌使用数量
                }
            }
            node.collider.enabled = true;
            
            //如果是从备战区往战场上拖动的则设置血量属性，否则使用默认属性
            Battle.AddGenHeroNode(battleData, row, node, isdrag);

            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取武将数据转换为战斗武将数据
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private BattleNodeData GetBattleNodeData(GameData.HeroData data)
    {
        // Non-hero data and the PVP, PVENormal and Tutorials types convert directly. The two
        // special PVE types start from the hero's HpMax and an SP of 0, then take HP and SP stored
        // under the GeneralID string when an entry exists. Any other type throws.
        BattleNodeData battleData;
        if (data.IsHero)
        {
            // The cast relies on IsHero being true only for RedHeroData.
            GameData.RedHeroData rdata = (GameData.RedHeroData)data;

            TssSdtInt hp = rdata.BattleData.HpMax;
            int sp = 0;
            switch (Battle.Arg.ArgType)
            {
                case EmBattleArgType.PVP:
                case EmBattleArgType.PVENormal:
                case EmBattleArgType.Tutorials:
                    battleData = BattleNodeGenerater.GetDataFrom(data);
                    break;
                case EmBattleArgType.PVESpecial:
                    var battle = (PVESpecialBattleArg)Battle.Arg;
                    {
                        string sID = rdata.BattleData.GeneralID.ToString();
                        if (battle.CurData != null && battle.CurData.infos != null&&battle.CurData.infos.ContainsKey(sID))
                        {
                            var pveSpecialBattleData = battle.CurData.infos[sID];
                            hp = (int)pveSpecialBattleData.hp;
                            sp = pveSpecialBattleData.sp;
                        }
                    }
                    battleData = BattleNodeGenerater.GetDataFrom(rdata, hp, sp);
                    break;
                case EmBattleArgType.PVEBurning:
                    var pveBurningArg = (PVEBurningArg)Battle.Arg;
                    {
                        string sID = rdata.BattleData.GeneralID.ToString();
                        if (pveBurningArg.CurData != null && pveBurningArg.CurData.selfInfo != null&&pveBurningArg.CurData.selfInfo.ContainsKey(sID))
                        {
                            var pveInfo = pveBurningArg.CurData.selfInfo[sID];
                            hp = (int)pveInfo.hp;
                            sp = (int)pveInfo.sp;
                        }
                    }
                    battleData = BattleNodeGenerater.GetDataFrom(rdata, hp, sp);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
        else
        {
            battleData = BattleNodeGenerater.GetDataFrom(data);
        }
        return battleData;
    }

    /// <summary>
    /// 使用英雄回调
    /// </summary>
    /// <param name="obj"></param>
    private void OnUseHero(GameResponseBase obj)
    {
    }
    /// <summary>
    /// 交换位置
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    public void ExchangeNode(GameObject from, GameObject to)
    {
        // Positions can only be swapped during preparation; once the game starts, both overloads
        // ignore the call.
        if (Battle.GameStart)
        {
            return;
        }
        Vector3 temp = from.transform.position;
        from.transform.position = to.transform.position;
        to.transform.position = temp;
    }
    /// <summary>
    /// 交换位置
    /// </summary>
    /// <param name="from"></param>
    /// <param name="wpos"></param>
    public void ExchangeNode(GameObject from, Vector3 wpos)
    {
        if (Battle.GameStart)
        {
            return;
        }
        from.transform.position = wpos;
    }

    public void StartBattle()
    {
        // Clears preparation, then sends one UseUnit request per CfgID with its tallied count and
        // subtracts that count from the local card data.
        Battle.ClearPrepare();

        foreach (var pair in m_preuse)
        {
            var service = AppRoot.GetInstance<NetworkManager>();
            StartCoroutine(service.UseUnit(pair.Key, pair.Value, OnUseHero));
            GameData.BlackHeroData useheroinfo = PlayerData.GetBlackHero(pair.Key);
            GameData.BlackHeroBattleData ubdata = useheroinfo.BattleData;
            ubdata.Count -= pair.Value;//减去卡牌使用数量
        }
    }

    /// <summary>
    /// Pre-start placement counts per CfgID, filled by AddNode and read by StartBattle.
    /// </summary>
    private readonly Dictionary<int,int> m_preuse = new Dictionary<int, int>(); 

    /// <summary>
    /// Mid lines per row, gathered once in Awake; Dictionary.Add throws if two child lines report
    /// the same Row.
    /// </summary>
    private readonly Dictionary<int, MidLineScript> m_lines = new Dictionary<int, MidLineScript>(); 

    internal void Awake()
    {
        var lines = GetComponentsInChildren<MidLineScript>();
        foreach (MidLineScript line in lines)
        {
            m_lines.Add(line.Row,line);
        }
    }

    internal void Update()
    {
        // The Unity null check also treats a destroyed panel as missing; both update steps read or
        // write the panel.
        if (!m_ui)
        {
            return;
        }
        UpdateDragShow();
        UpdateRes();
    }
    internal void OnDestroy()
    {
    }

    public void SetTime(int time, bool isgame)
    {
        // Only changed values are stored and forwarded, so calling this every frame with the same
        // time costs one comparison.
        if (m_time != time)
        {
            m_time = time;
            if (m_ui != null)
            {
                m_ui.SetTime(m_time, isgame);
            }
        }
    }

    private void UpdateRes()
    {
        // Left boss HP is sent every frame, as 0 while the node is missing. Right boss HP is sent
        // only once its node is found, and PVP gold and food only after the game starts.
        if (m_leftboss == null)
        {
            m_leftboss = Battle.GetStaticNode(BattleField.TagLeftBoss);
        }
        int value = 0;
        if (m_leftboss != null)
        {
            value = m_leftboss.Hp;
        }
        SetResHP(value, true, 0);

        if (m_rightboss == null)
        {
            m_rightboss = Battle.GetStaticNode(BattleField.TagRightBoss);

        }
        if (m_rightboss != null)
        {
            value = m_rightboss.Hp;
            SetResHP(value,false, 0);
            //pvp显示两种资源
            if (Battle.GameStart && Battle.Arg is PVPBattleArg)
            {
                ShowPvPRes();
            }
        }
    }

    private void ShowPvPRes()
    {
        // The enemy share is the resource node's HP fraction of the battle total, and the player
        // holds the rest. For example, Gold 1000 with the node at 300 of 1200 HP gives the enemy
        // 250 and the player 750. Values are truncated to int.
        int maxValue = Battle.Arg.Gold;
        if(m_rightres2 == null)
        {
            m_rightres2 = Battle.GetStaticNode(BattleField.TagRightRes2);
        }
        if (m_rightres2 != null)
        {
            maxValue = (int)((float)m_rightres2.Hp / (float)m_rightres2.HpMax * maxValue);
            if (m_enemygold != maxValue)
            {
                SetResHP(maxValue, false, 1);
                m_enemygold = maxValue;
            }
            int my = Battle.Arg.Gold - maxValue;
            if (m_mygold != my)
            {
                SetResHP(my, true, 1);
                m_mygold = my;
            }
        }

        // Food uses the same split as gold, but through the first right-side resource node.
        maxValue = Battle.Arg.Food;
        if (m_rightres1 == null)
        {
            m_rightres1 = Battle.GetStaticNode(BattleField.TagRightRes1);
        }
        if (m_rightres1 != null)
        {
            maxValue = (int)((float)m_rightres1.Hp / (float)m_rightres1.HpMax * maxValue);
            if (m_enemyfood != maxValue)
            {
                SetResHP(maxValue, false, 2);
                m_enemyfood = maxValue;
            }
            int my = Battle.Arg.Food - maxValue;
            if (m_myfood != my)
            {
                SetResHP(my, true, 2);
                m_myfood = my;
            }
        }
    }

    /// <summary>
    /// 设置左右两边的值
    /// </summary>
    /// <param name="value"></param>
    /// <param name="isleft"></param>
    public void SetResHP(int value, bool isleft, int restype)
    {
        // In this code restype 0 is boss HP, 1 is gold and 2 is food.
        m_ui.SetRes(value, isleft, restype);
    }

    public int GetResHP(bool isleft, int restype)
    {
        return m_ui.GetRes(isleft, restype);
    }

    public void ShowUI()
    {
        // After game over nothing is shown. Otherwise the panel is built in a coroutine, so m_ui
        // can still be null right after this returns.
        if (Battle.GameOver)
        {
            return;
        }
        StartCoroutine(WaitShowUI());
    }

    public void HideUI()
    {
        if (m_ui != null)
        {
            m_ui.gameObject.SetActive(false);
        }
    }

    protected IEnumerator WaitShowUI()
    {
        // The panel is built only on the first call. The arg type picks the UI name (PVEBurning
        // reuses the PVP one), and the coroutine waits for GameUIManager before taking the panel.
        // Unknown types throw. Every call then reactivates the panel and re-inits it with the
        // battle.
        if (m_ui == null)
        {
            var sui = AppRoot.GetInstance<GameUIManager>();
            switch (Battle.Arg.ArgType)
            {
                case EmBattleArgType.PVP:
                case EmBattleArgType.PVENormal:
                    {
                        SUIContainer<BattleUIPanel> ui = new SUIContainer<BattleUIPanel>("battleui", -10);
                        yield return StartCoroutine(sui.ShowUI(ui, null, null));
                        m_ui = ui.GetPanel();
                    }
                    break;
                case EmBattleArgType.PVESpecial:
                    {
                        SUIContainer<BattleUIPanel> ui = new SUIContainer<BattleUIPanel>("battlespeicalui", -10);
                        yield return StartCoroutine(sui.ShowUI(ui, null, null));
                        m_ui = ui.GetPanel();
                    }
                    break;
                case EmBattleArgType.Tutorials:
                    {
                        SUIContainer<TutorialsBattleUIPanel> ui = new SUIContainer<TutorialsBattleUIPanel>("battletorui", -10);
                        yield return StartCoroutine(sui.ShowUI(ui, null, null));
                        m_ui = ui.GetPanel();
                    }
                    break;
                case EmBattleArgType.PVEBurning:
                    {
                        SUIContainer<BattleUIPanel> ui = new SUIContainer<BattleUIPanel>("battleui", -10);
                        yield return StartCoroutine(sui.ShowUI(ui, null, null));
                        m_ui = ui.GetPanel();
                    }

                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        if (m_ui != null)
        {
            m_ui.gameObject.SetActive(true);
            m_ui.Init(Battle);
        }
    }
    /// <summary>
    /// 隐藏更换武将的按钮
    /// </summary>
    public void HideChangeBtn()
    {
        // This and the following accessors use the panel directly, so WaitShowUI must have created
        // it first.
        m_ui.ShowChangeBtn(false);
    }
    /// <summary>
    /// 雇佣武将数量
    /// </summary>
    /// <returns></returns>
    public EmployUse GetEmploy()
    {
        return m_ui.Employs;
    }
    /// <summary>
    /// pve从组队界面拉进的英雄
    /// </summary>
    /// <returns></returns>
    public List<SpecialHeroData> GetHeros()
    {
        return m_ui.Heros;
    }

    public int GetPay()
    {
        return m_ui.Pay;
    }

    public Vector3 GetLbitemPos()
    {
        return m_ui.GetLbitemPos();
    }

    public void AddItemCount()
    {
        m_ui.ItemCount++;
    }

    public bool CanOperate()
    {
        return m_ui.CanOperate();
    }

    public IEnumerator SetUncontrol()
    {
        // The panel is activated first, then this coroutine waits until the panel's control-pad
        // disable routine has finished.
        m_ui.gameObject.SetActive(true);
        yield return StartCoroutine(m_ui.SetControlPadDisable());
    }
#endregion
}

/// <summary>
/// Confirms a paid re-search. Show stores the displayed cost and hero list. BtnClick charges that
/// gold, asks BattleManager for a new PVP search with the heroes, and turns off the sender's
/// collider so the button stops taking clicks.
/// </summary>
public class BattleUIChange:SUIMaskPanel
{
    public UILabel Money;

    private int m_gold;

    private List<GameData.RedHeroData> Hero = new List<GameData.RedHeroData>();


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Show(string money,List<GameData.RedHeroData> heros)
    {
        Money.text = money.ToString();
        // The money text is parsed back for the charge; non-numeric text makes int.Parse throw a
        // FormatException.
        m_gold = int.Parse(money);
        Hero = heros;
    }

    public void BtnClick(GameObject sender)
    {
        PlayerCost cost = new PlayerCost();
        cost.Gold = m_gold;
        PlayerData.Cost(cost);
        BattleManager battle = AppRoot.GetInstance<BattleManager>();
        battle.SearchPvP(Hero);
        sender.collider.enabled = false;
    }

}
