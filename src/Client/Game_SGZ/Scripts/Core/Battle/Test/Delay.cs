using UnityEngine;

/// <summary>
/// 特效延迟:子物体先隐藏,delayTime秒后显示
/// </summary>
public class Delay : MonoBehaviour
{
    public float delayTime = 1.0f;

    internal void Start()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
        Invoke("DelayFunc", delayTime);
    }

    void DelayFunc()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
    }
}
