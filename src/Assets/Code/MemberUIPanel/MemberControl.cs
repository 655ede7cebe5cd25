/*
 * Displays one guild member row. Name and level come from the MemberInfos record, and position
 * title and contribution come from the Member record. Both records stay on the component so later
 * code can tell which member the row holds. Select only toggles the highlight frame.
 */
using UnityEngine;
using GameData;
using LitJson;

public class MemberControl : MonoBehaviour 
{
    public GameObject Spr_frame;

    public UILabel Lab_uid;
    public UILabel Lab_lv;
    public UILabel Lab_zhiwei;
    public UILabel Lab_gx;

    public Member M_member;
    public MemberInfos M_MemberInfos;

    public void Show(Member member = null, MemberInfos memberinfo = null)
    {
        Lab_uid.text = memberinfo.r_name;
        Lab_lv.text = memberinfo.level.ToString();
        Lab_zhiwei.text = GetPositionLab(member.position);
        Lab_gx.text = member.contribute.ToString() + "/" +member.all_contribute.ToString();
        M_member = member;
        M_MemberInfos = memberinfo;
    }

    public void Select(bool select)
    {
        Spr_frame.SetActive(select);
    }

    /// <summary>
    /// Maps position codes 9, 8 and 1 to their display titles; any other code gives an empty label.
    /// </summary>
    string GetPositionLab(int pos)
    {
        string lab = string.Empty;
        switch (pos)
        {
            case 9:
                lab = "会长";
                break;
            case 8:
                lab = "管理员";
                break;
            case 1:
                lab = "成员";
                break;
        }
        return lab;
    }
}
