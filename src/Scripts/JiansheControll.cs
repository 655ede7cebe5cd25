using UnityEngine;

/// <summary>
/// 军团建设的一个建筑(物体名 0:金矿 1:商店 2:粮草)
/// </summary>
public class JiansheControll : MonoBehaviour
{
    public GameObject Spr_frame;
    public UILabel Lab_lv;
    public GameObject Btn_upgrade;

    /// <summary>
    /// 显示建筑等级,可升级时点亮升级按钮
    /// </summary>
    public void show(League league, Member member)
    {
        LeagueConfigItem League_config = ConfigManager.GetConfig<LeagueConfigItem>(league.level.ToString());
        int lv = 0;
        int maxLv = 0;
        switch (gameObject.name)
        {
            case "0":
                lv = league.build_money_lv;
                maxLv = League_config.Max_MoneyLv;
                break;
            case "1":
                lv = league.build_shop_lv;
                maxLv = League_config.Max_ShopLv;
                break;
            case "2":
                lv = league.build_wine_lv;
                maxLv = League_config.Max_WineLv;
                break;
        }
        Lab_lv.text = "LV." + lv;
        //低级成员不能升级建筑物
        bool canUpgrade = member != null && member.position != 1 && lv < maxLv;
        ObjectHelp.GetChildComponent<UISprite>(Btn_upgrade.transform, "spr_bg").enabled = canUpgrade;
    }

    public void Select(bool select)
    {
        Spr_frame.SetActive(select);
    }
}
