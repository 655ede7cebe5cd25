using UnityEngine;

/// <summary>
/// 特效播放控制：开始时播放物体下所有的粒子与动画，Length 为特效的播放时长
/// </summary>
public class ParticleAnimationControl : MonoBehaviour
{
    /// <summary>
    /// 播放时长
    /// </summary>
    public float Length { get; private set; }

    internal virtual void Start()
    {
        Length = GetLength();
        Play();
    }

    /// <summary>
    /// 播放时长：不循环的粒子（持续时间＋开始延迟）与动画片段中最长的
    /// </summary>
    /// <returns></returns>
    public virtual float GetLength()
    {
        float max = 0;
        foreach (ParticleSystem ps in GetParticles())
        {
            if (!ps.loop && ps.duration + ps.startDelay > max)
            {
                max = ps.duration + ps.startDelay;
            }
        }
        foreach (Animation ani in GetAnimations())
        {
            if (ani.clip != null && ani.clip.length > max)
            {
                max = ani.clip.length;
            }
        }
        return max;
    }

    /// <summary>
    /// 播放
    /// </summary>
    protected virtual void Play()
    {
        foreach (ParticleSystem ps in GetParticles())
        {
            ps.Play();
        }
        foreach (Animation ani in GetAnimations())
        {
            ani.Play();
        }
    }

    /// <summary>
    /// 停止
    /// </summary>
    public virtual void Stop()
    {
        foreach (ParticleSystem ps in GetParticles())
        {
            ps.Stop();
        }
        foreach (Animation ani in GetAnimations())
        {
            ani.Stop();
        }
    }

    public ParticleSystem[] GetParticles()
    {
        return GetComponentsInChildren<ParticleSystem>();
    }

    public Animation[] GetAnimations()
    {
        return GetComponentsInChildren<Animation>();
    }

    public Animator[] GetAnimators()
    {
        return GetComponentsInChildren<Animator>();
    }
}
