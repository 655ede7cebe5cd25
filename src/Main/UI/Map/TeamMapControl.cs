/*
 * Shows one hero entry on the map. Assigning Data redraws the icon, name, level and quality frame,
 * and resets the bars to full health and no energy. InitHpAndEnergy then applies the server's
 * values or switches the entry to its dead look.
 */
using UnityEngine;

public class TeamMapControl : MonoBehaviour
{
    public UILabel Lbname;
    public UILabel Lblv;
    public UISprite Spicon;
    public UISprite Frame;
    public UISprite Frame2;
    public UISprite Sphp;
    public UISprite Spenergy;
    public UISprite Sptop;

    [SerializeField]
    private GameData.RedHeroData m_data;

    public GameData.RedHeroData Data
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

    [SerializeField]
    private int m_hp;

    public UISprite spdead;

    public void Select(bool tf)
    {
        if (Frame != null)
        {
            Frame.gameObject.SetActive(tf);
        }
    }

    private void ShowData(GameData.RedHeroData data)
    {
        var config = data.ModelData;
        var battle = data.BattleData;

        Spicon.spriteName = data.Icon;

        if (data.IsPlayer)
        {
            if (Lbname)
            {
                Lbname.text = "主角";
            }
        }
        else
        {
            if (Lbname)
            {
                Lbname.text = config.Name;
            }
        }

        Spicon.MakePixelPerfect();
        Lblv.text = "LV." + battle.Level;
        Spenergy.fillAmount = 0;
        Sphp.fillAmount = 1;
        // Quality picks the frame sprite by name, so quality 3 uses frame3.
        Frame2.spriteName = "frame" + battle.Quality;
    }

    private void Dead()
    {
        Spicon.color = new Color(1, 1, 1, 0.25f);
        spdead.gameObject.SetActive(true);
        Sphp.fillAmount = 0;
        Spenergy.fillAmount = 0;
        // Turning off the collider stops the entry from receiving clicks.
        collider.enabled = false;
    }

    public void InitHpAndEnergy(int hp, int energy)
    {
        m_hp = hp;
        if (hp <= 0)
        {
            Dead();
        }
        else
        {
            // Data must be set first. hp is divided by the hero's HpMax and energy is out of 100,
            // so an energy of 50 fills half the bar.
            Sphp.fillAmount = hp / (float)Data.BattleData.HpMax;
            Spenergy.fillAmount = energy / 100f;
        }
    }

}
