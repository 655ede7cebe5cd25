/*
 * Chain-lightning attack on the Atk12 animation. Frame event 1 deals a normal hit to Target. About
 * 0.4 seconds after attack start, a ChainLightning object is built from the skill list entry
 * linked to the skill loaded in Awake, and is given the caster's left-hand bone, Node and Target.
 * HitEnemy applies that skill's hit effect and damage to a struck object when the skill searches
 * enemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("SGZ/Battle/AttackAction/AttackNormalAction")]
public class AttackLightAction : AttackAction, IAniEventRecive
{
    private SkillConfigItem m_skillcfg;
    private SkillListConfigItem slci;
    public ThrowBomb tb;
    void  Awake()
    {
        m_skillcfg = ConfigManager.GetConfig<SkillConfigItem>("130017");
        // The skill list entry is found through the skill's PlaySkillId, and its ResName names the
        // lightning prefab under Resources/Skill.
        slci = ConfigManager.GetConfig<SkillListConfigItem>(m_skillcfg.PlaySkillId);
    }

    public override EmAtkAniType AniType
    {
        get { return EmAtkAniType.Atk12; }
    }

    public void OnFrameEvent(int eventType)
    {
        // Only event 1 hits, and only while this node is alive.
        if (Node.Hp <= 0) return;
        if (eventType == 1)
        {
            if (Target == null || Target.transform == null)
            {
                return;
            }
            var hurt = Target.GetComponent<HurtAction>();
            if (hurt == null || Target.Hp <= 0)
            {
                return;
            }
            var hits = hurt.BeAttatk(Node, null, true);
            if (hits != null)
            {
                Target.AddDefAngry(hits.Value);
                if (hits.Kill)
                {
                    Node.AddDeadAngry(Target.OriData.HeroType == 0);
                }
            }
        }
    }

    protected override IEnumerator OnAttackStart()
    {
        StartCoroutine(DoEffect());
        yield break;
    }

    private IEnumerator DoEffect()
    {
        yield return new WaitForSeconds(0.4f);
        var go = new GameObject { name = "ChainLightEff" };
        var cl = go.AddComponent<ChainLightning>();
        // The side passed on comes from the root object's tag, not from Node.Side.
        bool isLeft = "leftTeam" == transform.root.tag;
        cl.Light = Resources.Load("Skill/" + slci.ResName) as GameObject;
        // The hand is looked up under this object's parent, in a sibling named after this object
        // plus (Clone), through the Biped bone chain; that hierarchy must exist for the chain to
        // be set up.
        var lHand = transform.parent.Find(transform.name + "(Clone)/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand");
        cl.SetBattleNode(lHand.gameObject, Node, Target, isLeft);
        cl.Link(0);
    }

    protected override IEnumerator OnAttackEnd()
    {
        yield break;
    }
    internal void HitEnemy(GameObject obj)
    {
            if (m_skillcfg != null && (SeachType)m_skillcfg.SeachType == SeachType.Enemy)
            {
                var effectManager = AppRoot.GetInstance<EffectManager>();
                StartCoroutine(effectManager.CreateEffectRes(m_skillcfg.ID, EffectPlayType.Hit,
                    this.transform.root.gameObject, obj));
                var hurt = obj.GetComponent<HurtAction>();
                var node = obj.GetComponent<BattleNode>();
                if (hurt != null && node != null && node.Hp > 0)
                {
                    // Skill damage uses the loaded config with flag false, unlike the frame-event
                    // hit; the rage bookkeeping is the same.
                    var beHurt = hurt.BeAttatk(Node, m_skillcfg, false);
                    if (beHurt != null)
                    {
                        node.AddDefAngry(beHurt.Value);
                        if (beHurt.Kill)
                        {
                            Node.AddDeadAngry(node.OriData.HeroType == 0);
                        }
                    }
                }
            }
    }
}
