/*
 * Calculation copies Coefficient into suckAmount and copies the Percentage flag from the config.
 * AttachBuff registers the buff on the node under its cover ID.
 */
using UnityEngine;

/// <summary>
/// 伤害吸收Buff
/// </summary>
public class BuffVampire : BuffStatus
{
    /// <summary>
    /// 吸取值
    /// </summary>
    public float suckAmount;
    public bool bPercentage = true;
    public override void  Calculation()
    {
        bPercentage = bci.Percentage;
        suckAmount = Coefficient;
    }
    public override void  AttachBuff()
    {
        Calculation();
        BNode.AddBuff(bci.CoverID, this);
    }
}
