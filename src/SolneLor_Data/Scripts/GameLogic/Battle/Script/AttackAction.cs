/*
 * Base for a unit's attack states. DoAttack runs one attack cycle as a coroutine and keeps
 * m_atking raised for the whole cycle. IsPlaying reports that flag, and BattleNodeAI does not run
 * OnUpdate while the current state is playing. Subclasses hook in through OnAttackStart,
 * OnAttackEnd and AniType. OnDective cancels a running cycle and clears the flag.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public abstract class AttackAction : BattleNodeAction
{
    public enum EmAtkAniType
    {
        Random,Atk11,Atk12
    }

    protected virtual IEnumerator OnAttackStart()
    {
        yield break;
    }

    protected virtual IEnumerator OnAttackEnd()
    {
        yield break;
    }

    protected BattleNode Target;
    protected List<BattleNode> Targets;
    protected bool m_atking = false;

    /// <summary>
    /// Filled on first use and never refreshed, so trail renderers added under this object later
    /// are not toggled.
    /// </summary>
    private TrailRenderer[] m_trails;
    protected void SetTrailsVisible(bool tf)
    {
        if (m_trails == null)
        {
            m_trails = GetComponentsInChildren<TrailRenderer>();
        }
        if (m_trails != null)
        {
            foreach (var trail in m_trails)
            {
                trail.enabled = tf;
            }
        }
    }

    public sealed override bool IsPlaying
    {
        get { return m_atking; }
    }

    public virtual EmAtkAniType AniType { get { return EmAtkAniType.Random; } }

    public virtual IEnumerator DoAttack(BattleNode target,List<BattleNode> tars)
    {
        // Target and Targets are overwritten even while a cycle is already running, so subclass
        // frame-event handlers always hit the newest target.
        Target = target;
        Targets = tars;
        if (m_atking)
        {
            yield break;
        }
        Node.AddAtkAngry();
        m_atking = true;
        Node.LookAt(Target);
        SetTrailsVisible(true);
        switch (AniType)
        {
            case EmAtkAniType.Random:
                Node.PlayAttackAni(true,Node.AtkRate);
                break;
            case EmAtkAniType.Atk11:
                // Atk11 and Atk12 animations run as separate coroutines that are not awaited here.
                StartCoroutine(Node.PlayAni(EmAnimation.Atk11,Node.AtkRate));
                break;
            case EmAtkAniType.Atk12:
                StartCoroutine(Node.PlayAni(EmAnimation.Atk12,Node.AtkRate));
                break;
            default:
                throw  new System.ArgumentOutOfRangeException();
        }
        // Awaited, so any wait a subclass puts in OnAttackStart lengthens the whole cycle before
        // the animation wait begins.
        yield return StartCoroutine(OnAttackStart());
        yield return new WaitForSeconds(Node.CurAniTime);
        SetTrailsVisible(false);
        // Pads the cycle out to AtkRate: with CurAniTime 0.6 and AtkRate 1.0, the node idles for
        // the remaining 0.4 seconds.
        if (Node.CurAniTime < Node.AtkRate && enabled)
        {
            Node.PlayIdleAni();//等待
            yield return new WaitForSeconds(Node.AtkRate - Node.CurAniTime);
        }
        yield return StartCoroutine(OnAttackEnd());
        m_atking = false;
    }

    /// <summary>
    /// Clearing m_atking lets the next DoAttack start instead of being rejected as already running.
    /// </summary>
    public override void OnDective()
    {
        base.OnDective();
        StopAllCoroutines();
        m_atking = false;
        SetTrailsVisible(false);
    }
}
