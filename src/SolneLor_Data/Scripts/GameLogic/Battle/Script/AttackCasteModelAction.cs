/*
 * On each frame event, re-collects every FlyAttack under the node, turns its collider on, and
 * stamps it with this node and its side.
 */
using UnityEngine;

[AddComponentMenu("SGZ/Battle/AttackAction/AttackCasteModelAction")]
public class AttackCasteModelAction : AttackAction
{
    private FlyAttack[] m_flyAttacks;
    public void OnFrameEvent(EmAnimationEventType eventType)
    {
        m_flyAttacks = Node.GetComponentsInChildren<FlyAttack>();
        foreach (var flyAttack in m_flyAttacks)
        {
            flyAttack.collider.enabled = true;
            flyAttack.BNode = Node;
            flyAttack.Side = Node.Side;
        }
    }
}
