/*
 * Building AI with no init or per-update behaviour of its own.
 */
using UnityEngine;

[AddComponentMenu("SGZ/Battle/AI/AIBuilding")]
public class AIBuilding : BattleNodeAI
{
    protected override void OnInit()
    {
    }

    protected override void OnUpdate()
    {
    }
}
