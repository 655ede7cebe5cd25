/*
 * Frame-event projectile attack with a Parabola mover given Speed and G. Unlike the Line variant,
 * Delay goes only to FlyAttack, not to the mover.
 */
using UnityEngine;
[AddComponentMenu("SGZ/Battle/AttackAction/AttackCasteParabolaAction")]
public class AttackCasteParabolaAction : AttackCasteAction<Parabola>
{
    public float Speed = 1.0f;
    public float G = 1.0f;
    protected override void InitMoveWayArg(Parabola moveway)
    {
        moveway.Speed = Speed;
        moveway.G = G;
    }
}
