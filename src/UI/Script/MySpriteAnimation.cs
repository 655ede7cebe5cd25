using UnityEngine;

/// <summary>
/// 技能图片的序列帧动画:可循环,播完后可销毁
/// </summary>
[RequireComponent(typeof(UISpriteAnimation))]
public class MySpriteAnimation : MonoBehaviour
{
    /// <summary>
    /// 播完后销毁
    /// </summary>
    public bool DestroyOnEnd;

    private UISpriteAnimation m_ani;

    private UISpriteAnimation Ani
    {
        get
        {
            if (m_ani == null)
            {
                m_ani = GetComponent<UISpriteAnimation>();
            }
            return m_ani;
        }
    }

    /// <summary>
    /// 循环播放
    /// </summary>
    public bool loop
    {
        get { return Ani.loop; }
        set { Ani.loop = value; }
    }

    internal void Update()
    {
        if (DestroyOnEnd && !Ani.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
