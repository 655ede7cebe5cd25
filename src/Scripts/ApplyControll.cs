using UnityEngine;

/// <summary>
/// 军团申请列表的一条申请
/// </summary>
public class ApplyControll : MonoBehaviour
{
    public UILabel Lab_name;
    public UILabel Lab_lv;
    public GameObject Btns;//同意、拒绝按钮

    public string uid;
    public MemberInfos M_MemberInfos;

    public void Show(string applyUid, MemberInfos memberinfo)
    {
        Lab_name.text = memberinfo.r_name;
        Lab_lv.text = memberinfo.level.ToString();
        uid = applyUid;
        M_MemberInfos = memberinfo;
        Btns.SetActive(true);
    }

    /// <summary>
    /// 已处理,隐藏同意、拒绝按钮
    /// </summary>
    public void hideBtns()
    {
        Btns.SetActive(false);
    }
}
