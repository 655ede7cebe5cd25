using System.Collections;
using UnityEngine;

/// <summary>
/// 闪电链的一段：连接两点，播放完后打中终点的单位，并通知闪电链继续
/// </summary>
public class LinkLine : MonoBehaviour
{
    /// <summary>
    /// 没有动画时的播放时间
    /// </summary>
    public float LinkTime = 0.3f;

    /// <summary>
    /// 连接点离地高度（单位身体中部）
    /// </summary>
    private const float c_height = 1f;

    /// <summary>
    /// 播放一段连线
    /// </summary>
    /// <param name="from">起点</param>
    /// <param name="to">终点（被打中的单位）</param>
    /// <param name="chain">闪电链，收 LinkAnimOver、DestorySelfCount</param>
    /// <param name="node">施放者，收 HitEnemy</param>
    /// <param name="isLinkWeapon">是否从单位跳到单位（第一段从手上发出，不是）</param>
    public void PlayAnimEff(Transform from, Transform to, GameObject chain, BattleNode node, bool isLinkWeapon)
    {
        StartCoroutine(WaitPlay(from, to, chain, node, isLinkWeapon));
    }

    private IEnumerator WaitPlay(Transform from, Transform to, GameObject chain, BattleNode node, bool isLinkWeapon)
    {
        Vector3 start = from.position;
        if (isLinkWeapon)
        {
            start += new Vector3(0, c_height, 0);
        }
        Vector3 end = to.position + new Vector3(0, c_height, 0);
        transform.position = (start + end) * 0.5f;
        transform.LookAt(end);
        Vector3 scale = transform.localScale;
        scale.z = Vector3.Distance(start, end);
        transform.localScale = scale;

        float len = LinkTime;
        Animation ani = GetComponentInChildren<Animation>();
        if (ani != null && ani.clip != null)
        {
            ani.Play();
            len = ani.clip.length;
        }
        yield return new WaitForSeconds(len);
        if (node != null && to != null)
        {
            node.BroadcastMessage("HitEnemy", to.gameObject, SendMessageOptions.DontRequireReceiver);
        }
        if (chain != null)
        {
            chain.SendMessage("LinkAnimOver", SendMessageOptions.DontRequireReceiver);
            chain.SendMessage("DestorySelfCount", SendMessageOptions.DontRequireReceiver);
        }
        Destroy(gameObject);
    }
}
