/*
 * Damage-reduction data: stores Coefficient as subDmg together with the config's Percentage flag,
 * and registers the buff on the node under its cover ID.
 */
using UnityEngine;
/// <summary>
/// 伤害减免Buff
/// </summary>
public class BuffSubDmg : BuffStatus
{
    public bool bPercentage;
    public float subDmg;
    public override void  Calculation()
    {
        subDmg = Coefficient;
        bPercentage = bci.Percentage;
    }
    public override void  AttachBuff()
    {
        Calculation();
        BNode.AddBuff(bci.CoverID, this);
    }
}
