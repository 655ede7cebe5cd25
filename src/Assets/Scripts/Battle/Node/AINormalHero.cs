/*
 * Hero AI that adds skill casting on top of the normal unit's move-and-attack loop. Init sorts the
 * hero's skills into a big skill (type "3"), one buff skill (the first type "2") and a small
 * skill. It then applies halo and buff effects and picks the small skill's cooldown mode. On each
 * update, if no skill is playing and the hero is attacking or idle, SkillCheck may choose a skill
 * to cast; otherwise control falls through to the normal unit update. HandSkill fires the big
 * skill on demand.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[AddComponentMenu("SGZ/Battle/AI/AINormalHero")]
public class AINormalHero : AINormalUnit
{
    /// <summary>
    /// A value of -1 means the small skill is cast by chance; otherwise it holds the seconds left
    /// before the skill may fire again.
    /// </summary>
    private float m_skillcd;

    private NodeSkillData m_bigSkill;
    private NodeSkillData m_litSkill;
    private NodeSkillData m_litSkill2;

    /// <summary>
    /// Countdown between chance rolls in chance mode; it starts at 0, so the first check can roll.
    /// </summary>
    private float skillWaitTime;

    /// <summary>
    /// Time.time at the previous update, used to compute the elapsed time that drives the
    /// countdowns.
    /// </summary>
    private float m_time;

    public bool Skillable
    {
        get
        {
            // Rage of 100 or more makes the big skill available.
            return Node.Angry >= 100;
        }
    }

    protected override void OnInit()
    {
        // Every skill that is neither type "3" nor the first type "2" overwrites m_litSkill, so
        // the last such skill wins, and that includes a second type "2" skill.
        List<NodeSkillData> skills = Node.OriData.Skills;
        foreach (var item in skills)
        {
            if (item.SkillType == "3")
            {
                m_bigSkill = item;
            }
            else if (item.SkillType == "2" && m_litSkill2 == null)
            {
                m_litSkill2 = item;
            }
            else
            {
                m_litSkill = item;
            }
        }
        // count staggers floating halo messages: the hero's message waits count * 0.5 s, so count
        // 2 gives 1 s. It is passed by value, so increments inside AddBuff do not carry into the
        // second call or into CheckFateAndAttach.
        int count = AddBuffByHalos();

        EffectManager skillManager = AppRoot.GetInstance<EffectManager>();
        BattleField bf = (BattleField)Node.Battle;
        AddBuff(bf, m_litSkill, count, skillManager);
        AddBuff(bf, m_litSkill2, count, skillManager);

        bf.CheckFateAndAttach(Node, count);

        // A CD of -1 in the data switches the small skill to chance-based casting; any other value
        // starts it ready to fire.
        if (m_litSkill != null)
        {
            if (m_litSkill.CD == -1)
            {
                m_skillcd = -1;
            }
            else
            {
                m_skillcd = 0;
            }
        }

        // Seeds the baseline so the first update sees only the time since init.
        m_time = Time.time;
    }

    private void AddBuff(BattleField bf, NodeSkillData skill, int count, EffectManager skillManager)
    {
        // Building nodes get no buff skills applied.
        if (BattleField.Building.Contains(Node.name))
        {
            return;
        }

        // Only type "2" skills are applied as buffs here.
        if (skill == null || skill.SkillType != "2")
        {
            return;
        }

        // Buffs are applied only by left-side nodes.
        if (skill != null && Node.IsLeft)
        {
            BuffConfigItem cfgBuff = ConfigManager.GetConfig<BuffConfigItem>( skill.BufferID.ToString() );
            string buff = string.Empty;
            // A halo buffs the hero and every other non-building object with the same tag, and
            // shows a floating message over each one. The hero's own BuffAdd call passes true and
            // the allies' calls pass false.
            if (cfgBuff.IsHalo)
            {
                bf.AddHalo(Node.gameObject, skill);
                buff = bf.GetShowText(cfgBuff);
                int temp_div = skillManager.BuffAdd((int)skill.Level, (int)skill.BufferID, Node, true);

                HurtAction hurt = Node.gameObject.GetComponent<HurtAction>();
                // The text is the buff's label, then the value returned by BuffAdd, then "%↑" for
                // percentage buffs or "↑" otherwise.
                string num = buff + temp_div;
                if (cfgBuff.Percentage)
                {
                    num = num + "%↑";
                }
                else
                {
                    num = num + "↑";
                }
                StartCoroutine(hurt.PlayHaloMsg(num, new Color(0, 1, 0), count * 0.5f));
                count++;

                // Allies are found by matching the hero's tag; only those with a HurtAction get
                // the message (shown with no delay) and the buff.
                GameObject[] temlists = GameObject.FindGameObjectsWithTag(Node.transform.tag);
                BattleNode cfgNode = null;
                foreach (var item in temlists)
                {
                    if (!BattleField.Building.Contains(item.name))
                    {
                        if (item.name != Node.name)
                        {
                            hurt = item.GetComponent<HurtAction>();
                            if (hurt)
                            {
                                StartCoroutine(hurt.PlayHaloMsg(num, new Color(0, 1, 0), 0));
                                cfgNode = item.GetComponent<BattleNode>();
                                skillManager.BuffAdd((int)skill.Level, (int)skill.BufferID, cfgNode, false);
                            }
                        }
                    }
                }
            }
            else
            {
                // A non-halo buff is applied to the hero alone, with no message.
                skillManager.BuffAdd((int)skill.Level, (int)skill.BufferID, Node, true);
            }
        }
    }
    protected override void OnUpdate()
    {
        // Elapsed time since the last update feeds the skill countdowns.
        float timeDelta = Time.time - m_time;
        m_time = Time.time;

        // While Battle.IsSkilling is set, skill checks are skipped and the normal update runs.
        if (Battle.IsSkilling == false)
        {
            if (CurState is AttackAction || CurState is NoneAction)
            {
                List<BattleNode> targets;
                NodeSkillData skill = SkillCheck(out targets, timeDelta);
                if (skill != null)
                {
                    // A chosen skill is dropped, and the normal update is skipped this frame,
                    // while the hero can't move or attack. A cooldown-mode skill stays ready
                    // because only DoSkill resets m_skillcd, so it is retried on the next update.
                    if (Node.CantMove > 0 || Node.CantAtt > 0)
                    {
                        return;
                    }
                    DoSkill(skill, targets);

                    return;
                }
            }
        }

        base.OnUpdate();
    }

    private void DoSkill(NodeSkillData skill, List<BattleNode> skilltars)
    {
        SkillAction skillState = Node.SetState<SkillAction>();
        // The big skill spends all rage; other skills restart m_skillcd from their CD. In chance
        // mode the CD is -1, so this keeps the skill in chance mode.
        if (skill.SkillType == "3")
        {
            Node.Angry = 0;
        }
        else
        {
            m_skillcd = skill.CD;
        }
        skillState.PlayAni(skill, skilltars);

        Battle.OnPlaySkill(Node, skill);
    }

    public void HandSkill()
    {
        // Fires the big skill without checking rage; only the move and attack blocks stop it.
        List<BattleNode> tar = SkillTargetCheck(m_bigSkill);

        if (Node.CantMove > 0 || Node.CantAtt > 0)
        {
            return;
        }
        DoSkill(m_bigSkill, tar);
    }

    public NodeSkillData SkillCheck(out List<BattleNode> targets, float time)
    {
        // The big skill fires automatically only for the right team or for heroes with AutoSkill.
        // For any other hero, only HandSkill fires it.
        if (m_bigSkill != null && Node.Angry >= 100)
        {
            if (Node.tag == "rightTeam" || Node.OriData.AutoSkill)
            {
                targets = SkillTargetCheck(m_bigSkill);
                return m_bigSkill;
            }
        }

        // A small skill of buff type "2" is never cast here.
        if (m_litSkill != null && m_litSkill.SkillType != "2")
        {
            // In chance mode, once the wait runs out, each check rolls 0–99 and casts when the
            // roll is below SkillProb; SkillProb 30 casts on rolls 0–29. A success with targets
            // resets the wait to 1 s. A failed roll, or a success with no targets, leaves the wait
            // at or below 0, so it rolls again on the next check.
            if (m_skillcd == -1)
            {
                skillWaitTime -= time;
                if (skillWaitTime <= 0)
                {
                    int per = UnityEngine.Random.Range(0, 100);
                    if (per < m_litSkill.SkillProb)
                    {
                        targets = SkillTargetCheck(m_litSkill);
                        if (targets.Count > 0)
                        {
                            skillWaitTime = 1;
                            return m_litSkill;
                        }
                    }
                }
            }
            else
            {
                // In cooldown mode the skill is returned once ready, even if the target search
                // finds nothing.
                if (m_skillcd <= 0)
                {
                    targets = SkillTargetCheck(m_litSkill);
                    return m_litSkill;
                }
                else
                {
                    // The countdown drops by the elapsed time and is clamped at 0; a CD of 5 with
                    // 0.02 s updates is ready after about 250 checks. It only ticks while
                    // SkillCheck runs and no big skill is returned.
                    m_skillcd -= time;
                    if (m_skillcd < 0)
                    {
                        m_skillcd = 0;
                    }
                }
            }
        }

        targets = null;

        return null;
    }

    /// <summary>
    /// Searches for enemies with the skill's own area and search type instead of the hero's attack
    /// area.
    /// </summary>
    private List<BattleNode> SkillTargetCheck(NodeSkillData skillData)
    {
        TssSdtFloat xstart = skillData.AtkAreaX;
        TssSdtInt ystart = skillData.AtkAreaY;

        List<BattleNode> tar = GetEnemyTargets((int)ystart, (float)xstart, Node.Row, skillData.SeachType);

        return tar;
    }
}
