/*
 * Frame-event projectile attack with a straight-line mover, which gets this component's Speed and
 * the base Delay.
 */
using UnityEngine;

[AddComponentMenu("SGZ/Battle/AttackAction/AttackCasteLineAction")]
public class AttackCasteLineAction : AttackCasteAction<Line>
{
    public float Speed = 1.0f;
    protected override void InitMoveWayArg(Line moveway)
    {
        moveway.Speed = Speed;
        moveway.Delay = Delay;
    }
}
