/*
 * Plain melee attack that acts on any animation frame event. A living attacker with a living
 * Target that has a HurtAction deals normal damage. The target gains defensive rage from the
 * damage, and a kill grants the attacker rage.
 */
using UnityEngine;

[AddComponentMenu("SGZ/Battle/AttackAction/AttackNormalAction")]
public class AttackNormalAction : AttackAction,IAniEventRecive
{
    public void OnFrameEvent(int eventType)
    {
        if (Node.Hp <= 0) return; 
        if (Target == null || Target.transform == null)
        {
            return;
        }
        var hurt = Target.GetComponent<HurtAction>();
        if (hurt == null || Target.Hp <= 0)
        {
            return;
        }
        var hits = hurt.BeAttatk(Node, null, true);
        if (hits != null)
        {
            Target.AddDefAngry(hits.Value);
            if (hits.Kill)
            {
                Node.AddDeadAngry(Target.OriData.HeroType == 0);
            }
        }
    }
}
