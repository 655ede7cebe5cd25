using GameData;
using UnityEngine;

/// <summary>
/// 道具格子显示(PropUIData:图标精灵,父节点下的spframe品质框与数量标签)
/// </summary>
public static class PropGridHelp
{
    /// <summary>
    /// 显示道具:图标、品质框、数量
    /// </summary>
    /// <param name="grid">道具格子</param>
    /// <param name="prop">道具</param>
    /// <param name="count">数量,0则取道具自身数量</param>
    /// <param name="multiple">倍数</param>
    public static void ShowIcon(PropUIData grid, IProp prop, int count = 0, int multiple = 1)
    {
        ChangeIcon(grid, prop);
        var sprite = grid.GetComponent<UISprite>();
        sprite.enabled = true;
        sprite.color = new Color(1, 1, 1, 1);

        if (count == 0)
        {
            count = prop.Count;
        }
        var label = grid.transform.parent.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = (count * multiple).ToString();
        }
    }

    /// <summary>
    /// 换格子的道具:图标与品质框
    /// </summary>
    public static void ChangeIcon(PropUIData grid, IProp prop)
    {
        grid.Prop = prop;
        var sprite = grid.GetComponent<UISprite>();
        var cfg = ConfigManager.GetConfig<PropConfigItem>(prop.RealID);
        if (cfg != null)
        {
            sprite.spriteName = GetIconName(cfg);
        }
        else
        {
            var res = prop as ResPropData;
            sprite.spriteName = res != null ? res.Icon : prop.RealID;
        }

        var frame = ObjectHelp.GetChildComponent<UISprite>(grid.transform.parent, "spframe");
        if (frame != null)
        {
            if (prop.RealID.Substring(0, 5) == "42000")
            {
                frame.spriteName = "framepis";
            }
            else
            {
                frame.spriteName = "frame" + prop.Grade;
            }
        }
    }

    /// <summary>
    /// 道具图标名(主角道具按性别区分)
    /// </summary>
    public static string GetIconName(PropConfigItem cfg)
    {
        if (cfg.ID == "4999000")
        {
            return cfg.Icon + PlayerData.Sex;
        }
        return cfg.Icon;
    }
}
