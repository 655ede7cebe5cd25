using UnityEngine;

/// <summary>
/// 持续效果：从 fActiveTime 到 fCloseATime 之间生效，每隔 fIntervalTime 秒结算一次，共 hitCount 次
/// </summary>
public class LastingEffect : MonoBehaviour
{
    /// <summary>
    /// 开始生效的时间
    /// </summary>
    public float fActiveTime;

    /// <summary>
    /// 结束的时间
    /// </summary>
    public float fCloseATime;

    /// <summary>
    /// 结算间隔
    /// </summary>
    public float fIntervalTime;

    /// <summary>
    /// 剩余结算次数
    /// </summary>
    public int hitCount;

    /// <summary>
    /// 已经过的时间
    /// </summary>
    public float time;

    /// <summary>
    /// 上次结算的时间，0 为还未结算
    /// </summary>
    public float intervalTime;

    /// <summary>
    /// 下次结算的时间
    /// </summary>
    public float nextTime;

    /// <summary>
    /// 是否在生效时间内
    /// </summary>
    public bool isActive;

    /// <summary>
    /// 计时
    /// </summary>
    protected void Update()
    {
        time += Time.deltaTime;
        isActive = time >= fActiveTime && time <= fCloseATime;
    }

    /// <summary>
    /// 持续接触时检查结算：到了结算时间结算一次（同一时刻接触的其他物体一起结算）
    /// </summary>
    /// <param name="go"></param>
    protected void LastingCheckHit(GameObject go)
    {
        if (!isActive)
        {
            return;
        }
        if (hitCount > 0 && (intervalTime == 0 || time >= nextTime))
        {
            nextTime = time + fIntervalTime;
            intervalTime = time;
            hitCount--;
            DoSomething(go);
        }
        else if (intervalTime == time)
        {
            DoSomething(go);
        }
    }

    /// <summary>
    /// 结算
    /// </summary>
    /// <param name="go"></param>
    protected virtual void DoSomething(GameObject go)
    {
    }
}
