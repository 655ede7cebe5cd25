using System.Collections;
using UnityEngine;

/// <summary>
/// 飘字: 放到界面根节点下, 从起点飘到终点并渐隐, 然后销毁
/// </summary>
public class RiseWord : MonoBehaviour
{
    public UILabel Label;

    /// <summary>
    /// 默认飘字时间(秒)
    /// </summary>
    private const float c_time = 1.5f;

    public void PlayMsg(string msg, Color32 color, Vector3 from, Vector3 to, float time = c_time)
    {
        var ui = AppRoot.GetInstance<SUIManager>();
        transform.parent = ui.Root.transform;
        transform.localScale = Vector3.one;
        transform.localPosition = from;
        Label.text = msg;
        Label.color = color;
        StartCoroutine(Rise(from, to, time));
    }

    private IEnumerator Rise(Vector3 from, Vector3 to, float time)
    {
        var passed = 0f;
        while (passed < time)
        {
            passed += Time.deltaTime;
            var rate = Mathf.Clamp01(passed / time);
            transform.localPosition = Vector3.Lerp(from, to, rate);
            Label.alpha = 1f - rate;
            yield return null;
        }
        Destroy(gameObject);
    }
}
