/*
 * Stores rebound data on the node: Coefficient as the amount, plus the config's Percentage flag.
 * The buff is registered under its cover ID.
 */
using UnityEngine;

/// <summary>
/// 反弹的伤害
/// </summary>
public class BuffRebound : BuffStatus
{
    public float reboundNum;
    public bool bPercentage = true;
    public override void  Calculation()
    {
        bPercentage = bci.Percentage;
        reboundNum = Coefficient;
    }
    public override void  AttachBuff()
    {
        Calculation();
        BNode.AddBuff(bci.CoverID, this);
    }
}
