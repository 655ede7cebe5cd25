/*
 * Stores the buff's coefficient and percentage flag in its fields, then registers the buff on
 * BNode under the buff's CoverID.
 */
using UnityEngine;

public class BuffAddDmg : BuffStatus
{
    public bool bPercentage = false;
    public float addDmg = 0f;

    public override void Calculation()
    {
        this.addDmg = this.Coefficient;
        this.bPercentage = this.bci.Percentage;
    }

    public override void AttachBuff()
    {
        this.Calculation();
        this.BNode.AddBuff(this.bci.CoverID, this);
    }
}
