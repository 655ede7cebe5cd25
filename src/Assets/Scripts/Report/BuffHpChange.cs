/*
 * Applies Coefficient through HurtAction.BeHeal in timed ticks. Calculation loads the tick count
 * and the interval from the config. On each Update, after the base timer advances, ChangeHp fires
 * one tick once time reaches nextTime, until hitCount runs out.
 */
using System;
using UnityEngine;
/// <summary>
/// 持续伤害或治疗
/// </summary>
public class BuffHpChange : BuffStatus
{
    /// <summary>
    /// 改变血量
    /// </summary>
    protected override void  Update()
    {
        base.Update();
        ChangeHp();
    }
    /// <summary>
    /// 改变
    /// </summary>
    protected void  ChangeHp()
    {
        BattleNode enemyNode = transform.GetComponent<BattleNode>();
        if (enemyNode != null && enemyNode.Battle.GameStart && isActive && hitCount > 0)
        {
            // An intervalTime of 0 means no tick has fired yet, so the first tick lands on the
            // first frame that qualifies. For example, a first tick at time 0.2 with interval 1
            // schedules the next at 1.2.
            if (intervalTime == 0 || time >= nextTime)
            {
                nextTime = time + fIntervalTime;
                intervalTime = time;
                HurtAction ha = BNode.GetComponent<HurtAction>();
                if (ha)
                    ha.BeHeal((int)Coefficient);
                hitCount--;
            }
            else if (intervalTime == time && hitCount > 0)
            {
                HurtAction ha = BNode.gameObject.GetComponent<HurtAction>();
                ha.BeHeal((int)Coefficient);
            }
        }
    }
    public override void  Calculation()
    {
        hitCount = bci.AddCount;
        fIntervalTime = bci.AddIntervalTime;
    }
    public override void  AttachBuff()
    {
        Calculation();
        BNode.AddBuff(bci.CoverID, this);
    }
    public override void  DettchBuff()
    {
        base.DettchBuff();
        BNode.RemoveBuffData(this);
        UnityEngine.Object.Destroy(this);
    }
}
