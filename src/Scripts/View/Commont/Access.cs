using UnityEngine;

/// <summary>
/// 道具的获取途径:推荐说明,或可扫荡的关卡(至多三个)
/// </summary>
public class Access : MonoBehaviour
{
    /// <summary>
    /// 0:关卡列表 1:推荐说明
    /// </summary>
    public GameObject[] Tables;
    public UILabel Des;
    public AccessNode[] Nodes;

    /// <summary>
    /// 显示道具的获取途径(通路表)
    /// </summary>
    public void SetLujingShow(string propId)
    {
        AccessConfigItem cfg = ConfigManager.GetConfig<AccessConfigItem>(propId);
        if (cfg == null || cfg.DesType == 1)
        {
            Tables[0].SetActive(false);
            Tables[1].SetActive(true);
            Des.text = cfg != null ? cfg.Des : string.Empty;
            return;
        }
        Tables[0].SetActive(true);
        Tables[1].SetActive(false);
        int[] guankas = { cfg.Guanka_id1, cfg.Guanka_id2, cfg.Guanka_id3 };
        string[] zhangjies = { cfg.Zhangjie1, cfg.Zhangjie2, cfg.Zhangjie3 };
        for (int i = 0; i < Nodes.Length; i++)
        {
            if (i < guankas.Length && guankas[i] != 0)
            {
                Nodes[i].gameObject.SetActive(true);
                Nodes[i].Show(guankas[i], zhangjies[i]);
            }
            else
            {
                Nodes[i].gameObject.SetActive(false);
            }
        }
    }
}
