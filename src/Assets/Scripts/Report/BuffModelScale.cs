/*
 * Scales the target's model uniformly to bci.ModelScale while the buff lasts. Calculation saves
 * the previous localScale so that DettchBuff can put it back.
 */
using System;
using UnityEngine;
/// <summary>
/// 改变自身模型
/// </summary>
public class BuffModelScale : BuffStatus
{
    public Vector3 baseScale;
    public override void  Calculation()
    {
        baseScale = BNode.gameObject.transform.localScale;
    }
    public override void  AttachBuff()
    {
        // Calculation must run before the scale is overwritten, or baseScale would hold the buffed
        // scale.
        Calculation();
        BNode.gameObject.transform.localScale = new Vector3(bci.ModelScale, bci.ModelScale, bci.ModelScale);
        BNode.AddBuff(bci.CoverID, this);
    }
    public override void  DettchBuff()
    {
        BNode.gameObject.transform.localScale = baseScale;
        BNode.RemoveBuffData(this);
        base.DettchBuff();
        UnityEngine.Object.Destroy(this);
    }
}
