/*
 * Runs the team selection panel for a special battle mode. Show waits for game and hero data,
 * fills the top grid with heroes and requests the battle state from the server. The response sets
 * the difficulty, applies each hero's hp and energy, and loads the level definition, which fills
 * the labels and the monster previews. Clicking heroes moves copies into or out of a bottom team
 * grid of at most five, with an icon flying between the two. The attack button checks the server
 * state and may first ask the server to choose a difficulty before the battle is created.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameData;
using UnityEngine;

public class TeamMapPanel : PopUIPanel
{
    public UILabel Lab_gk;
    public UILabel Des;
    public UILabel Lab_pay;
    public UIGrid m_heroGrid;
    public UIGrid Grid_wujiang;
    public GameObject Prefab_wujiang;
    public GameObject Prefab_downwujiang;
    public UISprite EffectIcon;
    internal enum EffectType
    {
        Shang,
        Xia
    }
    /// <summary>
    /// Level definitions keyed by level id string. LoadSpecialLevel reads from here before loading.
    /// </summary>
    private readonly Dictionary<string, SpecialBattleDefData> m_cache = new Dictionary<string, SpecialBattleDefData>();
    /// <summary>
    /// m_pos1 is the icon the fly effect copies and starts from, and m_pos2 is the object it
    /// springs toward. Both are set by the click handlers just before EffectClickHero.
    /// </summary>
    private UISprite m_pos1;
    private GameObject m_pos2;
    /// <summary>
    /// The difficulty is cast to int when level ids are built, and the server's difficulty
    /// overwrites it.
    /// </summary>
    private EmType m_type = EmType.Easy;
    public GameObject HardChooseBtn;
    private NetworkManager m_net;
    public List<AvatarCreator> Monsters;

    private SpecialBattleDefData m_curLevel;

    /// <summary>
    /// The latest server state. OnAtkBtnClick, LoadSpecialLevel and DoAttack all read it.
    /// </summary>
    private SerData.SpecialInfoRes m_info;

    internal override void Awake()
    {
        base.Awake();
        m_net = AppRoot.GetInstance<NetworkManager>();
        m_heroGrid = ObjectHelp.GetChildComponent<UIGrid>(gameObject, "obj/anim/Top/Panel1/grid");
        Grid_wujiang = ObjectHelp.GetChildComponent<UIGrid>(gameObject, "obj/anim/Panel2/grid");
    }
    public void Show()
    {
        // Alpha 0 keeps the fly effect invisible until a click shows it.
        EffectIcon.color = new Color(1, 1, 1, 0);
        StartCoroutine(InitWujiangData());
    }
    private class Monster
    {
        public string CfgID;
        public int Count;
        public Monster(string cfgID, int count)
        {
            CfgID = cfgID;
            Count = count;
        }
    }

    protected override void OnClose()
    {
        // Emptying both grids means the next Show rebuilds the entries without leaving duplicates
        // behind.
        ClearChild(m_heroGrid.transform);
        ClearChild(Grid_wujiang.transform);
        if (GameManager.InTown)
        {
            ShowMainUI();
        }
        base.OnClose();
    }

    private void ClearChild(Transform trs)
    {
        // Destroy in Unity is deferred to the end of the frame, so the child count read up front
        // stays valid while looping.
        int count = trs.childCount;
        for (int i = count - 1; i >= 0; i--)
        {
            Destroy(trs.GetChild(i).gameObject);
        }
    }

    private void OnGetSpecialBattleInfoRequireRes(SerData.SpecialInfoRes obj)
    {
        m_info = obj;
        // When nextCpId is -1, the fallback id is built from the current difficulty. For Easy this
        // gives "30110001".
        if (m_info != null && obj.nextCpId != -1)
        {
            m_type = (EmType)obj.difficulty;

            int count = m_heroGrid.transform.childCount;
            if (obj.infos != null)
            {
                // Top-grid heroes are matched to the server's infos by GeneralID as a string key.
                // Heroes missing from infos keep the full hp bar set by ShowData.
                for (int i = 0; i < count; i++)
                {
                    TeamMapControl ctl = m_heroGrid.transform.GetChild(i).GetComponent<TeamMapControl>();
                    string gid = ctl.Data.BattleData.GeneralID.ToString();
                    if (obj.infos.ContainsKey(gid))
                    {
                        ctl.InitHpAndEnergy(obj.infos[gid].hp, obj.infos[gid].sp);
                    }
                }
            }
            StartCoroutine(LoadSpecialLevel(obj.nextCpId.ToString()));
        }
        else
        {
            string id = "301" + (int)m_type + "0001";
            StartCoroutine(LoadSpecialLevel(id));
        }
    }


    private IEnumerator LoadSpecialLevel(string levelid)
    {
        Debug.Log(levelid);
        if (m_cache.ContainsKey(levelid))
        {
            m_curLevel = m_cache[levelid];
        }
        else
        {
            Loader res = new Loader(levelid, EmResType.BattleSpecial, 9999, ConfigManager.ResKey);
            yield return StartCoroutine(res.Load());
            m_curLevel = res.GetContent<SpecialBattleDefData>();
        }
        if (m_curLevel != null)
        {
            InitMonsters();
            // Underscores in the level number become slashes, so "1_3" displays as 1/3.
            Lab_gk.text = m_curLevel.Num.Replace('_', '/');
            int pay = m_curLevel.Usag;
            // While a run exists, its pay overrides the level's Usag cost in the label.
            if (m_info.redCliff != null)
            {
                pay = m_info.redCliff.pay;
            }
            Lab_pay.text = pay.ToString();
            Des.text = m_curLevel.Des;
            // OnAtkBtnClick sets m_needatk when the server had to pick a difficulty first. The
            // attack then goes ahead once this level has loaded.
            if (m_needatk)
            {
                m_needatk = false;
                DoAttack();
            }
        }
    }

    private void InitMonsters()
    {
        List<string> tmpBoss = new List<string>();
        int rdCount = 0;
        // Random slots are split evenly across the random monster types using integer division.
        // For example, RdCount 7 with 2 types adds 3 to each type.
        if (m_curLevel.RandomMonsters.Count != 0)
        {
            rdCount = m_curLevel.RdCount / m_curLevel.RandomMonsters.Count;
        }
        Dictionary<string, Monster> res = new Dictionary<string, Monster>();
        foreach (var i in m_curLevel.Monsters)
        {
            if (i.IsBoss)
            {
                tmpBoss.Add(i.CfgID);
            }
            else
            {
                // Bosses and empty or "0" ids are left out of the counts, and each other fixed
                // entry adds 1 to its CfgID.
                if (string.IsNullOrEmpty(i.CfgID) || i.CfgID == "0")
                {
                    continue;
                }
                if (res.ContainsKey(i.CfgID))
                {
                    res[i.CfgID].Count++;
                }
                else
                {
                    res.Add(i.CfgID, new Monster(i.CfgID, 1));
                }
            }
        }

        foreach (var i in m_curLevel.RandomMonsters)
        {
            if (res.ContainsKey(i.CfgID))
            {
                res[i.CfgID].Count += rdCount;
            }
            else
            {
                res.Add(i.CfgID, new Monster(i.CfgID, rdCount));
            }
        }

        List<Monster> lst = res.Values.ToList();
        // Sorting ascending and then reversing puts the most numerous monster type first.
        lst.Sort((x1, x2) => x1.Count.CompareTo(x2.Count));
        lst.Reverse();


        StartCoroutine(InitMonsterControl(lst));
    }
    private IEnumerator InitMonsterControl(List<Monster> lst)
    {
        for (int i = 0; i < Monsters.Count; i++)
        {
            AvatarCreator avatar = Monsters[i];
            // Preview slots cycle through the types. With 3 types and 5 slots, the slots get types
            // 0, 1, 2, 0, 1. Each model finishes creating before its idle animation plays and
            // before the next slot starts.
            int index = i % lst.Count;

            var cfg = ConfigManager.GetConfig<ModelConfigItem>(lst[index].CfgID);

            yield return StartCoroutine(avatar.CreateModel(cfg.DefaultModel, true));
            avatar.PlayAni(EmAnimation.Idle11);
        }
    }

    private IEnumerator InitWujiangData()
    {
        // Polls once per frame until the game is ready, then waits for hero data before building
        // the grid and asking the server for the battle state.
        while (!GameManager.GameReady)
        {
            yield return 1;
        }
        yield return StartCoroutine(PlayerData.WaitGetHero());
        List<RedHeroData> heros = PlayerData.GetAllRedHeros();
        ShowHeros(heros, m_heroGrid);
        StartCoroutine(m_net.GetSpecialBattleInfoRequire(OnGetSpecialBattleInfoRequireRes));
    }

    private void ShowHeros(IEnumerable<RedHeroData> heros, UIGrid ugd)
    {
        foreach (RedHeroData red in heros)
        {
            AddHero(red);
        }
        ugd.Reposition();
    }

    private void AddHero(RedHeroData hero, bool isSelect = false)
    {
        // Each entry is parented under the top grid with unit scale and a z of -1. Clicks are
        // routed by method name to OnHeroSelectBtnClick, and other events go to the grid's parent.
        GameObject temp = (GameObject)Instantiate(Prefab_wujiang);
        temp.transform.parent = m_heroGrid.transform;
        temp.transform.localScale = Vector3.one;
        temp.transform.localPosition = new Vector3(0, 0, -1);
        m_heroGrid.Reposition();
        TeamMapControl mapControl = temp.GetComponent<TeamMapControl>();
        mapControl.Data = hero;
        UIButtonMessage comFG = temp.GetComponent<UIButtonMessage>();
        comFG.target = gameObject;
        comFG.functionName = "OnHeroSelectBtnClick";
        UIForwardEvents forwardEvents = temp.GetComponent<UIForwardEvents>();
        forwardEvents.target = m_heroGrid.transform.parent.gameObject;
        if (isSelect)
        {
            OnHeroSelectBtnClick(temp.gameObject);
        }
    }

    public void OnHeroSelectBtnClick(GameObject sender)
    {
        TeamMapControl map = sender.GetComponent<TeamMapControl>();
        if (map.Data == null)
        {
            return;
        }
        // The active state of the child "Spr/spr_gou" decides whether this click adds the hero to
        // the team or removes it.
        if (!ObjectHelp.GetChildComponent<Transform>(sender, "Spr/spr_gou").gameObject.activeSelf)
        {
            if (CanAddWujiang())
            {
                map.Select(true);
                UISprite mapSp = ObjectHelp.GetChildComponent<UISprite>(sender.transform, "Frame/spicon");
                // The top icon is dimmed to alpha 0.25 while the hero is in the team, and it
                // becomes the start point of the effect.
                mapSp.color = new Color(1, 1, 1, 0.25f);
                m_pos1 = mapSp;
                AddToWujiangTeam(map.Data);
            }
        }
        else
        {
            m_pos2 = sender.gameObject;
            RemoveHero(sender.GetComponent<TeamMapControl>());
        }
    }

    private bool CanAddWujiang()
    {
        int count = Grid_wujiang.transform.childCount;
        // The team is limited to 5 entries in the bottom grid. A sixth attempt shows a message and
        // adds nothing.
        if (count < 5)
        {
            return true;
        }
        else
        {
            GameUIManager manager = AppRoot.GetInstance<GameUIManager>();
            manager.ShowWord("本方武将不能超过5个");
            return false;
        }
    }

    private void AddToWujiangTeam(RedHeroData hero)
    {
        GameObject temp = (GameObject)Instantiate(Prefab_downwujiang);
        temp.transform.parent = Grid_wujiang.transform;
        temp.transform.localScale = Vector3.one;
        temp.transform.localPosition = new Vector3(0, 0, -1);
        Grid_wujiang.Reposition();
        HeroControl downhero = temp.GetComponent<HeroControl>();
        downhero.Data = hero;
        UIButtonMessage comxiawujiang = temp.GetComponent<UIButtonMessage>();
        comxiawujiang.target = gameObject;
        comxiawujiang.functionName = "OnHeroRemoveBtnClick";
        // The new bottom entry becomes the effect target, so the icon flies from the top grid down
        // to it.
        m_pos2 = temp.gameObject;
        EffectClickHero(m_pos1, m_pos2, EffectType.Shang);
    }

    private void RemoveHero(TeamMapControl hero)
    {
        int count = Grid_wujiang.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform trs = Grid_wujiang.transform.GetChild(i);
            HeroControl bottomMap = trs.GetComponent<HeroControl>();
            // The bottom entry is found by GeneralID. The top icon is restored to full opacity,
            // and the effect flies from the bottom icon toward m_pos2, which the caller set to the
            // clicked top entry.
            if (bottomMap.Data.BattleData.GeneralID == hero.Data.BattleData.GeneralID)
            {
                hero.Select(false);
                UISprite mapSp = ObjectHelp.GetChildComponent<UISprite>(hero.transform, "Frame/spicon");
                mapSp.color = new Color(1, 1, 1, 1f);
                m_pos1 = ObjectHelp.GetChildComponent<UISprite>(trs, "Frame/spicon");
                EffectClickHero(m_pos1, m_pos2, EffectType.Xia);
                Destroy(trs.gameObject);
                break;
            }
        }
        // Destroy only takes effect at the end of the frame, so repositioning right away would
        // still lay out the removed entry. Sort waits 0.1 s first.
        StartCoroutine(Sort(.1f, Grid_wujiang));
    }



    private IEnumerator Sort(float waitTime, UIGrid ugd)
    {
        yield return new WaitForSeconds(waitTime);
        ugd.Reposition();
    }

    /// <summary>
    /// 武将飞回左边
    /// </summary>
    public void OnHeroRemoveBtnClick(GameObject sender)
    {
        m_pos1 = ObjectHelp.GetChildComponent<UISprite>(sender, "Frame/spicon");
        int count = m_heroGrid.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform trs = m_heroGrid.transform.GetChild(i);
            TeamMapControl map = trs.GetComponent<TeamMapControl>();
            if (map.Data.BattleData.GeneralID == sender.GetComponent<HeroControl>().Data.BattleData.GeneralID)
            {
                map.Select(false);
                ObjectHelp.GetChildComponent<UISprite>(trs, "Frame/spicon").color = new Color(1, 1, 1, 1);
                m_pos2 = trs.gameObject;
                break;
            }
        }
        EffectClickHero(m_pos1, m_pos2, EffectType.Xia);
        Destroy(sender.gameObject);
        StartCoroutine(Sort(.1f, Grid_wujiang));
    }

    private void EffectClickHero(UISprite p1, GameObject p2, EffectType et)
    {
        // Cancelling a pending Miss stops an earlier click from hiding this new effect after only
        // part of its 0.2 s.
        if (IsInvoking("Miss"))
        {
            CancelInvoke("Miss");
        }
        // The start sprite's position goes to screen space and back through Camera.main with
        // screen depth 0 before EffectIcon is placed there.
        Vector3 postion1 = Camera.main.WorldToScreenPoint(p1.transform.position);
        postion1.z = 0;
        Vector3 postion2 = Camera.main.ScreenToWorldPoint(postion1);
        EffectIcon.transform.position = postion2;
        EffectIcon.spriteName = p1.spriteName;
        switch (et)
        {
            case EffectType.Shang:
                EffectIcon.color = new Color(1, 1, 1, 1);
                break;
            case EffectType.Xia:
                EffectIcon.color = new Color(1, 1, 1, .4f);
                break;
        }
        // Going up (Shang) shows the icon fully opaque, and going down shows it at 0.4 alpha.
        // SpringPosition moves it toward the target with strength 30, and Miss hides it 0.2 s
        // later.
        SpringPosition.Begin(EffectIcon.gameObject, p2.transform.position, 30f);
        Invoke("Miss", .2f);
    }
    internal void Miss()
    {
        EffectIcon.color = new Color(1, 1, 1, 0);
    }

    internal void OnHardChooseBtnClick(GameObject sender)
    {
        m_type = EmType.Normal;
        // With Normal difficulty this id is "3012001".
        string id = "301" + (int)m_type + "001";
        StartCoroutine(LoadSpecialLevel(id));
    }
    private enum EmType
    {
        Easy = 1,
        Normal = 2,
        Hard = 3
    }

    public void OnClickCZGK()
    {
        Debug.Log("OnClickCZGK");
    }

    public void OnAtkBtnClick(GameObject sender)
    {
        GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
        // When the used count equals the maximum, a confirm dialog offers to close the panel
        // instead of attacking.
        if (m_info.count == m_info.maxCount)
        {
            gui.ShowConfirm("本日活动次数不足，是否退出？", Close, GameUIManager.DoNothing);
            return;
        }
        // A run with hp at or below 0 offers ReStart. ReStart resets the battle on the server and
        // then requests the state again.
        if (m_info.redCliff != null && m_info.redCliff.hp <= 0)
        {
            gui.ShowConfirm("此轮战斗已经结束，是否重新开始？", ReStart, GameUIManager.DoNothing);
            return;
        }
        if (m_info.nextCpId == -1)
        {
            // With no stage chosen yet, the server is asked to pick the difficulty. The state
            // refresh then reloads the level, and LoadSpecialLevel calls DoAttack because of this
            // flag.
            m_needatk = true;
            StartCoroutine(m_net.ChooseSpecialHardRequire((int)m_type, OnChooseCompleted));
        }
        else
        {
            DoAttack();
        }
    }

    private bool m_needatk;

    private void ReStart()
    {
        StartCoroutine(m_net.ResetSpecialBattle(OnReStartSuccess));
    }

    private void OnReStartSuccess(GameResponseBase obj)
    {
        StartCoroutine(m_net.GetSpecialBattleInfoRequire(OnGetSpecialBattleInfoRequireRes));
    }

    private void OnChooseCompleted(GameResponseBase obj)
    {
        StartCoroutine(m_net.GetSpecialBattleInfoRequire(OnGetSpecialBattleInfoRequireRes));
    }

    private void DoAttack()
    {
        List<RedHeroData> heros = new List<RedHeroData>();
        int count = Grid_wujiang.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform trs = Grid_wujiang.transform.GetChild(i);
            HeroControl hc = trs.GetComponent<HeroControl>();
            // Entries without BattleData or with GeneralID 0 are not sent into battle.
            if (hc.Data.BattleData == null || hc.Data.BattleData.GeneralID == 0)
            {
                continue;
            }
            heros.Add(hc.Data);
        }
        // Without an existing run, a new one starts with hp 20 and pay equal to the level's Usag
        // cost, and it is stored in m_info before the battle is created.
        if (m_info.redCliff == null)
        {
            m_info.redCliff = new SerData.SpecialLastInfo
            {
                hp = 20,
                pay = m_curLevel.Usag
            };
        }


        BattleManager bm = AppRoot.GetInstance<BattleManager>();
        bm.CreatePvESpecialBattle(m_curLevel, m_info, heros);

    }
}
