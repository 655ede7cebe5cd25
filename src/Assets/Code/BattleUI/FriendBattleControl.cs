/*
 * Shows one helper-hero card for picking a battle friend. Assigning Data draws the icon, level,
 * star and quality frame. SetInfo then writes the name and gold cost. SetInfo reads Power, which
 * comes from Data, so Data must be set first.
 */
using UnityEngine;

public class FriendBattleControl : MonoBehaviour
{
    /// <summary>
    /// 名字
    /// </summary>
    public UILabel LabRoleName;

    /// <summary>
    /// 好友icon
    /// </summary>
    public UISprite SprAixin;

    /// <summary>
    /// 金币数量
    /// </summary>
    public UILabel LabGold;

    /// <summary>
    /// 英雄方框
    /// </summary>
    public UISprite Frame2;

    /// <summary>
    /// 英雄显示
    /// </summary>
    public UILabel Lblv;
    public  GameObject[] Stars;
    public UISprite Spicon;

    public UISprite Frame;

    /// <summary>
    /// 金币数
    /// </summary>
    public int Gold { get; private set; }

    /// <summary>
    /// 英雄战力
    /// </summary>
    public int Power { get { return Data.FightPower; } }

    private GameData.RedHeroData m_data;
    /// <summary>
    /// 英雄数据
    /// </summary>
    public GameData.RedHeroData Data
    {
        get { return m_data; }
        set
        {
            m_data = value;
            // The card is redrawn each time Data is assigned; assigning null would throw inside
            // ShowData.
            ShowData(m_data);
        }
    }
    void Start()
    {
    }
  
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="rolename"></param>
    /// <param name="isFriend"></param>
    public void SetInfo(string rolename, bool isFriend)
    {
        LabRoleName.text = rolename;
        if (isFriend)
        {
            LabGold.text = "[00FF00]X0[-]";
            Gold = 0;
        }
        else
        {
            // Non-friends cost a tenth of fight power with integer division, so 1234 power costs
            // 123 gold and power under 10 costs nothing.
            Gold = Power / 10;
            // The price is red when the player holds less gold than the cost, otherwise green.
            LabGold.text = PlayerData.Gold < Gold ? "[FF0000]X" + Gold + "[-]" : "[00FF00]X" + Gold + "[-]";
        }
        SprAixin.enabled = isFriend;
        IsFriend = isFriend;
    }
    public bool IsFriend { get; private set; }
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
    private void ShowData(GameData.RedHeroData data)
    {
        ModelConfigItem item = data.ModelData;
        GameData.RedHeroBattleData bdata = data.BattleData;
        Spicon.spriteName = data.Icon;
        Spicon.MakePixelPerfect();
        Lblv.text = bdata.Level.ToString();
        // StarLevel is 1-based, so level 3 turns on Stars[2]. Stars switched on earlier are not
        // turned off here.
        Stars[(int)data.BattleData.StarLevel - 1].SetActive(true);
        Frame2.spriteName = "frame" + bdata.Quality;
    }
}
