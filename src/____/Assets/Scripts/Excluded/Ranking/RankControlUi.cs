/*
 * Fills one row of the ranking list from the values given to SetRankInfo, writing labels and
 * choosing sprites by path lookups under the cached transform. Awake must run first, since every
 * lookup starts from m_trs.
 */
using UnityEngine;

public class RankControlUi : MonoBehaviour {

	public string m_rongyu, m_uid, m_name, m_level, m_paimingUpdate;
    public int m_paiming;

    private Transform m_trs=null;
    
    public void Awake()
    {
        m_trs = transform;
    }

 

    /// <summary>
    /// Stores all values, then refreshes labels and sprites; the rank shown and used for sprites is
    /// t_paiming, not anything parsed from the strings.
    /// </summary>
    public void SetRankInfo(string t_rongyu ,string t_uid ,string t_name ,
                            string t_level ,string t_paimingUpdate ,int t_paiming)
    {
        m_rongyu = t_rongyu;
        m_uid = t_uid;
        m_name =t_name;
        m_level=t_level;
        m_paimingUpdate=t_paimingUpdate;
        m_paiming = t_paiming;

        updateLabel();
        updateSprite();
    }
    private void updateLabel()
    {
        ObjectHelp.GetChildComponent<UILabel>(m_trs, "Lab/lab_rongyu").text = m_rongyu;
        ObjectHelp.GetChildComponent<UILabel>(m_trs, "Lab/lab_name").text = m_name ;
        ObjectHelp.GetChildComponent<UILabel>(m_trs, "Lab/lab_level").text = m_level;
        ObjectHelp.GetChildComponent<UILabel>(m_trs, "Lab/lab_paiming").text = m_paiming.ToString();
    }

    private void updateSprite()
    {
        // The tier sprite comes from the rank, so rank 120 gives "jb2". Ranks of 3 or less also
        // get a medal sprite named "pm" plus the rank.
        ObjectHelp.GetChildComponent<UISprite>(m_trs, "Spr/spr_jibie").spriteName = getSpr_jibieNmae(m_paiming);

        //top3
        if(m_paiming<=3)
        {
            UISprite spr_paiming = ObjectHelp.GetChildComponent<UISprite>(m_trs, "Spr/spr_paiming");
            spr_paiming.spriteName = "pm" + m_paiming.ToString();
            spr_paiming.enabled = true;
        }

        //控制排名
        UIGrid grid = ObjectHelp.GetChildComponent<UIGrid>(m_trs, "paiming/grid");
        // m_paimingUpdate must parse as an integer. A positive value shows sprite "1" with the
        // number, zero shows sprite "2" and hides the number, and a negative value shows sprite
        // "3" with its absolute value, so "-4" shows 4.
        if (int.Parse(m_paimingUpdate) > 0)
        {
            ObjectHelp.GetChildComponent<UISprite>(grid.transform, "0").spriteName = "1";
            grid.transform.FindChild("1").gameObject.SetActive(true);
            ObjectHelp.GetChildComponent<UILabel>(grid.transform, "1").text = m_paimingUpdate;
            grid.Reposition();
        }
        else if (int.Parse(m_paimingUpdate) == 0)
        {
            ObjectHelp.GetChildComponent<UISprite>(grid.transform, "0").spriteName = "2";
            grid.transform.FindChild("1").gameObject.SetActive(false);
            grid.Reposition();
        }
        else
        {
            ObjectHelp.GetChildComponent<UISprite>(grid.transform, "0").spriteName = "3";
            grid.transform.FindChild("1").gameObject.SetActive(true);
            ObjectHelp.GetChildComponent<UILabel>(grid.transform, "1").text = Mathf.Abs(int.Parse(m_paimingUpdate)).ToString();
            grid.Reposition();
        }
        //控制主角
        if (m_name == PlayerData.Name)
        {
            ObjectHelp.GetChildComponent<UISprite>(m_trs, "Spr/spr_bg").spriteName = "pm_bg2";
        }
        else
        {
            ObjectHelp.GetChildComponent<UISprite>(m_trs, "Spr/spr_bg").spriteName = "pm_bg1";
        }
    }

    private string getSpr_jibieNmae(int m_paiming)
    {
        // Upper bounds are exclusive, so rank 50 falls in jb2; RankingListPanel repeats these cut
        // points for its tier sprite and award buttons.
        if (m_paiming < 50)
            return "jb1";
        else if (m_paiming < 500)
            return "jb2";
        else if (m_paiming < 2500)
            return "jb3";
        else if (m_paiming < 5000)
            return "jb4";
        else
            return "jb5";
    }
}
