/*
 * Draws one hero entry in a hero list. It shows the icon, level, stars, six equipment slots,
 * attribute-type sprite, quality frame and rank text, and a red dot when RedPointManager reports
 * any upgrade available. Assigning Data runs the whole redraw.
 */
using UnityEngine;
using GameData;


public class HeroListControl : MonoBehaviour
{
    public UISprite Spr_frame;
    public UISprite Spr_heroType; 
    public UILabel Lab_heroName;
    public UILabel Lab_pinjie;   //  + 人物军衔
    public HeroListEquip[] Hl_equip; //出战状态 显示装备 
    public UIGrid Grid_star;
    public UILabel Lab_lv;
    public UISprite Spr_icon; 
    public UISprite Spr_redPoint;  //红点显示  

    /// <summary>
    /// 将英雄的攻击类型显示出来
    /// </summary>
    /// <param name="heroType"></param>
    /// <returns></returns>
    protected string GetHeroType(EmHeroAtrType heroType)
    {
        // Each attribute type maps to a sprite name. Any value not listed falls back to the same
        // name as Atk.
        if (heroType == EmHeroAtrType.Atk)
        {
            return "29";
        }
        else if (heroType == EmHeroAtrType.Def)
        {
            return "30";
        }
        else if (heroType == EmHeroAtrType.Aid)
        {
            return "31";
        }
        else if (heroType == EmHeroAtrType.balanced)
        {
            return "32";
        }
        return "29";
    }

    [SerializeField]
    private RedHeroData m_data;

    public RedHeroData Data
    {
        get
        {
            return m_data;
        }
        set
        {

            m_data = value;
            ShowData(m_data);
        }

    }
    public virtual ModelConfigItem Cfg
    {
        get
        {

            return m_data != null ? m_data.ModelData : null;
        }
        // The setter ignores its value, so Cfg always comes from the current data.
        set { }
    }

    void ShowData(RedHeroData data)
    {
        RedHeroBattleData battleData = data.BattleData; 
        string iconAtlas = data.Icon;
        if (data.IsPlayer)
        {
            // The player's own hero uses an icon name built from a fixed prefix and the player's
            // sex instead of the data's icon.
            iconAtlas = "499900" + PlayerData.Sex;
        }
        Spr_icon.spriteName = iconAtlas;
        Lab_lv.text = battleData.Level.ToString();

        SetStar((int)battleData.StarLevel);

        // Expects at least six equipment slots. Each one gets a reference to this control before
        // its Show runs.
        for (int i = 0; i < 6; i++)
        {
            Hl_equip[i].Hlc = this.GetComponent<HeroListControl> ();
            Hl_equip[i].Show();
        }

       
        RedPointManager RPM = AppRoot.GetInstance<RedPointManager>();

        // The checks run in order and stop at the first one that returns true. The dot is only
        // switched on here, never off.
        if (RPM.CheckHeroCanWear(m_data) || RPM.CheckHeroCanUpSkill(m_data) ||RPM.CheckHeroCanJinjie( m_data) || RPM.CheckHeroCanUpStar( m_data))
        {
            Spr_redPoint.enabled = true;
        }
        Spr_heroType.spriteName = GetHeroType( data.ModelData.AtrType);
        // Quality is shown as a +N rank and also picks the frame sprite named frame plus N.
        Lab_pinjie.text = "+" + data.BattleData.Quality;

        // These two general IDs get a fixed label in place of the model name.
        if (data.Data.GeneralID == 4999001 || data.Data.GeneralID == 4999000)
        {
            Lab_heroName.text = "主角";
        }
        else
        {
            Lab_heroName.text = data.ModelData.Name;
        }
        Spr_frame.spriteName = "frame" + battleData.Quality;
    }
    public void SetStar(int num)
    {
        // Needs five star children under the grid; for example, num 3 shows the first three and
        // hides the last two.
        for (int j = 0; j < 5; j++)
        {
            if (j < num)
            {
                Grid_star.transform.GetChild(j).gameObject.SetActive(true);
            }
            else
            {
                Grid_star.transform.GetChild(j).gameObject.SetActive(false);
            }
        }

    }
}
