/*
 * Healing attack that acts on every animation frame event, whatever its number. A living healer
 * with a Target that has a HurtAction gains 3 rage, heals Target and spawns EftGo at its own
 * position.
 */
using UnityEngine;

[AddComponentMenu("SGZ/Battle/AttackAction/AttackHealAction")]
public class AttackHealAction : AttackAction, IAniEventRecive
{
    public UnityEngine.GameObject EftGo;
    public void OnFrameEvent(int evttype)
    {
        if (Node.Hp <= 0) return;
        if (Target == null || Target.transform == null)
        {
            return;
        }
        var hurt = Target.GetComponent<HurtAction>();
        if (hurt == null)
        {
            return;
        }
        Node.Angry += 3.0f;
        hurt.BeHeal(Node);
        if(EftGo!=null)
        {
            Instantiate(EftGo, Node.transform.position, Quaternion.identity);
        }
    }
}
