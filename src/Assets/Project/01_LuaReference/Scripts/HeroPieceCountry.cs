using UnityEngine;

/// <summary>
/// 一个阵营的英雄碎片列表(子物体名为序号,选中的高出20,相邻间隔100)
/// </summary>
public class HeroPieceCountry : MonoBehaviour
{
    /// <summary>
    /// 碎片个数
    /// </summary>
    public int ChildCount;

    /// <summary>
    /// 当前选中的序号
    /// </summary>
    public int Now_page;

    /// <summary>
    /// 拖动后选中相邻的碎片
    /// </summary>
    /// <param name="fangxiang">拖动方向:-1向左(选下一个) 1向右(选上一个)</param>
    public void CheckChildPos(int fangxiang)
    {
        ClickChild(Now_page - fangxiang);
    }

    /// <summary>
    /// 选中碎片:列表移到它居中,刷新英雄信息
    /// </summary>
    public void ClickChild(int index)
    {
        if (index == Now_page || index < 0 || index >= ChildCount)
        {
            return;
        }
        int fangxiang = index > Now_page ? -1 : 1;
        var old = ObjectHelp.GetChildComponent<HeroPieceRight>(transform, Now_page.ToString());
        old.transform.localPosition -= new Vector3(0, 20, 0);
        old.Spr_select.enabled = false;

        float offset = 100 * (Now_page - index);
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).localPosition += new Vector3(offset, 0, 0);
        }

        var right = ObjectHelp.GetChildComponent<HeroPieceRight>(transform, index.ToString());
        right.transform.localPosition += new Vector3(0, 20, 0);
        right.Spr_select.enabled = true;
        Now_page = index;

        var panel = NGUITools.FindInParents<HeroPiecePanel>(gameObject);
        panel.ShuaxinHeroInfo(right.Data, right.Spr_icon, fangxiang);
    }
}
