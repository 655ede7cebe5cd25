/*
 * Runs a popup where the player picks up to five heroes into a lineup and then starts a burning
 * PvE battle. Show stores the battle info and the UI to restore on close, loads the saved team,
 * and starts InitWujiangData. That coroutine waits for the game and the hero data, fills the top
 * grid, and applies hp and sp from BattleManager.BurningInfo. Selecting a top-grid row adds a copy
 * to the bottom grid and adds its fight power to NumTeamPower; deselecting it or clicking the copy
 * removes it again. m_pos1 and m_pos2 carry the start sprite and target object of the flying-icon
 * effect between handlers.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using GameData;
using SerData;
using UnityEngine;

#endregion

public class BcTeamMapPanel : PopUIPanel
{
    #region EmType enum

    private enum EmType
    {
        Easy = 1,
        Normal = 2,
        Hard = 3
    }

    #endregion

    #region EffectType enum

    internal enum EffectType
    {
        Shang,
        Xia
    }

    #endregion

    private readonly Dictionary<string, SpecialBattleDefData> m_cache = new Dictionary<string, SpecialBattleDefData>();
    private SerData.BurningInfo m_info;
    /// <summary>
    /// Counted in ShowHeros and read by OnAtkBtnClick to decide whether a short lineup needs
    /// confirmation.
    /// </summary>
    private int lifeCount;
    public UILabel Lab_pay;

    private bool m_needatk;
    private UISprite m_pos1;
    private GameObject m_pos2;
    private int m_pw;
    private NetworkManager m_net;
    private EmType m_type = EmType.Easy;
    private BurningBattleInfo burningBattleInfo;
    private GameObject BaseUI;
    public UICheckbox CameraCheck;
    public UIGrid m_heroGrid;
    public UIGrid Grid_wujiang;
    public GameObject Prefab_wujiang;
    public GameObject Prefab_downwujiang;
    public UISprite EffectIcon;
    private List<int> m_team;

    /// <summary>
    /// The setter also writes the label, so the += and -= calls in the add and remove paths keep
    /// the displayed power in sync.
    /// </summary>
    public int NumTeamPower
    {
        get
        {
            return m_pw;
        }
        set
        {
            m_pw = value;
            Lab_pay.text = m_pw.ToString();
        }
    }

    internal override void Awake()
    {
        base.Awake();
        m_net = AppRoot.GetInstance<NetworkManager>();
        // Both grids are looked up by child path here, replacing any values assigned in the
        // inspector.
        m_heroGrid = ObjectHelp.GetChildComponent<UIGrid>(gameObject, "obj/anim/Top/Panel1/grid");
        Grid_wujiang = ObjectHelp.GetChildComponent<UIGrid>(gameObject, "obj/anim/Panel2/grid");
    }

    public void Show(BurningBattleInfo bbi, GameObject obj)
    {
        burningBattleInfo = bbi;
        BaseUI = obj;
        m_team = LocalStoreData.STeam.GetBurningTeam();
        // Alpha 0 hides the effect icon until EffectClickHero shows it.
        EffectIcon.color = new Color(1, 1, 1, 0);
        // Shows the stored camera setting; OnCheckCameShow writes the checkbox state back.
        CameraCheck.isChecked = PlayerData.IsActiveBigSkillCam;
        StartCoroutine(InitWujiangData());
    }

    /// <summary>
    /// Destroys every row in both grids so the next Show rebuilds them from scratch. BaseUI is only
    /// set in Show, so Show must have run before this.
    /// </summary>
    protected override void OnClose()
    {
        ClearChild(m_heroGrid.transform);
        ClearChild(Grid_wujiang.transform);
        if (GameManager.InTown)
        {
            ShowMainUI();
        }
        base.OnClose();
        BaseUI.SetActive(true);
    }

    private void ClearChild(Transform trs)
    {
        // Walks from the last child down to index 0; Unity defers Destroy to the end of the frame,
        // so childCount stays the same during the loop.
        int num = trs.childCount;
        for (int i = num - 1; i >= 0; i--)
        {
            Destroy(trs.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Matches each top-grid row to BurningInfo.selfInfo by its GeneralID as a string key. Rows
    /// with no entry keep their default hp and energy.
    /// </summary>
    private void OnGetSpecialBattleInfoRequireRes()
    {
        m_info = AppRoot.GetInstance<BattleManager>().BurningInfo;
        if (m_info != null)
        {
            var count = m_heroGrid.transform.childCount;
            if (m_info.selfInfo != null)
            {
                for (int i = 0; i < count; i++)
                {
                    var heroc = m_heroGrid.transform.GetChild (i).GetComponent<TeamMapControl>();
                    string keyStr = heroc.Data.BattleData.GeneralID.ToString();
                    if (m_info.selfInfo.ContainsKey(keyStr))
                    {
                        heroc.InitHpAndEnergy(m_info.selfInfo[keyStr].hp, m_info.selfInfo[keyStr].sp);
                    }
                }
            }
        }
    }

    private IEnumerator InitWujiangData()
    {
        while (!GameManager.GameReady)
        {
            // Yielding a value waits one frame before checking GameReady again.
            yield return 1;
        }
        yield return StartCoroutine(PlayerData.WaitGetHero());
        List<RedHeroData> heros = PlayerData.GetAllRedHeros();
        ShowHeros(heros, m_heroGrid);
        OnGetSpecialBattleInfoRequireRes();
    }

    /// <summary>
    /// Splits heroes by selfInfo. For example, hp 0 puts a hero in the dead list, hp 120 makes it
    /// alive and counted in lifeCount, and no entry makes it alive but not counted. When selfInfo
    /// is null, every hero is alive and counted. Alive rows are added first, then dead ones.
    /// </summary>
    private void ShowHeros(IEnumerable<RedHeroData> heros, UIGrid ugd)
    {
        List<RedHeroData> deadheros = new List<RedHeroData>();
        List<RedHeroData> aliveheros = new List<RedHeroData>();
        SerData.BurningInfo info = AppRoot.GetInstance<BattleManager>().BurningInfo;
        foreach (RedHeroData hero in heros)
        {
            string gid = hero.Data.GeneralID.ToString();
            if(info.selfInfo != null)
            {
                if (info.selfInfo.ContainsKey(gid))
                {
                    if (info.selfInfo[gid].hp > 0)
                    {
                        aliveheros.Add(hero);
                        lifeCount++;
                    }
                    else
                    {
                        deadheros.Add(hero);
                    }
                }
                else
                {
                    aliveheros.Add(hero);
                }
            }
            else
            {
                aliveheros.Add(hero);
                lifeCount++;
            }
        }
        // Sorts by BattleData.Level, highest first. List.Sort is unstable, so heroes with equal
        // levels can come out in any order.
        aliveheros.Sort ((RedHeroData x, RedHeroData y)=>{
            if(x.BattleData.Level>y.BattleData.Level)
            {
                return -1;
            }else if(x.BattleData.Level<y.BattleData.Level)
            {
                return 1;
            }
            return 0;
        });
        foreach (var item in aliveheros)
        {
            if(m_team != null)
            {
                // Heroes in the saved team are selected as they are added. Once the bottom grid
                // holds five, CanAddWujiang refuses the rest and shows its warning.
                if(m_team.Contains(item.BattleData.GeneralID))
                {
                    AddHero(item, true);
                }
                else
                {
                    AddHero(item);
                }
            }
            else
            {
                AddHero(item);
            }
        }
        // Dead heroes go after all alive ones and are never preselected.
        foreach (var item in deadheros)
        {
            AddHero(item);
        }
        ugd.Reposition();
    }

    /// <summary>
    /// Creates a top-grid row. UIButtonMessage calls OnHeroSelectBtnClick by name, so renaming that
    /// method breaks row clicks. Events are forwarded to the grid's parent object.
    /// </summary>
    private void AddHero(RedHeroData hero, bool isSelect = false)
    {
        var obj = (GameObject)Instantiate(Prefab_wujiang);
        obj.transform.parent = m_heroGrid.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = new Vector3(0,0,-1f);
        m_heroGrid.Reposition();
        var hc = obj.GetComponent<TeamMapControl>();
        hc.Data = hero;
        obj.name = hero.Data.Level.ToString();
        var btn = obj.GetComponent<UIButtonMessage>();
        btn.target = gameObject;
        btn.functionName = "OnHeroSelectBtnClick";
        var fbtn = obj.GetComponent<UIForwardEvents>();
        fbtn.target = m_heroGrid.transform.parent.gameObject;
        if (isSelect)
        {
            OnHeroSelectBtnClick(obj.gameObject);
        }
    }

    public void OnHeroSelectBtnClick(GameObject sender)
    {
        var hc = sender.GetComponent<TeamMapControl>();
        if (hc.Data == null)
        {
            return;
        }
        // Treats the row as unselected while its "Spr/spr_gou" child is inactive, so a click
        // toggles between adding and removing.
        if (!ObjectHelp.GetChildComponent<Transform>(sender, "Spr/spr_gou").gameObject.activeSelf)
        {
            if (CanAddWujiang())
            {
                hc.Select(true);
                var sp = ObjectHelp.GetChildComponent<UISprite>(sender.transform, "Frame/spicon");
                // Dims the row icon to alpha 0.25 while the hero is in the lineup; both remove
                // paths restore alpha 1.
                sp.color = new Color(1, 1, 1, 0.25f);
                m_pos1 = sp;
                AddToWujiangTeam(hc.Data);
            }
        }
        else
        {
            // The effect in RemoveHero flies from the bottom icon back to this clicked row.
            m_pos2 = sender;
            RemoveHero(sender.GetComponent<TeamMapControl>());
        }
    }

    private bool CanAddWujiang()
    {
        // The limit is the bottom grid's child count: 4 allows another hero, 5 shows the warning.
        var num = Grid_wujiang.transform.childCount;
        if (num < 5)
        {
            return true;
        }
        var ui = AppRoot.GetInstance<GameUIManager>();
        ui.ShowWord("本方武将不能超过5个");
        return false;
    }

    /// <summary>
    /// Creates the bottom-grid copy and wires its click to OnHeroRemoveBtnClick by name. The fight
    /// power added here is subtracted again on removal.
    /// </summary>
    private void AddToWujiangTeam(RedHeroData hero)
    {
        var obj = (GameObject)Instantiate(Prefab_downwujiang);
        obj.transform.parent = Grid_wujiang.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = new Vector3(0,0,-1f);
        Grid_wujiang.Reposition();
        NumTeamPower += hero.FightPower;
        var hc = obj.GetComponent<HeroControl>();
        hc.Data = hero;
        var btn = obj.GetComponent<UIButtonMessage>();
        btn.target = gameObject;
        btn.functionName = "OnHeroRemoveBtnClick";
        m_pos2 = obj;
    }

    /// <summary>
    /// Finds the bottom entry with the same GeneralID, restores the top row, subtracts its power,
    /// plays the Xia effect and destroys the entry. The loop breaks at the first match.
    /// </summary>
    private void RemoveHero(TeamMapControl hero)
    {
        var num = Grid_wujiang.transform.childCount;
        for (var i = 0; i < num; i++)
        {
            Transform item = Grid_wujiang.transform.GetChild(i);
            var hc = item.GetComponent<HeroControl>();
            if (hc.Data.BattleData.GeneralID == hero.Data.BattleData.GeneralID)
            {
                hero.Select(false);
                var sp = ObjectHelp.GetChildComponent<UISprite>(hero.transform, "Frame/spicon");
                sp.color = new Color(1, 1, 1, 1);
                m_pos1 = ObjectHelp.GetChildComponent<UISprite>(item, "Frame/spicon");
                NumTeamPower -= hc.Data.FightPower;
                EffectClickHero(m_pos1, m_pos2, EffectType.Xia);
                Destroy(item.gameObject);
                break;
            }
        }
        // Repositions after 0.1 s because the destroyed entry stays a child until the end of the
        // frame.
        StartCoroutine(Sort(0.1f, Grid_wujiang));
    }

    private IEnumerator Sort(float waitTime, UIGrid ugd)
    {
        yield return new WaitForSeconds(waitTime);
        ugd.Reposition();
    }

    /// <summary>
    /// Removes from the bottom side. It finds the matching top row, deselects it, restores its icon
    /// and makes it the effect target before destroying the clicked copy.
    /// </summary>
    public void OnHeroRemoveBtnClick(GameObject sender)
    {
        m_pos1 = ObjectHelp.GetChildComponent<UISprite>(sender, "Frame/spicon");
        var num = m_heroGrid.transform.childCount;
        for (var i = 0; i < num; i++)
        {
            Transform item = m_heroGrid.transform.GetChild(i);
            var hc = item.GetComponent<TeamMapControl>();
            if (hc.Data.BattleData.GeneralID == sender.GetComponent<HeroControl>().Data.BattleData.GeneralID)
            {
                NumTeamPower -= hc.Data.FightPower;
                hc.Select(false);
                var sp = ObjectHelp.GetChildComponent<UISprite>(item, "Frame/spicon");
                sp.color = new Color(1, 1, 1, 1);
                m_pos2 = item.gameObject;
                break;
            }
        }
        EffectClickHero(m_pos1, m_pos2, EffectType.Xia);
        Destroy(sender.gameObject);
        StartCoroutine(Sort(0.1f, Grid_wujiang));
    }

    private void EffectClickHero(UISprite p1, GameObject p2, EffectType et)
    {
        // Cancels a pending Miss so an earlier timer cannot hide the icon during a new flight.
        if (IsInvoking("Miss"))
        {
            CancelInvoke("Miss");
        }
        Camera c = Camera.main;
        if (c != null)
        {
            // Puts the icon at the start sprite through screen space with depth 0. It then springs
            // toward p2 at strength 30 and Miss hides it after 0.2 s. Without a main camera
            // nothing is shown.
            Vector3 v3 = c.WorldToScreenPoint(p1.transform.position);
            v3.z = 0;
            Vector3 pos = c.ScreenToWorldPoint(v3);
            EffectIcon.transform.position = pos;
            EffectIcon.spriteName = p1.spriteName;
            switch (et)
            {
                case EffectType.Shang:
                    EffectIcon.color = new Color(1, 1, 1, 1);
                    break;
                case EffectType.Xia:
                    EffectIcon.color = new Color(1, 1, 1, 0.4f);
                    break;
            }
            SpringPosition.Begin(EffectIcon.gameObject, p2.transform.position, 30);
            Invoke("Miss", 0.2f);
        }
    }

    /// <summary>
    /// Called by name through Invoke and CancelInvoke, so renaming it breaks the effect timer.
    /// </summary>
    internal void Miss()
    {
        EffectIcon.color = new Color(1, 1, 1, 0);
    }

    public void OnClickCZGK()
    {
        Debug.Log("OnClickCZGK");
    }

    /// <summary>
    /// Ignores an empty lineup. A short lineup asks for confirmation only when lifeCount is above
    /// 3: 3 picked with lifeCount 4 asks, while lifeCount 3 or a full five attacks at once.
    /// </summary>
    public void OnAtkBtnClick(GameObject sender)
    {
        var num = Grid_wujiang.transform.childCount;
        if (num == 0)
        {
            return;
        }

        if (num != 5 && lifeCount > 3)
        {
            var ui = AppRoot.GetInstance<GameUIManager>();
            ui.ShowConfirm("武将未上5位是否确认", DoAttack, Cancel);
        }
        else
        {
            DoAttack();
        }
    }

    private void Cancel()
    {
    }

    /// <summary>
    /// Skips entries without BattleData or with GeneralID 0. It saves the IDs first, so the next
    /// Show preselects the same team, then passes the hero list to BattleManager.
    /// </summary>
    private void DoAttack()
    {
        List<RedHeroData> heroList = new List<RedHeroData>();
        List<int> testlist = new List<int>();
        var num = Grid_wujiang.transform.childCount;
        for (var i = 0; i < num; i++)
        {
            Transform item = Grid_wujiang.transform.GetChild(i);
            var hc = item.GetComponent<HeroControl>();
            if (hc.Data.BattleData == null || hc.Data.BattleData.GeneralID == 0)
            {
                continue;
            }
            heroList.Add(hc.Data);
            testlist.Add (hc.Data.BattleData.GeneralID);
        }
        LocalStoreData.STeam.SaveBurningTeam (testlist.ToArray());
        var bm = AppRoot.GetInstance<BattleManager>();
        bm.OnBurningPvEStart(burningBattleInfo, heroList);
    }

    /// <summary>
    /// Stores the checkbox state in PlayerData.IsActiveBigSkillCam.
    /// </summary>
    private void OnCheckCameShow()
    {
        PlayerData.IsActiveBigSkillCam = CameraCheck.isChecked;
    }
}
