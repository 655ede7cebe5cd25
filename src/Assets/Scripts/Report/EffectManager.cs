using System.Collections;
using UnityEngine;

/// <summary>
/// 战斗效果管理：给节点附加 Buff，创建技能特效，暂停/恢复战场单位，持有大招特写界面
/// </summary>
public class EffectManager : MonoBehaviour
{
    /// <summary>
    /// 大招特写界面（战场创建时设置）
    /// </summary>
    public CameraSkillUI CamSkillUI { get; set; }

    #region Buff
    /// <summary>
    /// 给节点附加 Buff，节点已有同一 Buff 时重置它的时间
    /// </summary>
    /// <param name="level">技能等级</param>
    /// <param name="buffid">Buff 配置ID</param>
    /// <param name="node">目标节点</param>
    /// <param name="isShowEff">是否显示 Buff 特效</param>
    /// <returns>Buff 数值：系数1²×等级＋系数2×等级＋系数3</returns>
    public int BuffAdd(int level, int buffid, BattleNode node, bool isShowEff = true)
    {
        BuffConfigItem bci = ConfigManager.GetConfig<BuffConfigItem>(buffid.ToString());
        if (bci == null || node == null)
        {
            return 0;
        }
        float coefficient = Mathf.Pow(bci.Coefficient1, 2) * level + bci.Coefficient2 * level + bci.Coefficient3;
        foreach (BuffStatus old in node.GetComponents<BuffStatus>())
        {
            if (old.bci != null && old.bci.ID == bci.ID)
            {
                old.ReSet(bci);
                return (int)coefficient;
            }
        }
        BuffStatus buff = AddBuffComponent(node.gameObject, bci);
        buff.Init(bci, node, coefficient, isShowEff);
        return (int)coefficient;
    }

    /// <summary>
    /// 按 Buff 配置选择 Buff 类型
    /// </summary>
    private static BuffStatus AddBuffComponent(GameObject go, BuffConfigItem bci)
    {
        if (bci.CantMove || bci.CantAttack || bci.IsDizziness || bci.IsDance)
        {
            return go.AddComponent<BuffControl>();
        }
        if (bci.AddHp != 0 || bci.AddCount > 0)
        {
            return go.AddComponent<BuffHpChange>();
        }
        if (bci.SubDmg)
        {
            return go.AddComponent<BuffSubDmg>();
        }
        if (bci.AddDmg)
        {
            return go.AddComponent<BuffAddDmg>();
        }
        if (bci.ReboundDmg)
        {
            return go.AddComponent<BuffRebound>();
        }
        if (bci.SuckBlood)
        {
            return go.AddComponent<BuffVampire>();
        }
        if (bci.ApdAtk || bci.ApdDef || bci.ApdHp || bci.ApdHit || bci.ApdCrit || bci.ApdDge || bci.ApdMoveSpeed
            || bci.ApdAtkSpeed || bci.AddEnergy > 0)
        {
            return go.AddComponent<BuffAttribute>();
        }
        if (bci.ModelScale > 0 && bci.ModelScale != 1f)
        {
            return go.AddComponent<BuffModelScale>();
        }
        return go.AddComponent<BuffStatus>();
    }
    #endregion

    #region 特效
    /// <summary>
    /// 创建技能特效（受击特效放在目标身上）
    /// </summary>
    /// <param name="skillid">技能配置ID</param>
    /// <param name="type">特效类型</param>
    /// <param name="belong">施放者</param>
    /// <param name="target">目标</param>
    /// <returns></returns>
    public IEnumerator CreateEffectRes(string skillid, EffectPlayType type, GameObject belong, GameObject target)
    {
        SkillConfigItem cfg = ConfigManager.GetConfig<SkillConfigItem>(skillid);
        if (cfg == null || target == null)
        {
            yield break;
        }
        string effid;
        switch (type)
        {
            case EffectPlayType.Hit:
                effid = cfg.HitSkillId;
                break;
            default:
                effid = cfg.PlaySkillId;
                break;
        }
        SkillListConfigItem slci = ConfigManager.GetConfig<SkillListConfigItem>(effid);
        if (slci == null || string.IsNullOrEmpty(slci.ResName))
        {
            yield break;
        }
        GameObject pref = Resources.Load("Skill/" + slci.ResName) as GameObject;
        if (pref == null)
        {
            yield break;
        }
        GameObject eff = (GameObject)Instantiate(pref, target.transform.position, Quaternion.identity);
        SkillBehavior behavior = eff.GetComponentInChildren<SkillBehavior>();
        if (behavior != null)
        {
            behavior.SetSkillData(belong, target);
        }
        yield return null;
    }

    /// <summary>
    /// 特效播放完毕（SkillBehavior 通知）；特效由 SkillBehavior 自己销毁
    /// </summary>
    /// <param name="belong"></param>
    /// <param name="target"></param>
    /// <param name="selfObj"></param>
    public void EffectEnd(GameObject belong, GameObject target, GameObject selfObj)
    {
    }
    #endregion

    #region 暂停
    /// <summary>
    /// 暂停或恢复某一方的单位（except 除外，通常是放大招的单位）
    /// </summary>
    /// <param name="pause"></param>
    /// <param name="tag">leftTeam 或 rightTeam</param>
    /// <param name="except"></param>
    public void SetNodePasue(bool pause, string tag, GameObject except)
    {
        foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
        {
            if (go == except)
            {
                continue;
            }
            BattleNode node = go.GetComponent<BattleNode>();
            if (node != null)
            {
                node.IsPasue = pause;
            }
        }
    }
    #endregion
}
