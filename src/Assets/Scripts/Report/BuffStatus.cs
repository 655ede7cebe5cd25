/*
 * Base class for timed buffs built on LastingEffect. Init stores the config, the target node and
 * the coefficient, takes the duration from bci.TimeOfDuration, optionally spawns the visual
 * effect, and then calls the subclass's AttachBuff. Update runs the base timer only after Init has
 * finished. Once time passes fCloseATime, it calls DettchBuff and destroys the component. ReSet
 * restarts the timers with a new config. Subclasses override Calculation, AttachBuff and
 * DettchBuff, and call the base DettchBuff to unregister from the node and remove the effect.
 */
using UnityEngine;

/// <summary>
/// Buff基类
/// </summary>
public class BuffStatus:LastingEffect
{
    public BuffConfigItem bci;
    protected GameObject EffObj;
    public BattleNode BNode;
    public float Coefficient;
    /// <summary>
    /// Keeps Update from running the timer before Init has set the config and the node.
    /// </summary>
    private bool isSetOK=false;
    /// <summary>
    /// 開始
    /// </summary>
    public void Init(BuffConfigItem ibci, BattleNode node, float coefficient, bool isShowEff =true)
    {
        bci = ibci;
        BNode = node;
        Coefficient = coefficient;
        fCloseATime = bci.TimeOfDuration;
        if (isShowEff)
            CreateEffBuff();
        // Runs after bci, BNode and Coefficient are assigned, because subclass Calculation methods
        // read them.
        AttachBuff();
        fActiveTime = 0;
        isSetOK = true;
    }

    /// <summary>
    /// 重置Buff
    /// </summary>
    public void ReSet(BuffConfigItem ibci)
    {
        bci = ibci;
        time = 0;
        intervalTime = 0;
        nextTime = 0;
        // Only the config and the timers are refreshed; BNode and Coefficient keep their Init
        // values.
        fCloseATime = ibci.TimeOfDuration;
    }

    /// <summary>
    /// buff 需要执行的操作
    /// </summary>
    /// <param name="c"></param>
    protected virtual void DoSomething(GameObject c)
    {
        print("do someting...");
    }
    /// <summary>
    /// 创建Buff对应的特效
    /// </summary>
    void CreateEffBuff()
    {
        SkillListConfigItem skill = ConfigManager.GetConfig<SkillListConfigItem>(bci.SkillID);
        if (!string.IsNullOrEmpty(bci.SkillID))
        {
            //添加技能特效
            GameObject effbuf= Resources.Load("Skill/" + skill.ResName) as GameObject;
            EffObj = (GameObject)Instantiate(effbuf);
            // Parents the effect to the node so it moves with it, and uses the prefab's own
            // position as the local offset.
            EffObj.transform.parent = BNode.gameObject.transform;
            EffObj.transform.localPosition = effbuf.transform.position;

            //添加武器特效
            if (bci.IsAddWeapon)
            {
                AvatarCreator avatar = BNode.GetComponent<AvatarCreator>();
                // Finds the weapon bone by the path of the model name plus /Bip001/Bip001 Prop1
                // under the node, then reparents the effect there.
                Transform weapon = BNode.transform.Find(avatar.Model.name + "/Bip001/Bip001 Prop1");
                EffObj.transform.parent = weapon;
                EffObj.transform.localPosition = effbuf.transform.position;
                EffObj.transform.localRotation = effbuf.transform.rotation;
            }
        }
    }

    /// <summary>
    /// 持续特效
    /// </summary>
    protected virtual void Update()
    {
        if (isSetOK)
        {
            base.Update();
            // For example, with TimeOfDuration 5 the buff detaches on the first frame where time
            // exceeds 5.
            if (time > fCloseATime)
            {
                DettchBuff();
                Destroy(this);
            }
        }
    }
    /// <summary>
    /// //计算
    /// </summary>
    public virtual void Calculation()
    {
        
    }
    /// <summary>
    /// 属性直接附加的效果，float 类型
    /// 叠加类型的替换掉
    /// </summary>
    public virtual void AttachBuff()
    {

    }

    /// <summary>
    /// 处理完成,将要销毁时候执行的操作
    /// </summary>
    public virtual void DettchBuff()
    {
        // Subclass DettchBuff overrides call this to unregister from the node and destroy any
        // spawned effect.
        BNode.RemoveBuffData(this);
        if (EffObj)
            Destroy(EffObj);
    }
}
