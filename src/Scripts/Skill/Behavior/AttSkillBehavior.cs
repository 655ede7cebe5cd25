/*
 * Adds hit detection to a skill effect. FindHitRangeByTargets records the targets within
 * HitDistance, and GetHitLst hands out each recorded target once. SetMirror flips and shifts the
 * effect toward its target.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttSkillBehavior : SkillBehavior
{

    [HideInInspector]
    [SerializeField]
    public bool IsActiveHit = false;

    public float OffsetX = 0f;

    public float HitDistance = 0.5f; // 默认50 距离单位

    /// <summary>
    /// A value of true means recorded but not yet returned by GetHitLst; false means already
    /// returned. A key is never added twice, so each target counts once for the life of this
    /// behavior.
    /// </summary>
    protected Dictionary<GameObject, bool> HitDic = new Dictionary<GameObject, bool>();

    public void Start()
    {
        base.Start();
        // SetMirror and FindRangeByTarget read MyTrans, so they depend on Start having run.
        MyTrans = this.transform;
    }


    protected void SetSkillAnimation(bool loop, bool onceDestroy)
    {
        IsLoop = loop;
        IsOnceDestroy = onceDestroy;
    }

    protected void SetMirror()
    {
        // When the target lies at a lower x, the x scale is negated and the effect moves OffsetX
        // to the left; otherwise it moves OffsetX to the right.
        Vector3 v3 = this.transform.position;
        if (MyTrans.position.x > TargetTrans.transform.position.x)
        {
            Vector3 vec = this.transform.localScale;
            this.transform.localScale = new Vector3(-vec.x, vec.y, vec.z);
            this.transform.position = new Vector3(v3.x - OffsetX, v3.y, v3.z);
        }
        else
        {
            this.transform.position = new Vector3(v3.x + OffsetX, v3.y, v3.z);
        }
    }

    public void ActiveHit()
    {
        IsActiveHit = true;
    }

    /// <summary>
    /// 传入对手 遍历被攻击范围 
    /// </summary>
    /// <param name="objs"></param>
    public void FindHitRangeByTargets(GameObject[] objs)
    {
        if (objs.Length > 0)
        {
            foreach (GameObject go in objs)
            {
                GameObject tempObj = FindRangeByTarget(go);
                if (tempObj && !HitDic.ContainsKey(tempObj))
                {
                    HitDic.Add(tempObj, true);
                }
            }
        }
    }

    /// <summary>
    /// 返回迭代好的数据
    /// </summary>
    public List<GameObject> GetHitLst()
    {
        List<GameObject> objLst = new List<GameObject>();

        // Returns the pending targets and marks them false, so the next call returns only targets
        // recorded since this one.
        if (HitDic.ContainsValue(true))
        {
            foreach (KeyValuePair<GameObject, bool> item in HitDic)
            {
                if (item.Value)
                {
                    objLst.Add(item.Key);
                }
            }
        }
        foreach (GameObject go in objLst)
        {
            HitDic[go] = false;
        }
        return objLst;
    }

    public GameObject FindRangeByTarget(GameObject obj)
    {
        if (obj)
        {
            Transform trans = obj.transform;
            Vector3 sTrans = MyTrans.transform.position;
            Vector3 v3 = trans.position;
            // The depth gap is shrunk by 2.7 before measuring. With self at (0,0,3) and a target
            // at (0.2,0,0), the target is treated as being at (0.2,0,2.7), about 0.36 away, which
            // is a hit at the default 0.5.
            if (sTrans.z > v3.z)
            {
                v3 += new Vector3(0, 0, 2.7f);
            }
            else if (sTrans.z < v3.z)
            {
				v3 -= new Vector3(0,0,2.7f);
            }

            float dis = Vector3.Distance(v3, sTrans);
            if (dis < HitDistance )
            {
                print("GameObject Is Hit!");
                return obj;
            }
        }

        return null;
    }
}
