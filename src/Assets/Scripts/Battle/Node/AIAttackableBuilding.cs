/*
 * Drives a building that can attack. On each update, if the target search returns a result, the
 * node enters its attack state and the attack runs as a coroutine.
 */
using UnityEngine;

[AddComponentMenu("SGZ/Battle/AI/AIAttackableBuilding")]
public class AIAttackableBuilding : AIBuilding
{
    protected override void OnUpdate()
    {
        base.OnUpdate();

        BattleNodeAI.ActionCheckInfo info = GetAttackTargets();

        if (info != null)
        {
            AttackAction attackState = Node.SetState<AttackAction>();
            StartCoroutine(attackState.DoAttack(info.MainTarget, info.Targets));
        }
    }
}
