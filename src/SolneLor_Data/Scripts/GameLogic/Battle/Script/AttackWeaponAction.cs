/*
 * Thrown-weapon chain attack on the Atk12 animation. Frame event 1 deals a normal hit to Target.
 * About 0.5 seconds after attack start, a ChainWeapon is built with a weapon prefab loaded from
 * Resources and is given this object, Node and Target. HitEnemy applies the skill loaded in Awake,
 * with its hit effect and damage, to a struck object when that skill searches enemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("SGZ/Battle/AttackAction/AttackNormalAction")]
public class AttackWeaponAction : AttackAction, IAniEventRecive
{
    private SkillConfigItem m_skillcfg;
    private void Awake()
    {
        m_skillcfg = ConfigManager.GetConfig<SkillConfigItem>("130016");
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

    public override EmAtkAniType AniType
    {
        get { return EmAtkAniType.Atk12; }
    }

    protected override IEnumerator OnAttackStart()
    {
        StartCoroutine(DoEffect());
        yield break;
    }

    private IEnumerator DoEffect()
    {
        // OnAttackStart starts this without awaiting it, so the delay runs alongside the animation
        // wait; OnDective cancels it if it comes first.
        yield return new WaitForSeconds(0.5f);
        var go = new GameObject { name = "ChainWeapon" };
        var cl = go.AddComponent<ChainWeapon>();
        // The side passed to ChainWeapon comes from the root object's tag.
        bool isLeft = "leftTeam" == transform.root.tag;
        cl.Weapon = Resources.Load("Skill/feibiaonvbingwuqi") as GameObject;
        cl.SetBattleNode(gameObject, Node, Target, isLeft);
        cl.Link(0);
    }

    protected override IEnumerator OnAttackEnd()
    {
        yield break;
    }
    internal void HitEnemy(GameObject obj)
    {
            // A missing config, or a search type other than Enemy, makes HitEnemy do nothing.
            if (m_skillcfg != null && (SeachType)m_skillcfg.SeachType == SeachType.Enemy)
            {
                var effectManager = AppRoot.GetInstance<EffectManager>();
                StartCoroutine(effectManager.CreateEffectRes(m_skillcfg.ID, EffectPlayType.Hit,
                    this.transform.root.gameObject, obj));
                var hurt = obj.GetComponent<HurtAction>();
                var node = obj.GetComponent<BattleNode>();
                if (hurt != null && node != null && node.Hp > 0)
                {
                    // Skill damage, with the config and flag false, differs from the frame-event
                    // hit's normal damage; defensive rage and kill rage follow the same rule.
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
