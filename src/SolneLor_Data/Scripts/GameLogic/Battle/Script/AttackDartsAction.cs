/*
 * Thrown-weapon attack on the Atk12 animation. Frame event 1 deals a normal hit to Target. About
 * 0.25 seconds after attack start, the ThrowBomb in tb is thrown at Target. HitEnemy applies the
 * skill loaded in Awake to a struck object, spawning its hit effect and dealing its damage, but
 * only when that skill searches enemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("SGZ/Battle/AttackAction/AttackNormalAction")]
public class AttackDartsAction : AttackAction, IAniEventRecive
{
    private SkillConfigItem m_skillcfg;
    public ThrowBomb tb;
    private void Awake()
    {
        // Looked up once; if this config is missing, HitEnemy does nothing.
        m_skillcfg = ConfigManager.GetConfig<SkillConfigItem>("130015");
    }

    public override EmAtkAniType AniType
    {
        get { return EmAtkAniType.Atk12; }
    }

    public void OnFrameEvent(int eventType)
    {
        // Dead attackers deal no damage, and event numbers other than 1 are ignored.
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
            // Normal damage, with no skill and flag true. The target gains defensive rage from the
            // damage value, and a kill gives the attacker rage flagged by whether the target's
            // HeroType is 0.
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
        // Not awaited, so DoAttack's animation wait starts at once; OnDective's StopAllCoroutines
        // cancels the throw if it comes within 0.25 seconds.
        StartCoroutine(DoEffect());
        yield break;
    }

    private IEnumerator DoEffect()
    {
        yield return new WaitForSeconds(0.25f);
        tb.AttObjs = Target.transform;
        tb.Throw(Node);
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
