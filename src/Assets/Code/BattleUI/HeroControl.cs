/*
 * Draws one hero card in the battle lineup: icon, name (a fixed label for the player's own hero),
 * level, star and quality frame. It also shows selection and death states and can turn off its
 * collider so the card cannot be picked. Data must be set before SetDead(false) or Reflush can
 * redraw anything.
 */
using UnityEngine;

public class HeroControl : MonoBehaviour
{
  /// <summary>
  /// 名字
  /// </summary>
    public UILabel Lbname;

    /// <summary>
    /// 英雄显示
    /// </summary>
    public UILabel Lblv;
    /// <summary>
    /// 6星英雄方框
    /// </summary>
    public UISprite Frame2;
    public GameObject[] Stars;
    /// <summary>
    /// 头像
    /// </summary>
    public UISprite Spicon;
    /// <summary>
    /// 选中框
    /// </summary>
    public UISprite Frame;

    /// <summary>
    /// 灭亡遮罩
    /// </summary>
    public GameObject MaskDead;

    private GameData.RedHeroData m_data;
    public GameData.RedHeroData Data
    {
        get { return m_data; }
        set
        {
            // Assigning Data redraws at once; assigning null would throw in ShowData.
            m_data = value;
            ShowData(m_data);
        }
    }

    void Awake()
    {
        // Starts selectable, which also enables the collider.
        CanSelect = true;
    }


    /// <summary>
    /// 选中
    /// </summary>
    /// <param name="tf"></param>
    public void Select(bool tf)
    {
        if (Frame != null)
        {
            Frame.gameObject.SetActive(tf);
        }
    }

    /// <summary>
    /// 死亡
    /// </summary>
    /// <param name="isTrue"></param>
    public void SetDead(bool isTrue)
    {
        if (isTrue)
        {
            MaskDead.SetActive(true);
            // Every star is hidden while the dead mask shows.
            foreach (GameObject star in Stars)
            {
                star.SetActive(false);
            }
        }
        else
        {
            MaskDead.SetActive(false);
            // Reviving turns on only the star that matches StarLevel, which is 1-based; Data must
            // already be set.
            Stars[(int)Data.BattleData.StarLevel - 1].SetActive(true);
        }
    }
    private void ShowData(GameData.RedHeroData data)
    {
        ModelConfigItem item = data.ModelData;
        GameData.RedHeroBattleData bdata = data.BattleData;
        // The player's own hero shows the fixed "主角" label; other heroes take their name from the
        // model config. Both get the same icon.
        if(data.IsPlayer)
        {
            Spicon.spriteName = data.Icon;
            Spicon.MakePixelPerfect();
            // The name label is optional; Unity's bool conversion skips it when it is unassigned
            // or destroyed.
            if (Lbname)
            {
                Lbname.text = "主角";
            }
        }
        else
        {
            Spicon.spriteName = data.Icon;
            Spicon.MakePixelPerfect();
            if (Lbname)
            {
                Lbname.text = item.Name;
            }
        }
        Lblv.text = bdata.Level.ToString();
        Stars[(int)data.BattleData.StarLevel - 1].SetActive(true);
        Frame2.spriteName = "frame" + bdata.Quality;
    }

     public bool CanSelect
    {
        get { return m_canselect; }
        set 
        { 
            m_canselect = value;
            // The collider is switched with the flag, so a card that cannot be selected stops
            // receiving NGUI clicks.
            collider.enabled = value;
        }
    }
    bool m_canselect;

    /// <summary>
    /// Redraws from the stored data and does nothing if no data has been set.
    /// </summary>
    public void Reflush()
    {
        if (m_data != null)
        {
            ShowData(m_data);
        }
    }
}
