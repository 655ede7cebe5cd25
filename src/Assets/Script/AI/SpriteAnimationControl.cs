/*
 * Shows a sprite animation in repeating bursts. After Play, a coroutine reveals the sprite, runs
 * the animation once and hides it, then waits a random delay and repeats until Stop clears
 * Playing. Awake hides both components, so nothing is visible until the first cycle starts.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UISpriteAnimation))]
public class SpriteAnimationControl : MonoBehaviour
{
    public bool PlayOnAwake;
    public bool DestroyOnEnd;
    public bool Playing { get; private set; }
    private UISpriteAnimation m_ani;
    private UISprite m_sp;
    /// <summary>
    /// The delay between bursts is Random.Range(RandomTimeMin, RandomTimeMax) seconds, so the
    /// defaults give between 5 and 10 seconds.
    /// </summary>
    public float RandomTimeMin = 5;
    public float RandomTimeMax = 10;
    internal void Awake()
    {
        m_ani = GetComponent<UISpriteAnimation>();
        m_ani.loop = false;
        m_ani.enabled = false;
        m_sp = GetComponent<UISprite>();
        m_sp.enabled = false;
    }

    internal void Start()
    {
        if (PlayOnAwake && enabled)
        {
            Play();
        }
    }


    internal void Play()
    {
        Playing = true;
        StartCoroutine(WaitPlay());
    }

    public void Stop()
    {
        Playing = false;
    }

    private IEnumerator WaitPlay()
    {
        while (true)
        {
            Show(true);
            if (!Playing)
            {
                Show(false);
                yield break;
            }
            m_ani.Reset();
            while (m_ani.isPlaying)
            {
                if (!Playing)
                {
                    Show(false);
                    yield break;
                }
                yield return 1;
            }
            Show(false);
            yield return new WaitForSeconds(Random.Range(RandomTimeMin, RandomTimeMax));
        }
    }

    private void Show(bool tf)
    {
        m_ani.enabled = tf;
        m_sp.enabled = tf;
        // Destruction happens only when a cycle ends on its own. After Stop, Playing is false, so
        // hiding the sprite leaves the object alive.
        if (!tf && Playing && DestroyOnEnd)
        {
            Destroy(gameObject);
        }
    }

    public float GetLength()
    {
        m_ani = GetComponent<UISpriteAnimation>();
        if (m_ani == null)
        {
            return 0;
        }
        // Gives the duration in seconds: 12 frames at 24 fps gives 0.5. The component is looked up
        // again here, so this also works before Awake has run.
        return m_ani.frames / (float)m_ani.framesPerSecond;
    }

}
