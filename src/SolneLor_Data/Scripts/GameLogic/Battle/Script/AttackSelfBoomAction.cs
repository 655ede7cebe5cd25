/*
 * Suicide attack. At start, the node removes its own HurtAction and dashes forward for the
 * animation's length. At the end, it sets its Hp to 0 and spawns EftGo. It deals normal damage to
 * every living enemy found by GetTargetsAround9 around its row and x, then switches to
 * DeathAction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackSelfBoomAction : AttackAction
{
    public float MoveDelayFac = 0.5f;
    public GameObject EftGo;
    protected override IEnumerator OnAttackStart()
    {
        var myhurt=Node.GetComponent<HurtAction>();
        // Without a HurtAction, the target searches in BattleNodeAI skip this node, so it can no
        // longer be picked as a target.
        Destroy(myhurt);
        StartCoroutine(WaitJump());
        yield break;
    }

    IEnumerator WaitJump()
    {
        float t = 0;
        while(t<Node.CurAniTime)
        {
            // Moves MoveSpeed*MoveDir units per second along x each frame; with MoveSpeed 2 over a
            // 0.5 second animation, the node travels about 1 unit.
            Node.transform.Translate(Time.deltaTime*Node.MoveSpeed*MoveDir,0,0);
            t += Time.deltaTime;
            yield return 1;
        }
    }

    
    protected override IEnumerator OnAttackEnd()
    {
        Node.Hp = 0;
        if (EftGo != null)
        {
            Instantiate(EftGo, Node.transform.position, Quaternion.identity);
        }
        var bt = (BattleField)Node.Battle;
        var targets = AISearch.GetTargetsAround9(Node.Row, Node.transform.position.x, bt.Nodes);
        foreach(var node in targets)
        {
            if (node == null || node.Side == Node.Side || node.Hp <= 0)
            {
                continue;
            }
            var hurt = node.GetComponent<HurtAction>();
            if (hurt == null)
            {
                continue;
            }
            var hit = hurt.BeAttatk(Node, null, true);
            if (hit != null)
            {
                node.AddDefAngry(hit.Value);
                if (hit.Kill)
                {
                    Node.AddDeadAngry(node.OriData.HeroType == 0);
                }
            }
        }
        Node.SetState<DeathAction>();
        yield break;
    }
}
