using UnityEngine;

/// <summary>
/// 军团列表的一个军团
/// </summary>
public class LeagueListControll : MonoBehaviour
{
    public UILabel Lab_rank;
    public UILabel Lab_leagueName;
    public UILabel Lab_lv;
    public UILabel Lab_members;
    public GameObject Btn_shenqing;//申请按钮
    public GameObject Spr_yishenqing;//已申请
    public GameObject Spr_myLeague;//我的军团

    /// <summary>
    /// 军团人数已满
    /// </summary>
    public bool IsMax { get; private set; }

    /// <summary>
    /// 显示军团
    /// </summary>
    /// <param name="rank">列表中的键(搜索结果为空)</param>
    /// <param name="league">军团</param>
    /// <param name="memberCount">成员数(为空则取军团的成员数)</param>
    public void Show(string rank, League league, string memberCount)
    {
        int count = string.IsNullOrEmpty(memberCount) ? league.member_count : int.Parse(memberCount);
        LeagueConfigItem League_config = ConfigManager.GetConfig<LeagueConfigItem>(league.level.ToString());
        Lab_rank.text = rank;
        Lab_leagueName.text = league.league_name;
        Lab_lv.text = "LV." + league.level;
        Lab_members.text = count + "/" + League_config.Max_Members;
        IsMax = count >= League_config.Max_Members;
    }

    /// <summary>
    /// 是否已申请
    /// </summary>
    public void SetShenqing(bool shenqing)
    {
        Btn_shenqing.SetActive(!shenqing);
        Spr_yishenqing.SetActive(shenqing);
    }

    /// <summary>
    /// 是否是我的军团
    /// </summary>
    public void IsMyLeague(bool isMy)
    {
        Spr_myLeague.SetActive(isMy);
    }
}
