/*
 * Ranged attack that spawns one projectile from FlyObj at the start of each attack cycle, at an
 * offset from this unit. The projectile gets a FlyAttack carrying the attacker and its side, a
 * gravity-free Rigidbody and a Line mover aimed at the target. The attack then waits AtkRate
 * seconds before DoAttack continues.
 */
using System.Collections;
using UnityEngine;

public class AttackBuildingCasteLineAction : AttackAction
{
    public GameObject FlyObj;
    public Vector3 Offset;
    public float Delay;
    public float Speed;

    protected override IEnumerator OnAttackStart()
    {
        if (Target == null || Target.transform == null)
        {
            yield break;
        }
        var tarpos = Target.transform.position;
        var fo = CreateFlyObject();
        var flyatk = fo.GetComponent<FlyAttack>();
        if (flyatk == null) flyatk = fo.AddComponent<FlyAttack>();
        flyatk.BNode = Node;
        flyatk.Side = Node.Side;
        flyatk.NeedDestroy = true;
        flyatk.Delay = Delay;
        var rig = fo.GetComponent<Rigidbody>();
        if (rig == null) rig = fo.AddComponent<Rigidbody>();
        rig.useGravity = false;
        SetCasteWay(fo, Target,tarpos);
        // This wait comes before DoAttack's animation wait, because DoAttack awaits OnAttackStart,
        // so every cycle grows by AtkRate seconds.
        yield return new WaitForSeconds(Node.AtkRate);
    }

    private GameObject CreateFlyObject()
    {
        // Offset.x is scaled by MoveDir and the yaw is set to MoveDir*90 degrees; with MoveDir 1
        // the projectile spawns Offset.x ahead and faces 90.
        Vector3 pos = transform.position + new Vector3(Offset.x * MoveDir, Offset.y, 0);
        var fo = (GameObject)Instantiate(FlyObj, pos, Quaternion.identity);
        fo.transform.eulerAngles = new Vector3(0, MoveDir * 90, 0);
        return fo;
    }

    private void SetCasteWay(GameObject flygo, BattleNode target,Vector3 targetpos)
    {
        var attack = flygo.GetComponent<Line>();
        if (attack == null) attack = flygo.AddComponent<Line>();
        attack.Speed = Speed;
        attack.Delay = Delay;
        if (target != null)
        {
            attack.Target = target.transform;
        }
        else
        {
            attack.TargetPos = targetpos;
        }
    }
}
