using UnityEngine;

/// <summary>
/// 关卡节点得星后,星星特效飞向星位
/// </summary>
public class MoveEffStar : MonoBehaviour
{
    /// <summary>
    /// 星星飞向的位置
    /// </summary>
    public Transform Target;

    public float MoveTime = 0.5f;

    private Vector3 m_startPos;

    internal void Awake()
    {
        m_startPos = transform.localPosition;
    }

    /// <summary>
    /// 播放飞星特效
    /// </summary>
    public void PlayMoveEff()
    {
        transform.localPosition = m_startPos;
        iTween.MoveTo(gameObject, iTween.Hash("position", Target.position, "time", MoveTime, "oncomplete", "OnMoveEnd", "oncompletetarget", gameObject, "EaseType", "linear"));
    }

    void OnMoveEnd()
    {
        gameObject.SetActive(false);
    }
}
