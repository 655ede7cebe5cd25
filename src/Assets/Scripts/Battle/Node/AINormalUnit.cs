/*
 * Default unit AI; left-side nodes apply halo buffs at init. On each update, and only while on the
 * battleground, it first picks move or idle and then handles control effects. A dancing unit loops
 * the victory animation and a stunned unit loops the daze animation. A unit free to attack and not
 * paused searches for targets and starts an attack coroutine on a hit. Anything else idles with
 * its animation stopped.
 */
using UnityEngine;

[AddComponentMenu("SGZ/Battle/AI/AINormalUnit")]
public class AINormalUnit : BattleNodeAI
{
    protected override void OnInit()
    {
        if (Node.IsLeft)
        {
            AddBuffByHalos();
        }
    }
    protected override void OnUpdate()
    {

 
        if (Node.InBattleGround)
        {
            // Setting the attack state after the move state lets a target in range override
            // movement within the same update.
            if (Node.CantMove == 0 && !Node.IsPasue)
            {
                Node.SetState<MoveAction>();
            }
            else
            {
                Node.SetState<NoneAction>();
            }

            if (Node.Dizziness > 0 || Node.Dance > 0)
            {
                if (Node.Dance > 0)
                {
                    if (Node.Ani.IsPlaying("victory11"))
                    {
                    }
                    else
                    {
                        Node.Ani.Play("victory11");
                    }
                }
                else
                {
                    if (Node.Ani.IsPlaying("daze11"))
                    {
                    }
                    else
                    {
                        Node.Ani.Play("daze11");
                    }
                }
            }
            else if (Node.CantAtt == 0 && !Node.IsPasue)
            {
                ActionCheckInfo info = GetAttackTargets(); ;
                if (info != null)
                {
                    AttackAction attackState = Node.SetState<AttackAction>();
                    StartCoroutine(attackState.DoAttack(info.MainTarget, info.Targets));
                }
            }
            else
            {
                Node.SetState<NoneAction>();
                Node.Ani.Stop();
            }
        }
    }
}
