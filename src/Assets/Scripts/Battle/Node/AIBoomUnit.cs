/*
 * Normal unit AI whose node gets a zero death delay at init.
 */
using UnityEngine;

public class AIBoomUnit : AINormalUnit
{
    protected override void OnInit()
    {
        base.OnInit();

        Node.DeadDelay = 0;
    }
}
