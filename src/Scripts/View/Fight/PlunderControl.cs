/*
 * Team-selection pop-up shown before a battle. Show waits for the game and hero data to load, then
 * fills the upper grid with the heroes from PlayerData.GetAllRedHeros, sorted by level. Clicking a
 * hero copies it into the lower team grid, up to five; clicking either copy removes it. Each
 * change adjusts NumTeamPower and plays a short flying-icon effect. One of three ShowData
 * overloads sets the mode (revenge, PvP search or normal), and DoAttack gathers the team and
 * starts the matching battle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameData;
using UnityEngine;

public class PlunderControl : PopUIPanel, INetReciver
{
    public UILabel Lab_pay;

    public UIGrid m_heroGrid;

    public UIGrid Grid_wujiang;

    public GameObject Prefab_wujiang;

    public GameObject Prefab_downwujiang;
    public UICheckbox CameraCheck;
    public UILabel Zhandouli;
    public UISprite EffectIcon;
    /// <summary>
    /// m_pos1 and m_pos2 are the source icon and target object of the next flying-icon effect;
    /// click handlers set them before calling EffectClickHero.
    /// </summary>
    private UISprite m_pos1;
    private GameObject m_pos2;
    private NetworkManager m_net;

    internal enum EffectType
    {
        Shang,
        Xia,
    }

    /// <summary>
    /// The setter also rewrites the power label, so the += and -= in the add and remove handlers
    /// keep the display current.
    /// </summary>
    public int NumTeamPower { get { return m_pw; } 
        set 
        {
            m_pw = value;
            Zhandouli.text = m_pw.ToString();
        } 
    }

    /// <summary>
    /// Rebuilt by DoAttack and read again by OnGetRevengeInfo when the revenge fetch completes.
    /// </summary>
    private readonly List<RedHeroData> m_hero = new List<RedHeroData>(); 
   

    SerData.BurningBattleInfo burningBattleInfo;
    public GameObject BG;
    private GameObject BaseUI;
    int m_pw;
    internal override void Awake()
    {
        base.Awake();
        m_net = AppRoot.GetInstance<NetworkManager>();
        // These lookups replace any grid references assigned in the inspector, so the child paths
        // must exist in the prefab.
        m_heroGrid = ObjectHelp.GetChildComponent<UIGrid>(gameObject, "obj/anim/Top/Panel1/grid");
        Grid_wujiang = ObjectHelp.GetChildComponent<UIGrid>(gameObject, "obj/anim/Panel2/grid");
    }

    private LogRevenge m_hate;
    private SerData.PvPSearchRes m_pvpdata;
    private EmPVPType m_pvpType;
    private EmBattleArgType m_typ;

    public void Show()
    {
        StartCoroutine(InitWujiangData());
    }

    /// <summary>
    /// Both grids are emptied so the next Show starts from a fresh hero list and an empty team. The
    /// panel passed to the PvP ShowData overload is reactivated before the base close restores
    /// camera, mask and layers.
    /// </summary>
    protected override void OnClose()
    {
        ClearChild(m_heroGrid.transform);
        ClearChild(Grid_wujiang.transform);
        if (GameManager.InTown)
        {
            ShowMainUI();
        }

        if (m_backgo != null)
        {
            m_backgo.SetActive(true);
        }
        
        base.OnClose();
    }

    private void ClearChild(Transform trs)
    {
        int count = trs.childCount;
        for (int i = count - 1; i >= 0; i--)
        {
            Destroy(trs.GetChild(i).gameObject);
        }
    }
    private IEnumerator InitWujiangData()
    {
        // Polls once per frame until GameManager.GameReady, then waits for the hero data before
        // reading it.
        while (!GameManager.GameReady)
        {
            yield return 1;
        }
        yield return StartCoroutine(PlayerData.WaitGetHero());
        var heros = PlayerData.GetAllRedHeros();
        ShowHeros(heros, m_heroGrid);
        
    }

    private void ShowHeros(IEnumerable<RedHeroData> heros, UIGrid ugd)
    {
        var sortHeros = new List<RedHeroData>();    // 在这里对武将进行排序
        foreach (RedHeroData redherodata in heros)
        {
            sortHeros.Add(redherodata);
        }
        // Sorts by battle level, highest first: levels 12, 30, 7 become 30, 12, 7. List.Sort is
        // not stable, so heroes with equal levels may appear in any order.
        sortHeros.Sort((x, y) =>
        {
            if (x.BattleData.Level > y.BattleData.Level)
            {
                return -1;
            }
            else if (x.BattleData.Level < y.BattleData.Level)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });

        foreach (RedHeroData hero in sortHeros)
        {
            AddHero(hero);
        }
        ugd.Reposition();
    }

    /// <summary>
    /// Always parents to m_heroGrid and wires the click to OnHeroSelectBtnClick on this panel;
    /// isSelect runs that handler immediately, as if the hero were clicked.
    /// </summary>
    private void AddHero(RedHeroData hero,bool isSelect = false)
    {
        GameObject go = (GameObject)Instantiate(Prefab_wujiang);
        go.transform.parent = m_heroGrid.transform;
        go.transform.localScale = new Vector3(0.97f,1f,1f);
        go.transform.localPosition = new Vector3(126.071f, -57.5f, -1f);
        m_heroGrid.Reposition();
        HeroControl hc = go.GetComponent<HeroControl>();
        hc.Data = hero;
        UIButtonMessage button = go.GetComponent<UIButtonMessage>();
        button.target = gameObject;
        button.functionName = "OnHeroSelectBtnClick";
        UIForwardEvents fe = go.GetComponent<UIForwardEvents>();
        fe.target = m_heroGrid.transform.parent.gameObject;
        if (isSelect)
        {
            OnHeroSelectBtnClick(go.gameObject);
        }
    }

    public void OnHeroSelectBtnClick(GameObject sender)
    {
        HeroControl hc = sender.GetComponent<HeroControl>();
        if (hc.Data == null || !hc.CanSelect)
        {
            return;
        }
        // An inactive selection frame means the hero is not in the team yet, so the click adds it;
        // an active frame means the click removes it.
        if (!hc.Frame.gameObject.activeSelf)
        {
            if (CanAddWujiang())
            {
                hc.Select(true);
                m_pos1 = hc.Spicon;
                AddToWujiangTeam(hc.Data);
            }
        }
        else
        {
            m_pos2 = sender.gameObject;
            RemoveHero(sender.GetComponent<HeroControl>());
        }
    }

    private bool CanAddWujiang()
    {
        int count = Grid_wujiang.transform.childCount;
        // Caps the team at five: with 4 slots filled the add goes ahead, and with 5 a warning word
        // is shown and nothing is added.
        if (count < 5)
        {
            return true;
        }
        else
        {
            GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
            ui.ShowWord("本方武将不能超过5个");
            return false;
        }
        
    }

    void AddToWujiangTeam(RedHeroData hero)
    {
        var go = (GameObject)Instantiate(Prefab_downwujiang);
        go.transform.parent = Grid_wujiang.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0f, 0f, -1f);
        Grid_wujiang.Reposition();
        HeroControl hc = go.GetComponent<HeroControl>();
        hc.Data = hero;
        UIButtonMessage button = go.GetComponent<UIButtonMessage>();
        button.target = gameObject;
        button.functionName = "OnHeroRemoveBtnClick";
        // Power is added here and subtracted in both remove paths. The effect flies from the upper
        // icon set in OnHeroSelectBtnClick to the new slot.
        NumTeamPower += hero.FightPower;
        m_pos2 = go.gameObject;
        EffectClickHero(m_pos1, m_pos2, EffectType.Shang);
    }

    void RemoveHero(HeroControl hero)
    {
        int count = Grid_wujiang.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform go = Grid_wujiang.transform.GetChild(i);
            HeroControl hc = go.GetComponent<HeroControl>();
            // Team slots are matched to the upper hero by GeneralID, and only the first match is
            // removed.
            if (hc.Data.BattleData.GeneralID == hero.Data.BattleData.GeneralID)
            {
                hero.Select(false);
                UISprite spr = ObjectHelp.GetChildComponent<UISprite>(hero.transform, "Frame/spicon");
                spr.color = new Color(1f, 1f, 1f, 1f);
                m_pos1 = ObjectHelp.GetChildComponent<UISprite>(go, "Frame/spicon");
                NumTeamPower -= hero.Data.FightPower;
                // The effect runs from the slot icon to m_pos2, which OnHeroSelectBtnClick set to
                // the clicked upper hero.
                EffectClickHero(m_pos1, m_pos2, EffectType.Xia);
                Destroy(go.gameObject);
                break;
            }
        }
        // Repositioning waits 0.1 seconds because Destroy only takes effect at the end of the
        // frame; an immediate Reposition would still lay out the removed slot.
        StartCoroutine(Sort(0.1f, Grid_wujiang));
    }

    private IEnumerator Sort(float waitTime, UIGrid ugd)
    {
        yield return new WaitForSeconds(waitTime);
        ugd.Reposition();
    }

    /// <summary>
    /// Called from a team slot. It finds the upper-grid hero with the same GeneralID, deselects it
    /// and subtracts its power, then flies the slot icon back to it and destroys the slot.
    /// </summary>
    public void OnHeroRemoveBtnClick(GameObject sender)
    {
        m_pos1 = ObjectHelp.GetChildComponent<UISprite>(sender, "Frame/spicon");
        int count = m_heroGrid.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform go = m_heroGrid.transform.GetChild(i);
            HeroControl hc = go.GetComponent<HeroControl>();
            if (hc.Data.BattleData.GeneralID == sender.GetComponent<HeroControl>().Data.BattleData.GeneralID)
            {
                NumTeamPower -= hc.Data.FightPower;
                hc.Select(false);
                UISprite spr = ObjectHelp.GetChildComponent<UISprite>(go, "Frame/spicon");
                spr.color = new Color(1f, 1f, 1f, 1f);
                m_pos2 = go.gameObject;
                break;
            }
        }
        EffectClickHero(m_pos1, m_pos2, EffectType.Xia);
        Destroy(sender.gameObject);
        StartCoroutine(Sort(0.1f, Grid_wujiang));
    }

    private void EffectClickHero(UISprite p1, GameObject p2 ,EffectType et)
    {
        // Cancelling a pending Miss stops an earlier effect's timer from hiding this one early.
        if (IsInvoking("Miss"))
        {
            CancelInvoke("Miss");
        }
        
        // Round-trips through screen space with depth set to zero, then places EffectIcon there
        // with the source icon's sprite.
        Vector3 screePos = Camera.main.WorldToScreenPoint(p1.transform.position);
        screePos.z = 0f;
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(screePos);
        EffectIcon.transform.position = worldPos;
        EffectIcon.spriteName = p1.spriteName;
        // When adding, the icon is fully opaque; when removing, its alpha is 0.4. It then springs
        // toward p2, and Miss hides it 0.2 seconds later.
        switch (et)
        {
            case EffectType.Shang:
                EffectIcon.color = new Color(1f, 1f, 1f, 1f);
                break;
            case EffectType.Xia:
                EffectIcon.color = new Color(1f, 1f, 1f, 0.4f);
                break;
        }
        SpringPosition.Begin(EffectIcon.gameObject, p2.transform.position, 30f);
        Invoke("Miss",0.2f);
    }

    internal void Miss()
    {
        EffectIcon.color = new Color(1f, 1f, 1f, 0f);
    }

    public void OnAtkBtnClick(GameObject sender)
    {
        int count = Grid_wujiang.transform.childCount;
        if (count > 0)
        {
            // A partly filled team asks for confirmation only when more than four heroes are
            // listed above. For example, 3 in the team with 8 listed asks first, while 3 with 3
            // listed attacks at once.
            if (count != 5)
            {
                if (m_heroGrid.transform.childCount > 4)
                {
                    AppRoot.GetInstance<GameUIManager>().ShowConfirm("武将未上5位是否确认", DoAttack, Cancel);
                    return;
                }
            }
            DoAttack();
        }
        else
        {
            AppRoot.GetInstance<GameUIManager>().ShowWord("请上阵武将");
        }
    }

    private void Cancel()
    {

    }

    private GameObject m_backgo;
    public void ShowData(SerData.PvPSearchRes data, EmPVPType type, GameObject backgo = null)
    {
        m_hate = null;
        m_pvpdata = data;
        m_pvpType = type;
        m_backgo = backgo;
        Show();
    }

    /// <summary>
    /// Only m_hate and the mode are set; m_pvpdata keeps any earlier value, which DoAttack ignores
    /// because it checks m_hate first.
    /// </summary>
    public void ShowData(LogRevenge hate)
    {
        m_hate = hate;
        m_pvpType = EmPVPType.Revenge;
        Show();
    }

    private string m_type;
    private string m_star;
    private string m_bgName;
    private string m_mapid;

    /// <summary>
    /// Clears the revenge and PvP data so DoAttack takes the normal branch, and keeps the stage
    /// strings for CreatePiece.
    /// </summary>
    public void ShowData(string type,string star,string bgName ,int energy,string mapid,int besttime,bool dialybattle = false)
    {
        m_hate = null;
        m_pvpdata = null;
        m_pvpType = EmPVPType.Normal;
        m_type = type;
        m_mapid = mapid;
        m_star = star;
        m_bgName = bgName;
        Show();
    }

    /// <summary>
    /// Revenge, Friend and Normal close the panel and restore the main UI in town. Any other mode
    /// stays open and shows the war rules with the PvP search cost.
    /// </summary>
    public void OnColseClick(GameObject sender)
    {
        switch (m_pvpType)
        {
            case EmPVPType.Revenge:
                Close();
                if (GameManager.InTown)
                {
                    ShowMainUI();
                }
                break;
            case EmPVPType.Friend:
                Close();
                if (GameManager.InTown)
                {
                    ShowMainUI();
                }
                break;
            case EmPVPType.Normal:
                Close();
                if (GameManager.InTown)
                {
                    Gui.ShowMainUI();
                }
                break;
            default:
                GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
                PlayerCost pc = CostGenHelp.GetPvPSearchCost();
                ui.ShowWarRule(pc);
                break;
        }
    }

    /// <summary>
    /// Picks the battle from what ShowData stored, checking revenge first, then PvP search data,
    /// then normal mode. In each branch, slots with no BattleData or a GeneralID of 0 are left out
    /// of m_hero.
    /// </summary>
    void DoAttack()
    {
        var manager = AppRoot.GetInstance<GameManager>();
        m_hero.Clear();
        if (m_hate != null)
        {
            manager.ShowCloud();
            NetworkManager net = AppRoot.GetInstance<NetworkManager>();
            int count = Grid_wujiang.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                Transform go = Grid_wujiang.transform.GetChild(i);
                HeroControl hc = go.GetComponent<HeroControl>();
                if (hc.Data.BattleData == null || hc.Data.BattleData.GeneralID == 0)
                {
                    continue;
                }
                m_hero.Add(hc.Data);
            }
            // The revenge battle is built in OnGetRevengeInfo once the fetch returns; the panel
            // stays active until then.
            StartCoroutine(
                net.GetRevenge(m_hate.uid, m_hate.id, OnGetRevengeInfo));
        }
        else if (m_pvpdata != null)
        {
            manager.ShowCloud();

            BattleManager battleMgr = AppRoot.GetInstance<BattleManager>();
            
            int count = Grid_wujiang.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                Transform go = Grid_wujiang.transform.GetChild(i);
                HeroControl hc = go.GetComponent<HeroControl>();
                if (hc.Data.BattleData == null || hc.Data.BattleData.GeneralID == 0)
                {
                    continue;
                }
                m_hero.Add(hc.Data);
            }
            battleMgr.CreatePvPBattle(m_pvpdata, m_hero, m_pvpType);
            gameObject.SetActive(false);
        }
        else if (m_pvpType == EmPVPType.Normal)
        {
            int count = Grid_wujiang.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                Transform go = Grid_wujiang.transform.GetChild(i);
                HeroControl hc = go.GetComponent<HeroControl>();
                if (hc.Data.BattleData == null || hc.Data.BattleData.GeneralID == 0)
                {
                    continue;
                }
                m_hero.Add(hc.Data);
            }
            gameObject.SetActive(false);
            BattleManager battleMgr = AppRoot.GetInstance<BattleManager>();
            battleMgr.CreatePiece(m_type, m_star, m_bgName, 0, m_mapid, 0, m_hero);
        }
    }

    private void OnGetRevengeInfo(SerData.PvPSearchRes obj)
    {
        BattleManager battleMgr = AppRoot.GetInstance<BattleManager>();
        battleMgr.CreatePvPBattle(obj, m_hero,EmPVPType.Revenge);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the cloud shown by DoAttack. It then reads the response state as an ErrorMsg name,
    /// looks up the localized message and shows it in a confirm dialog.
    /// </summary>
    public void OnNetRevierError(GameResponseBase response)
    {
        var mgr = AppRoot.GetInstance<GameManager>();
        mgr.HideCloud();
        LocalizationManager local = AppRoot.GetInstance<LocalizationManager>();
        GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
        string word = local.ErrorData.Get(((ErrorMsg)response.state).ToString());
        ui.ShowConfirm(word, OnYes);
    }

    private void OnCheckCameShow()
    {
        PlayerData.IsActiveBigSkillCam = CameraCheck.isChecked;
    }

    /// <summary>
    /// 确认
    /// </summary>
    private void OnYes()
    {
    }
}
