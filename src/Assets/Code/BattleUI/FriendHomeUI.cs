/*
 * Fills a visited friend's home screen with that player's name, sex-based portrait, level and
 * chest text. It greys the arena sign when the friend is below the opening level. Every frame it
 * shows how many help uses remain.
 */
using UnityEngine;

public class FriendHomeUI : GamePanel
{
    /// <summary>
    /// Remaining help is HelpMax minus the server's helpCount, so a helpCount of 5 shows 15.
    /// </summary>
    const int HelpMax = 20;
    public UISprite SpPic;//玩家人物头像
    public UILabel LbName;//玩家名称
    public UILabel LbVip;//玩家Vip
    public UILabel LbiLv;//玩家等级
    public UISprite SpExp;//玩家经验条
    public UILabel LbDes;//宝箱状态描述
    public UILabel LbCount;//助战次数
    public UISprite Spr_pvpName;
    public GameObject BuildingName;

    public void ShowPanel(FriendHomeRes data)
    {
        
        IconOpenFriend icon = BuildingName.GetComponent<IconOpenFriend>();
        //玩家名
        LbName.text = data.role.r_name;
        //玩家头像
        SpPic.spriteName = "role_" + data.role.sex;
        //玩家等级
        LbiLv.text = data.role.level.ToString();
        icon.Open(data.role.level);
        //玩家经验
        SpExp.fillAmount = 1;
        //宝箱描述
        LbDes.text = string.Format(Local.Get("fh_des"), data.role.r_name);
        int playerlevel = data.role.level;
        BuildingOpenConfigItem config = ConfigManager.GetConfig<BuildingOpenConfigItem>(110001);
        // Building config 110001 gives the level that opens the arena sign; below it the sprite is
        // greyed.
        if (playerlevel >= config.OpenLevel)
        {
            Spr_pvpName.Greyed = false;
        }
        else
        {
            Spr_pvpName.Greyed = true;
        }
    }
    void Update()
    {
        // This is polled every frame, so the count follows GameManager.FriendInfo as soon as it
        // changes.
        FriendHomeRes res = GameManager.FriendInfo;
        if (res != null)
        {
            LbCount.text = string.Format(Local.Get("fh_count"), HelpMax - res.helpCount);
        }
    }
    void OnBackBtnClick(GameObject sender)
    {
        GameManager.EnterHome(true);
    }
}
