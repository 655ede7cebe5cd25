/*
 * Effect object that follows either its owner or its target on each physics step and removes
 * itself after DestroyTime seconds. SetBuffSkill supplies the owner, the target, the lifetime and
 * which of the two to follow.
 */
using UnityEngine;

public class BuffSkill : AttSkillBehavior
{
    private float StartTime=0;
    public float DestroyTime = 10;
    private bool IsSelf;

    public BuffSkill()
    {
    }

    public void SetBuffSkill(GameObject belong, GameObject target, float dTime, bool isSelf)
    {
        SetSkillData(belong, target);
        DestroyTime = dTime;
        IsSelf = isSelf;
    }

    void Start()
    {
        SetSkillAnimation(true, false);
        base.Start();
    }

	void FixedUpdate () 
    {
        // Inside FixedUpdate, Time.deltaTime equals the fixed step, so StartTime counts game
        // seconds.
        StartTime += Time.deltaTime;
        if (StartTime > DestroyTime)
        {
            DestroySelf();
            return;
        }
        if (IsSelf)
        {
            if (BelongTrans)
            {
                MyTrans.position = BelongTrans.transform.position + effectOffset;
            }
            else
            {
                // When the followed object is gone, the whole root hierarchy is destroyed, not
                // just this component.
                Destroy(transform.root.gameObject);
            }
        }
        else
        {
            if (TargetTrans)
            {
                MyTrans.position = TargetTrans.transform.position + effectOffset;
            }
            else
            {
                Destroy(transform.root.gameObject);
            }
        }
    }
}
