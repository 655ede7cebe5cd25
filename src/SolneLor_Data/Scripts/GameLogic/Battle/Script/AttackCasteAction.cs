/*
 * Generic ranged attack that launches its projectile from an animation frame event rather than at
 * attack start. Each OnFrameEvent call with a live Target spawns a FlyObj copy at the offset
 * mirrored by MoveDir. It attaches FlyAttack and a gravity-free Rigidbody and adds a mover of type
 * T. Subclasses set the mover's parameters in InitMoveWayArg, which runs before the mover's target
 * is assigned.
 */
using UnityEngine;

public abstract class AttackCasteAction<T> : AttackAction where T : MoveWay
{
    public GameObject FlyObj;
    public Vector3 Offset;
    public float Delay;

    void OnFrameEvent(EmAnimationEventType eventType)
    {
        if (Target == null || Target.transform == null)
        {
            return;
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
        SetCasteWay(fo, Target, tarpos);
    }

    private void SetCasteWay(GameObject flygo, BattleNode target, Vector3 targetpos)
    {
        var attack = flygo.GetComponent<T>();
        if (attack == null) attack = flygo.AddComponent<T>();
        InitMoveWayArg(attack);
        // When a node is given, the mover follows its transform; otherwise it flies to the
        // position captured when the event fired.
        if (target != null)
        {
            attack.Target = target.transform;
        }
        else
        {
            attack.TargetPos = targetpos;
        }
    }

    protected abstract void InitMoveWayArg(T moveway);

    private GameObject CreateFlyObject()
    {
        Vector3 pos = transform.position + new Vector3(Offset.x * MoveDir, Offset.y, 0);
        var fo = (GameObject)Instantiate(FlyObj, pos, Quaternion.identity);
        fo.transform.eulerAngles = new Vector3(0, MoveDir * 90, 0);
        return fo;
    }
}
