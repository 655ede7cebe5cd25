/*
 * Runs a scripted tutorial battle on top of BattleInUIPanel. It fills the name, level and HP bars
 * from the TutorialsBattleArg, and for one fixed chapter id it runs DoTutorialOne, a coroutine of
 * full-screen dialogs, speech bubbles, summons and pointer prompts. Prompts work through the
 * shared m_waiting flag: ShowClick sets it, leaves only the target's collider enabled on that
 * layer, and yields each frame until an overridden battle callback (all-attack, skill or node
 * added) clears it. OnEnable raises m_index and restarts DoTutorialOne, so the script resumes at a
 * later stage. In two other chapters, AllowPos and m_fpos limit where nodes may be placed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameData;
using LingKingLib;
using UnityEngine;
using BlackHeroData = GameData.BlackHeroData;
using RedHeroBattleData = GameData.RedHeroBattleData;
using RedHeroData = GameData.RedHeroData;

public class TutorialsBattleUIPanel : BattleInUIPanel
{
    public UITexture GuidePic;
    public GameObject LeftDialog;
    public GameObject RightDialog;
    public GameObject Point;
    public GameObject StartPos;
    public TutorialsDialogControl FullDialog;
    public UILabel Leftname;
    public UILabel Leftlv;
    public UISprite Changelong;
    public UILabel Rightlv;
    public UILabel Rightname;
    public BattleResControl LeftHP;
    public BattleResControl RightHp;
    /// <summary>
    /// Set by ShowClick and cleared by OnAllAttackClick, OnSkill or OnAddNodeSuccess; ShowClick
    /// yields every frame while it is true.
    /// </summary>
    private bool m_waiting;
    /// <summary>
    /// Stage counter for DoTutorialOne: 0 plays the intro, 1 starts the summon and hero-prompt
    /// sequence, and 2 or 3 skip the prompts already passed; raised by OnEnable and inside
    /// DoTutorialOne.
    /// </summary>
    private int m_index = 0;
    /// <summary>
    /// Count of successful node placements that AllowPos reads: at 1 only cell x=4,z=1 is allowed,
    /// at 2 only x=3,z=1, and at 0 or 3 and above no cell is allowed in those chapters.
    /// </summary>
    private int m_fpos;
    /// <summary>
    /// Portraits for the speech bubbles, indexed by ShowDialog's index argument; an index past the
    /// array's end throws.
    /// </summary>
    public Texture2D[] Images;

    internal override void Awake()
    {
        base.Awake();
        // Vector3 is a struct, so the camera position is copied, x is set to -2, and the copy is
        // written back with y and z unchanged.
        Vector3 cevtor = Camera.main.transform.position;
        cevtor.x = -2f;
        Camera.main.transform.position = cevtor;
    }
    protected override void OnInitData()
    {
        base.OnInitData();
        TutorialsBattleArg arg = (TutorialsBattleArg)Field.Arg;
        Leftname.text = arg.AtkName;
        // Names of six or more characters get a wider name plate, scaled to 230 by 38.
        if (arg.AtkName.Length >= 6)
        {
            Changelong.transform.localScale = new Vector3(230, 38, 1);
        }
        Leftlv.text = arg.AtkLv;
        Rightname.text = arg.DefName;
        Rightlv.text = arg.DefLv;
        BattleNode left = Field.LeftBoss;
        BattleNode right = Field.RightBoss;
        // When there is no right boss, the right bar shows the arg's Castal HP and max HP instead,
        // truncated to int.
        if (left != null) SetRes(left.Hp, left.HpMax, true, 0);
        if (right != null) SetRes(right.Hp, right.HpMax, false, 0);
        else SetRes((int)arg.Castal.HP, (int)arg.Castal.MaxHp, false, 0);
    }
    protected override void InitBlackHeroControl()
    {
        List<BlackHeroData> herodatas = Data.BlackHeros;
        // Sorts Data.BlackHeros in place by GeneralID, so the loop below walks the sorted order.
        herodatas.Sort((x1, x2) => x1.BattleData.GeneralID.CompareTo(x2.BattleData.GeneralID));
        int i = 0;

        foreach (BlackHeroData herodata in Data.BlackHeros)
        {
            // Heroes with a count of zero or less get no slot; slots fill in order until
            // BlackHeroDatas runs out, and unused slots are left as they were.
            if (herodata.BattleData.Count <= 0)
                continue;
            if (i >= BlackHeroDatas.Count)
            {
                break;
            }
            BlackHeroDatas[i].gameObject.SetActive(true);
            BlackHeroDatas[i].Data = herodata;
            i++;
        }
        BlackGrid.Reposition();
    }
    protected override void InitRedHeroControl()
    {
        List<RedHeroData> herodatas = Field.Arg.Heros;
        int i = 0;
        TutorialsBattleArg arg = (TutorialsBattleArg)Field.Arg;
        foreach (RedHeroData herodata in herodatas)
        {
            if (i >= RedHeroDatas.Count)
            {
                break;
            }
            RedHeroDatas[i].Data = herodata;
            // In the scripted chapter the slots stay hidden until ShowSummonHero activates them;
            // in other chapters they show at once.
            RedHeroDatas[i].gameObject.SetActive(arg.Cpid != "10000000");
            i++;
        }
    }
    internal override void OnAllAttackClick(GameObject go)
    {
        base.OnAllAttackClick(go);
        m_waiting = false;
    }
    protected override void OnSkill()
    {
        // Does not call the base method; here a skill only releases a pending ShowClick wait.
        m_waiting = false;
    }
    public override IEnumerator SetControlPadDisable()
    {
        // Clears the tutorial prompts first; the ending scene then calls the base implementation
        // itself.
        HideDialog();
        HideStartPos();
        Point.SetActive(false);
        yield return StartCoroutine(DoTutorialOneEnd());
    }
    protected override void OnAddNodeSuccess()
    {
        m_waiting = false;
        m_fpos++;
    }
    protected override IEnumerator OnWaitStart()
    {
        TutorialsBattleArg arg = (TutorialsBattleArg)Field.Arg;
        // Only the scripted chapter holds the battle start until the intro stage has finished.
        if (arg.Cpid=="10000000")
            yield return StartCoroutine(DoTutorialOne());
    }
    private IEnumerator DoTutorialOneEnd()
    {
        // The stranger's portrait id is chosen by sex here, separately from the player's own
        // portrait below.
        string sexpic = PlayerData.Sex == 0 ? "11007" : "11017";
        yield return StartCoroutine(base.SetControlPadDisable());
        yield return StartCoroutine(ShowFullDialog("张角", "10015", "这次先撤退，下次走着瞧!", false));
        string playerpic = (PlayerData.Sex == 0 ? "11000" : "11010");
        yield return StartCoroutine(ShowFullDialog(PlayerData.Name, playerpic, "你是谁,怎么跟我长得这么像?这些吊炸天的武将都是你的手下吗?", true));
        yield return StartCoroutine(ShowFullDialog("神秘人", sexpic, "我就是未来的你,专程来救你.接下来的旅程,需要你自己走...就此别过", true));
        // The summoned heroes vanish between the last two lines of dialog.
        yield return StartCoroutine(DestroySummon());
        yield return StartCoroutine(ShowFullDialog("可爱少女", "10038", "啊?都消失了...我叫小乔,谢谢你救了我,你就做小乔的主公吧!", true));

    }

    private IEnumerator DestroySummon()
    {
        foreach (var uiRedHeroData in RedHeroDatas)
        {
            if (uiRedHeroData.BindNode == null) continue;
            // Each removal runs on its own coroutine, started 0.1 s apart; the final 1.5 s wait
            // means the last node, destroyed 1.5 s after its start, is gone 1.6 s after that start
            // and so before this returns.
            StartCoroutine(PlayEffectAndDestroy(uiRedHeroData));
            yield return new WaitForSeconds(.1f);
        }
        yield return new WaitForSeconds(1.5f);
    }

    private IEnumerator PlayEffectAndDestroy(UIRedHeroData uiRedHeroData)
    {
        PlayDestroyEffect(uiRedHeroData.BindNode.transform.position);
        // The effect is spawned at the node's position, and the node object is destroyed 1.5 s
        // later.
        yield return new WaitForSeconds(1.5f);
        Destroy(uiRedHeroData.BindNode.gameObject);
    }

    private void PlayDestroyEffect(Vector3 position)
    {
        Instantiate(Field.SummonNodeEftPrefab, position, Quaternion.identity);
    }

    private IEnumerator DoTutorialOne()
    {
        string playerpic = (PlayerData.Sex == 0 ? "11000" : "11010");
        // playerindex picks the player's portrait in Images for the stage-1 speech bubble.
        int playerindex = (PlayerData.Sex == 0 ? 1 : 0);
        string rname = PlayerData.Name;
        if (m_index == 0)
        {
            // The control pad stays hidden while the opening dialogs play and is shown again
            // before the first prompt.
            Control.gameObject.SetActive(false);
            yield return StartCoroutine(ShowFullDialog("张角", "10015", "终于抓到你了,小样还跑!", false));
            yield return StartCoroutine(ShowFullDialog("可爱少女", "10038", "遇上坏人了...幸好姐姐给了我一个笛子,说遇到危险就可以把她召唤过来", true));
            yield return StartCoroutine(ShowFullDialog("可爱少女", "10038", "我吹,我吹~~~嘀嘀---(笛子声)", true));
            yield return StartCoroutine(ShowSummonFriend());
            yield return StartCoroutine(ShowFullDialog(rname, playerpic, "哎哟,头好晕,怎么回事…我怎么在这?", true));
            yield return StartCoroutine(ShowFullDialog("可爱少女", "10038", "啊?不是姐姐...那你一定是穿越过来的英雄,快保护我", true));
            yield return StartCoroutine(ShowFullDialog("张角", "10015", "最讨厌穿越剧情了，小的们，上!", false));
            Control.gameObject.SetActive(true);
            yield return 1;
            // Blocks until the all-attack button is pressed, because OnAllAttackClick clears
            // m_waiting.
            yield return StartCoroutine(ShowClick(Allatk, Vector3.zero));
            HideDialog();
            yield return new WaitForSeconds(3);
            ShowDialog("张角", 4, "下雪什么的,我最喜欢了", false);
            yield return new WaitForSeconds(2);
            HideDialog();
            // Gives every enemy full rage and waits for their skills to end; m_index is not raised
            // here, so stage 1 only starts after OnEnable raises it.
            yield return StartCoroutine(ShowBigSkill());
        }
        else if (m_index == 1)
        {
            ShowDialog(rname, playerindex, "糟糕，身体被冻住了", true);
            yield return new WaitForSeconds(2);
            // Both summons run side by side: slot 3 goes to position 0 and slot 0 to position 2,
            // each through AddNodeTo.
            StartCoroutine(ShowSummonHero(3, 0));
            StartCoroutine(ShowSummonHero(0, 2));
            ShowDialog("张飞", 3, "放开那娃，有事冲你张爷爷来", true);
            yield return new WaitForSeconds(2);
            HideDialog();
            yield return new WaitForSeconds(5);
            // Resets the rage of every right-side node before the next summons.
            ClearEnemyAngry();
            StartCoroutine(ShowSummonHero(2, 5));
            StartCoroutine(ShowSummonHero(1, 3));
            ShowDialog("吕布", 2, "吕布在此，妖道速速受死", true);
            yield return new WaitForSeconds(2);
            HideDialog();
            yield return new WaitForSeconds(5);
            ClearEnemyAngry();
            ShowDialog("貂蝉", 6, "形势危急,先奶一口吧", true);
            // Prompts on slot 2: its node's rage is set to 100, and the wait ends when a callback
            // clears m_waiting.
            yield return StartCoroutine(ShowHeroClick(RedHeroDatas[2]));
            HideDialog();
            yield return new WaitForSeconds(3);
            m_index += 1;
        }
        // The prompt blocks fall through: starting at m_index 1 runs all three and ends at 4,
        // while starting at 2 or 3 runs only the blocks still ahead, so a restart from OnEnable
        // skips prompts already passed.
        if (m_index == 1 || m_index == 2)
        {
            ClearEnemyAngry();
            ShowDialog("张飞", 3, "妖道吃俺一招", true);
            yield return StartCoroutine(ShowHeroClick(RedHeroDatas[0]));
            HideDialog();
            yield return new WaitForSeconds(3);
            m_index += 1;

        }
        if (m_index == 1 || m_index == 2 || m_index == 3)
        {
            ClearEnemyAngry();
            ShowDialog("吕布", 2, "难道就没有值得一战的对手吗", true);
            yield return StartCoroutine(ShowHeroClick(RedHeroDatas[1]));
            HideDialog();
            yield return new WaitForSeconds(2);
            m_index += 1;
        }

    }
    private void ClearEnemyAngry()
    {
        foreach (var battleNode in Field.Nodes)
        {
            // Only nodes whose IsLeft is false (the enemy side) have their rage set to 0.
            if (!battleNode.IsLeft)
            {
                battleNode.Angry = 0;
            }
        }
    }

    private IEnumerator ShowHeroClick(UIRedHeroData redHeroData)
    {
        if (redHeroData.BindNode != null)
        {
            // Full rage makes the hero's skill available; the pointer is placed 50 units above the
            // slot.
            redHeroData.BindNode.Angry = 100;
        }
        yield return StartCoroutine(ShowClick(redHeroData.gameObject, new Vector3(0, 50, 0)));
    }

    private IEnumerator ShowSummonHero(int index, int pos)
    {
        UIRedHeroData data = RedHeroDatas[index];
        // Activates the hidden slot before AddNodeTo places its hero at pos.
        data.gameObject.SetActive(true);
        yield return StartCoroutine(AddNodeTo(data, pos));
    }

    private IEnumerator ShowBigSkill()
    {
        foreach (var node in Field.Nodes)
        {
            if (!node.IsLeft)
            {
                node.Angry = 100;
            }
        }
        // Waits 2 s for an enemy skill to begin, then one frame at a time until Field.IsSkilling
        // turns false.
        yield return new WaitForSeconds(2);
        while (Field.IsSkilling) yield return 1;
    }

    private IEnumerator ShowSummonFriend()
    {
        // Builds a hero with the player's own general id, 3000 max HP, level 10, both skill levels
        // at 10 and combat stats at 1, then summons it at position 1.
        RedHeroData data = new RedHeroData(new GameData.RedHeroBattleData(
            new SerData.SerRedHeroData
            {
                agile = 1,
                attack_max = 1,
                big_skill_lvl = 1,
                crit = 1,
                defense = 1,
                dodge = 1,
                fight_power = 1,
                general_id = PlayerData.PlayerHeroID,
                hp_max = 3000,
                level = 10,
                skill_lv3 = 10,
                small_skill_lvl = 10,
                type = 0
            }));
        yield return StartCoroutine(SummonNode(data, 1));
    }

    private IEnumerator ShowFullDialog(string sname, string spic, string content, bool isleft)
    {
        // The panel is active only while FullDialog.Show runs, and Show ends on a mouse release.
        FullDialog.gameObject.SetActive(true);
        yield return StartCoroutine(FullDialog.Show(sname, spic, content, isleft));
        FullDialog.gameObject.SetActive(false);
    }
    internal void OnEnable()
    {
        // Returns early when Field is null, so m_index is not raised on that enable.
        if (Field == null)
        {
            return;
        }
        // Unity stops a MonoBehaviour's coroutines when its object is deactivated, so each new
        // enable raises the stage and starts DoTutorialOne again from the next block.
        m_index++;
        Debug.Log(m_index);
        TutorialsBattleArg arg = (TutorialsBattleArg)Field.Arg;
        if (arg.Cpid == "10000000")
            StartCoroutine(DoTutorialOne());
    }
    public override bool AllowPos(int x, int z)
    {
        TutorialsBattleArg arg = (TutorialsBattleArg)Field.Arg;
        // The scripted chapter allows every cell; chapters without a rule below allow none.
        if (arg.Cpid=="10000000")
            return true;
        if (arg.Cpid == "10110001") { if (m_fpos == 1) return x == 4 && z == 1; if (m_fpos == 2) return x == 3 && z == 1; return false; }
        if (arg.Cpid == "10110002") { if (m_fpos == 1) return x == 4 && z == 1; if (m_fpos == 2) return x == 3 && z == 1; return false; }
        return false;
    }
    private IEnumerator ShowClick(GameObject go, Vector3 offset)
    {
        m_waiting = true;
        // The pointer and start marker are both placed at the target's position plus offset.
        Vector3 pos = go.transform.position + offset;
        Point.transform.position = pos;
        Point.SetActive(true);
        ShowStartPos(pos);
        // Leaves only the target's own collider enabled on its layer, so taps on other objects of
        // that layer have no effect during the wait.
        SetOnlyCollider(go);
        while (m_waiting) yield return 1;
        Point.SetActive(false);
        HideStartPos();
    }
    private void ShowDialog(string sname, int index, string content, bool isleft)
    {
        GameObject go;
        if (isleft)
        {
            LeftDialog.SetActive(true);
            RightDialog.SetActive(false);
            go = LeftDialog;
        }
        else
        {
            LeftDialog.SetActive(false);
            RightDialog.SetActive(true);
            go = RightDialog;
        }
        go.gameObject.SetActive(true);
        // Both bubbles use fixed screen spots from GetPos.
        go.transform.position = GetPos(isleft);
        UILabel lbname = ObjectHelp.GetChildComponent<UILabel>(go, "pos/anim/lbcontent");
        // Name and text share one label, shown as name:content.
        lbname.text = sname + ":" + content;
        Animation ani = ObjectHelp.GetChildComponent<Animation>(go, "pos/anim");
        ani.Play();
        GuidePic.mainTexture = Images[index];
    }
    private Vector3 GetPos(bool isleft)
    {
        // The left bubble goes at x = -80 and the right at x = 80, both at y = -180.
        int x = isleft ? -80 : 80;
        return new Vector3(x, -180, 0);
    }
    private void HideDialog()
    {
        LeftDialog.SetActive(false);
        RightDialog.SetActive(false);
    }
    private void ShowStartPos(Vector3 pos)
    {
        StartPos.SetActive(true);
        StartPos.transform.position = pos;
    }
    private void HideStartPos()
    {
        StartPos.SetActive(false);
    }
    private void SetOnlyCollider(GameObject go)
    {
        // FindObjectsOfType returns only active colliders; on the target's layer, only the first
        // collider found in go or its children stays enabled, and colliders on other layers are
        // untouched.
        Collider[] cos = GameObject.FindObjectsOfType<Collider>();
        Collider co = go.GetComponentInChildren<Collider>();
        foreach (var collider in cos)
        {
            if (collider.gameObject.layer == go.layer)
            {
                collider.enabled = (co == collider);
            }
        }
    }
    private void SetDisableCollider(GameObject go)
    {

        // Disables only the first collider found in go or its children; throws if there is none.
        Collider co = go.GetComponentInChildren<Collider>();
        co.enabled = false;
    }

    public override void SetRes(int value, bool isleft, int restype)
    {
        BattleResControl con = isleft ? LeftHP : RightHp;
        // Returns without effect when the bar is not assigned; restype is not used.
        if (con == null) return;
        con.SetValue(value);
    }
    private void SetRes(int value, int max, bool isleft, int restype)
    {
        BattleResControl con = isleft ? LeftHP : RightHp;
        if (con == null) return;
        // The max is set before the value, so the value is shown against the new max.
        con.SetMax(max);
        SetRes(value, isleft, restype);
    }
}
