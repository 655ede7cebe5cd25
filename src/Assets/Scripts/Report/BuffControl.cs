/*
 * Applies control effects from a buff config. Calculation copies four flags from bci. AttachBuff
 * raises the matching counters on the target node and registers the buff under its cover ID.
 * DettchBuff lowers the same counters before the base cleanup. Because these are counters and not
 * flags, a counter only returns to its earlier value once each buff that raised it has detached.
 */
using System;
using UnityEngine;
/// <summary>
/// Buff形控制
/// </summary>
public class BuffControl : BuffStatus
{
    public bool  bCantMove;//是否可以移动
    public bool  bCantAtt;//是否可以攻击
    public bool  bDizziness; //眩晕
    public bool  bDance; //跳舞
    public override void  Calculation()
    {
        bCantMove = bci.CantMove;
        bCantAtt = bci.CantAttack;
        bDizziness = bci.IsDizziness;
        bDance = bci.IsDance;
    }
    public override void  AttachBuff()
    {
        Calculation();
        // A missing node, or a node whose name is listed in BattleField.Building, gets no effect,
        // and the component destroys itself instead.
        if (BNode && !BattleField.Building.Contains(BNode.name))
        {
            if (bCantAtt)
            {
                BNode.CantAtt++;
            }
            if (bCantMove)
            {
                BNode.CantMove++;
            }
            if (bDizziness)
            {
                BNode.Dizziness++;
            }
            if (bDance)
            {
                BNode.Dance++;
            }
            BNode.AddBuff(bci.CoverID, this);
            // Stops the target's current animation as soon as the control effect lands.
            BNode.Ani.Stop();
        }
        else
        {
            UnityEngine.Object.Destroy(this);
        }
    }
    public override void  DettchBuff()
    {
        // Uses the flags saved at attach time, so each decrement matches exactly one earlier
        // increment.
        if (bCantAtt)
        {
            BNode.CantAtt--;
        }
        if (bCantMove)
        {
            BNode.CantMove--;
        }
        if (bDizziness)
        {
            BNode.Dizziness--;
        }
        if (bDance)
        {
            BNode.Dance--;
        }
        base.DettchBuff();
        UnityEngine.Object.Destroy(this);
    }
}
