/*
 * Per-unit battle AI base built on a state manager of BattleNodeAction states. After Init binds
 * the node and builds its states, Update runs each frame. It switches to DeathAction, NoneAction
 * or StopState when the node is dead, its AI is off, or it is paused. It waits while the current
 * state reports IsPlaying, and otherwise hands control to the subclass's OnUpdate. Subclasses pick
 * actions through the searches here: the raycast searches filter hits by side, HurtAction and Hp,
 * and the lowest-health search works by team tag. AddBuffByHalos applies the battle's halo buffs
 * and queues floating text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class BattleNodeAI : StateManagerScript<BattleNodeAction>
{
    protected BattleNode Node;

    protected BattleField Battle
    {
        get { return Node.Battle as BattleField; }
    }

    private void Start()
    {
    }

    /// <summary>
    /// Must run before Update does anything; Inited is set last, after OnInit, so OnUpdate never
    /// sees a half-built AI.
    /// </summary>
    public void Init(BattleNode node)
    {
        Node = node;
        InitStates(node);
        OnInit();
        Inited = true;
    }

    protected class ActionCheckInfo
    {
        public List<BattleNode> Targets;
        public BattleNode MainTarget;
    }

    protected virtual ActionCheckInfo GetAttackTargets()
    {
        // Searches enemies in the node's attack area on its row and keeps only the best one, so
        // Targets always holds exactly one node; null means nothing is in range.
        var targets = GetEnemyTargets(Node.AtkAreaY, Node.AtkAreaX, Node.Row);
        var mainTarget = GetMainTargetFrom(targets);
        if (mainTarget == null)
        {
            return null;
        }
        return new ActionCheckInfo{MainTarget=mainTarget,Targets = new List<BattleNode>{mainTarget}};
    }

    private BattleNode GetMainTargetFrom(List<BattleNode> tars)
    {
        if (tars == null || tars.Count <= 0)
        {
            return null;
        }
        if (tars.Count == 1)
        {
            return tars[0];
        }
        // Sorts the caller's list in place, nearest row first, then smallest horizontal distance;
        // with the node on row 2 at x 0, a target on row 2 at x 5 beats one on row 3 at x 1.
        tars.Sort((node1, node2) =>
        {
            var n1r = Mathf.Abs(Node.Row - node1.Row);
            var n2r = Mathf.Abs(Node.Row - node2.Row);
            if (n1r == n2r)
            {
                var n1Dx = Mathf.Abs(Node.transform.position.x - node1.transform.position.x);
                var n2Dx = Mathf.Abs(Node.transform.position.x - node2.transform.position.x);
                return n1Dx.CompareTo(n2Dx);
            }
            return n1r.CompareTo(n2r);
        });
        return tars[0];
    }

    protected bool Inited { get; private set; }

    private void Update()
    {
        // Checks run in priority order, so a dead node goes to DeathAction even if its AI is off
        // or it is paused.
        if (!Inited) return;
        if(Node.Hp<=0)
        {
            Node.SetState<DeathAction>();
            return;
        }
        if (!Node.AIRun)
        {
            Node.SetState<NoneAction>();
            return;
        }
        if (Node.IsPasue)
        {
            Node.SetState<StopState>();
            return;
        }
        // An attack cycle keeps IsPlaying true until it finishes, so OnUpdate is not called
        // mid-attack.
        if (CurState != null && CurState.IsPlaying)
        {
            return;
        }
        OnUpdate();
    }

    protected abstract void OnInit();

    protected abstract void OnUpdate();

    /// <summary>
    /// 移动方向
    /// </summary>
    protected int MoveDir
    {
        get { return Node.IsLeft ? 1 : -1; }
    }

    //获取目标
    protected List<BattleNode> GetFriendTargets(int areay, float areax, int row, bool inludebuilding)
    {
        // Duplicates are dropped below, so a node hit more than once is listed only once.
        var hits = AISearch.GetTargetsIn(areay, areax, row, this.transform.position.x, MoveDir);
        var rt = new List<BattleNode>();
        foreach (var hit in hits)
        {
            var target = hit.collider.GetComponent<BattleNode>();
            if (target == null) continue;
            if (target.Side != Node.Side)
                continue;
            // Building membership is tested by object name.
            if (!inludebuilding && BattleField.Building.Contains(target.name))
            {
                continue;
            }
            var hurt = target.GetComponent<HurtAction>();
            if (hurt == null || Node.Hp <= 0 || target.Hp <= 0)
            {
                continue;
            }
            if (!rt.Contains(target))
            {
                rt.Add(target);
            }
        }
        return rt;
    }

    //获取目标
    protected List<BattleNode> GetEnemyTargets(int areay, float areax, int row, int seach = 1)
    {
        var rt = new List<BattleNode>();
        var hits = new List<RaycastHit>();
        // Enemy searches ahead from this unit. Self shifts the origin one unit forward and passes
        // -(MoveDir*2) as the direction; for example, a left-side node at x 3 searches from 4 with
        // -2. EnemyHp and FriendHp skip raycasts, and any other value returns an empty list.
        SeachType tType = (SeachType) seach;
        if (tType == SeachType.Enemy)
        {
            hits = AISearch.GetTargetsIn(areay, areax, row, this.transform.position.x, MoveDir);
        }
        else if (tType == SeachType.Self)
        {
            float px = this.transform.position.x + MoveDir;
            float ax = -(MoveDir*2);
            hits = AISearch.GetTargetsIn(areay, areax, row, px, ax);
        }
        else if (tType == SeachType.EnemyHp || tType == SeachType.FriendHp)
        {
            return GetLessHp(tType);
        }
        foreach (var hit in hits)
        {
            var target = hit.collider.GetComponent<BattleNode>();
            if (target == null) continue;
            // Keeps its own side for Self and the other side for Enemy. It drops nodes without a
            // HurtAction and dead nodes, and drops everything if this node is dead.
            if((target.Side == Node.Side && tType == SeachType.Self) || (target.Side != Node.Side && tType == SeachType.Enemy))
            {
                var hurt = target.GetComponent<HurtAction>();
                if (hurt == null || Node.Hp <= 0 || target.Hp <= 0)
                {
                    continue;
                }
                if (!rt.Contains(target))
                {
                    rt.Add(target);
                }
            }
        }
        return rt;
    }

    private List<BattleNode> GetLessHp(SeachType seachType)
    {
        GameObject[] targets;
        // A side-1 node searches rightTeam for EnemyHp and leftTeam for FriendHp; nodes on any
        // other side do the reverse.
        var ourSide = Node.Side==1;
        if (seachType == SeachType.FriendHp)
        {
            ourSide = !ourSide;
        }
        if (ourSide)
        {
            targets = GameObject.FindGameObjectsWithTag("rightTeam");
        }
        else
        {
            targets = GameObject.FindGameObjectsWithTag("leftTeam");
        }
        var rt = new List<BattleNode>();
        BattleNode tnode = null;
        // The lowest Hp/HpMax wins, and the strict > keeps the earlier node on ties; for example,
        // 50/100 gives 0.5, then 30/120 gives 0.25 and replaces it.
        float hploss= 1f;
        float lhpPer = 0;
        foreach (var target in targets)
        {
            var node = target.GetComponent<BattleNode>();
            if (node == null) continue;
            if ((node.Side == Node.Side && seachType == SeachType.FriendHp) || (node.Side != Node.Side && seachType == SeachType.EnemyHp))
            {
                var hurt = node.GetComponent<HurtAction>();
                if (hurt == null || Node.Hp <= 0 || node.Hp <= 0)
                {
                    continue;
                }
                if (tnode == null)//首次
                {
                    // Buildings are skipped here and below, so a building never becomes the pick.
                    if (!BattleField.Building.Contains(node.name))
                    {
                        tnode = node;
                        hploss = (float)node.Hp / (float)node.HpMax;
                    }
                }
                else
                {
                    lhpPer = (float) node.Hp/(float) node.HpMax;
                    if (hploss > lhpPer && !BattleField.Building.Contains(node.name))
                    {
                        tnode = node;
                        hploss = lhpPer;
                    }
                }
            }
        }
        if (tnode != null)
        {
            rt.Add(tnode);
        }
        // Holds at most one node, and is empty when nothing qualifies.
        return rt;
    }

    public int AddBuffByHalos()
    {
        //光环图腾类判断
        if (BattleField.Building.Contains(Node.name))
        {
            return 0;
        }
        var eftManager = AppRoot.GetInstance<EffectManager>();
        int haloEftCount = 0;//光环生效个数，产生浮动文字重叠
        var battle = (BattleField) Node.Battle;
        Dictionary<GameObject, NodeSkillData> databuffs = battle.GetHaloDatas();
        BuffConfigItem buffer = null;
        string msg = string.Empty;
        const float delay = 0.5f;
        if (databuffs != null)
        {
            foreach (var value in databuffs)
            {
                // Each halo entry's buff is applied at its level, and the returned amount is
                // appended to the buff's display text with a percent or plain up arrow.
                int outValue = eftManager.BuffAdd((int) value.Value.Level,(int) value.Value.BufferID, Node, false);
                buffer = ConfigManager.GetConfig<BuffConfigItem>(value.Value.BufferID.ToString());
                msg = battle.GetShowText(buffer);
                var hurtAction = Node.gameObject.GetComponent<HurtAction>();
                msg += outValue;
                if (buffer.Percentage)
                {
                    msg += "%↑";//提升%
                }
                else
                {
                    msg += "↑";//提升
                }
                // Each message is delayed 0.5 seconds more than the previous one, so the third
                // halo's text appears at 1.0 seconds instead of overlapping.
                StartCoroutine(hurtAction.PlayHaloMsg(msg, Color.green, haloEftCount * delay));
                haloEftCount++;
            }
        }
        // Returns how many halo buffs were applied.
        return haloEftCount;
    }

}
