using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 放技能：大招时其他单位暂停、己方武将播放特写，技能生效时伤害敌方目标并附加技能的 Buff
/// </summary>
[AddComponentMenu("SGZ/Battle/Action/SkillAction")]
public class SkillAction : BattleNodeAction
{
    private bool m_playing;

    public override bool IsPlaying
    {
        get { return m_playing; }
    }

    /// <summary>
    /// 播放技能
    /// </summary>
    /// <param name="skill"></param>
    /// <param name="targets"></param>
    public void PlayAni(NodeSkillData skill, List<BattleNode> targets)
    {
        StartCoroutine(DoSkill(skill, targets));
    }

    private IEnumerator DoSkill(NodeSkillData skill, List<BattleNode> targets)
    {
        m_playing = true;
        SkillConfigItem cfg = ConfigManager.GetConfig<SkillConfigItem>(skill.CfgID);
        BattleField battle = (BattleField)Node.Battle;
        EffectManager em = AppRoot.GetInstance<EffectManager>();
        bool isbig = skill.SkillType == "3";
        if (isbig)
        {
            battle.IsSkilling = true;
            em.SetNodePasue(true, "leftTeam", Node.gameObject);
            em.SetNodePasue(true, "rightTeam", Node.gameObject);
            if (Node.IsLeft && em.CamSkillUI != null)
            {
                string sound = Node.OriData.Sound != null ? Node.OriData.Sound.SpSkill : string.Empty;
                em.CamSkillUI.SetData(Node.OriData.DefaultModel, skill.CfgID);
                yield return StartCoroutine(em.CamSkillUI.Play(sound));
            }
        }
        if (targets != null && targets.Count > 0)
        {
            Node.LookAt(targets[0]);
        }
        float playtime = cfg != null ? cfg.PlayTime : 0;
        StartCoroutine(Node.PlayAni(isbig ? EmAnimation.SpSkill11 : EmAnimation.Skill11, playtime));
        if (playtime <= 0)
        {
            playtime = Node.CurAniTime;
        }
        yield return new WaitForSeconds(playtime * 0.5f);
        if (cfg != null)
        {
            DoHit(cfg, skill.Level, targets, em);
        }
        yield return new WaitForSeconds(playtime * 0.5f);
        if (isbig)
        {
            em.SetNodePasue(false, "leftTeam", Node.gameObject);
            em.SetNodePasue(false, "rightTeam", Node.gameObject);
            battle.IsSkilling = false;
            HurtAction hurt = Node.GetComponent<HurtAction>();
            if (hurt != null)
            {
                hurt.enabled = true;
            }
        }
        m_playing = false;
    }

    /// <summary>
    /// 技能生效：敌方目标受到技能伤害，Buff 附加到目标（技能目标类型为自身时附加到自己）
    /// </summary>
    private void DoHit(SkillConfigItem cfg, int level, List<BattleNode> targets, EffectManager em)
    {
        int[] buffs = new[] { cfg.BufferID, cfg.BufferID2, cfg.BufferID3 };
        if (cfg.TargetType == 1)
        {
            foreach (int buff in buffs)
            {
                if (buff != 0)
                {
                    em.BuffAdd(level, buff, Node);
                }
            }
        }
        if (targets == null)
        {
            return;
        }
        foreach (BattleNode target in targets)
        {
            if (target == null || target.Hp <= 0)
            {
                continue;
            }
            if (target.Side != Node.Side)
            {
                HurtAction hurt = target.GetComponent<HurtAction>();
                if (hurt == null)
                {
                    continue;
                }
                StartCoroutine(em.CreateEffectRes(cfg.ID, EffectPlayType.Hit, Node.gameObject, target.gameObject));
                HurtAction.HurtInfo hits = hurt.BeAttatk(Node, cfg, false);
                if (hits != null)
                {
                    target.AddDefAngry(hits.Value);
                    if (hits.Kill)
                    {
                        Node.AddDeadAngry(target.OriData.HeroType == 0);
                    }
                }
            }
            if (cfg.TargetType == 1 || target.Hp <= 0)
            {
                continue;
            }
            foreach (int buff in buffs)
            {
                if (buff != 0)
                {
                    em.BuffAdd(level, buff, target);
                }
            }
        }
    }
}
