/*
 * Works out how long a composite effect lasts, and drives its sprite animations along with the
 * base particle control. GetLength starts from the summed delays of Delay components on objects
 * that have no particle system, Animation or sprite animation. It raises that to the longest of
 * each non-looping particle system, Animation clip, sprite animation and Animator first clip, each
 * plus GetDelayTime. Start caches the active sprite animations, and Play and Stop forward to that
 * cache after the base call.
 */
using UnityEngine;

public class SGZAnimations : ParticleAnimationControl
{
    private SpriteAnimationControl[] m_uianis;

    public SGZAnimations()
        : base()
    {
    }

    // 保存最大值
    public override float GetLength()
    {
        float max = 0;
        Delay[] delayAlls = GetComponentsInChildren<Delay>(true);

        foreach (Delay delayAll in delayAlls)
        {
            if (delayAll.GetComponent<ParticleSystem>() != null || delayAll.GetComponent<Animation>() != null || delayAll.GetComponent<SpriteAnimationControl>() != null)
            {
                continue;
            }
            // These standalone delays add up. For example, 0.3 and 0.5 give a floor of 0.8, which
            // any longer part replaces.
            max += delayAll.delayTime;
        }

        ParticleSystem[] pses = GetParticles();
        if (pses != null)
        {
            foreach (ParticleSystem ps in pses)
            {
                // Looping systems don't count toward the length.
                if (ps.loop)
                {
                    continue;
                }

                float len = ps.duration + ps.startDelay + GetDelayTime(ps);
                if (len > max)
                {
                    max = len;
                }
            }
        }

        Animation[] anis = GetAnimations();
        if (anis != null)
        {
            foreach (Animation ani in anis)
            {
                if (ani.clip != null)
                {
                    float len = ani.clip.length + GetDelayTime(ani);
                    if (len > max)
                    {
                        max = len;
                    }
                }
            }
        }


        SpriteAnimationControl[] sas = GetSpritAnimations();
        if (sas != null)
        {
            foreach (SpriteAnimationControl sa in sas)
            {
                float len = sa.GetLength() + GetDelayTime(sa);
                if (len > max)
                {
                    max = len;
                }
            }
        }

        Animator[] anims = GetAnimators();
        if (anims != null)
        {
            foreach (Animator anim in anims)
            {
                // Wraps the animator's controller in a temporary override controller to reach its
                // clips. Only the first clip's original length counts.
                AnimatorOverrideController aoc = new AnimatorOverrideController();
                aoc.runtimeAnimatorController = anim.runtimeAnimatorController;
                float len = aoc.clips[0].originalClip.length + GetDelayTime(anim);
                if (len > max)
                {
                    max = len;
                }
            }
        }

        return max;
    }

    /// <summary>
    /// Returns the delayTime of the last Delay found on or under the component's object, not their
    /// sum, and 0 when there is none.
    /// </summary>
    private static float GetDelayTime(Component ps)
    {
        float f = 0f;
        Delay[] delays = ps.GetComponentsInChildren<Delay>(true);
        if (delays != null)
        {
            foreach (Delay d in delays)
            {
                f = d.delayTime;
            }
        }
        return f;
    }

    protected override void Play()
    {
        base.Play();
        if (m_uianis != null)
        {
            foreach (SpriteAnimationControl sac in m_uianis)
            {
                sac.Play();
            }
        }
        // Logs the computed Length on every play.
        LogsManager.Enqueue(this.Length.ToString());
    }

    public override void Stop()
    {
        base.Stop();
        if (m_uianis != null)
        {
            foreach (SpriteAnimationControl sac in m_uianis)
            {
                sac.Stop();
            }
        }
    }

    internal override void Start()
    {
        base.Start();
        // Without includeInactive, children that are inactive at Start are not cached, so they are
        // never played or stopped.
        m_uianis = GetComponentsInChildren<SpriteAnimationControl>();
    }

    public SpriteAnimationControl[] GetSpritAnimations()
    {

        return GetComponentsInChildren<SpriteAnimationControl>();
    }

}
