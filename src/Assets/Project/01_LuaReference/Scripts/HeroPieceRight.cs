/*
 * One hero slot in the piece grid. Assigning Data sets the icon from the hero's config and
 * computes Can_zhaohuan, which is true only when the hero is unowned and its piece count reaches
 * NeedCount. Update shows M_texiao only while the slot is claimable and its world x is between
 * -310 and 310.
 */
using UnityEngine;

public class HeroPieceRight : MonoBehaviour
{
    public UISprite Spr_select;
    public UISprite Spr_icon;
    public UISprite Spr_kuang;
    private string m_data;
    public GameObject M_texiao;
    public bool Can_zhaohuan = false;


	public string Data
	{
		get { return m_data; }
		set {
		    m_data = value;
		    ShowData(m_data);
		}
	}

    private void ShowData(string data)
    {
        var modelCfg = ConfigManager.GetConfig<ModelConfigItem>(data);
        Spr_icon.spriteName = modelCfg.ID;

        CheckTexiao(data, modelCfg);
    }

    /// <summary>
    /// Greys the icon of an unowned hero. The panel's ShuaxinHeroPiece also sets Can_zhaohuan for
    /// the selected slot.
    /// </summary>
    public void CheckTexiao(string data,ModelConfigItem cfg)
    {
        var hero = PlayerData.GetRedHero(int.Parse(data));
        if (hero == null)
        {
            //没获得过该英雄
            Spr_icon.Greyed = true;
            int num1 = PlayerData.GetOneHeroPiece(int.Parse(data));
            int num2 = cfg.NeedCount;
            if (num1 >= num2)
            {
                //碎片够领取
                Can_zhaohuan = true;
            }
            else
            {
                //碎片不够领取
                Can_zhaohuan = false;
            }
        }
        else
        {  //已经获得
            Spr_icon.Greyed = false;
            Can_zhaohuan = false;
        }

    }


    void Update()
    {
        if (transform.position.x < -310 || transform.position.x>310)
        {
            M_texiao.SetActive(false);
        }
        else
        {
            M_texiao.SetActive(Can_zhaohuan); 
        }
        
    }
}
