using UnityEngine;

/// <summary>
/// 商品控件(商城与同盟商店的一个商品)
/// </summary>
public class ShopControl : MonoBehaviour
{
    public UILabel Lab_name;
    public UILabel Lab_count;
    public UILabel Lab_cost;
    public UISprite Spr_frame;

    #region 商品数据

    public string m_shop_id;
    public string m_tag_id;
    public string m_name;
    public string m_gold_bond;//元宝
    public string m_tokens;//荣誉
    public string m_gold;//金币(同盟商店为军贡)
    public string m_item_id;
    public string m_item_count;

    #endregion

    /// <summary>
    /// 设置商品数据
    /// </summary>
    public void SetShopEquipInfo(string shop_id, string tag_id, string name, string info, string des,
        string start_year, string start_month, string start_day, string start_hour,
        string end_year, string end_month, string end_day, string end_hour,
        string gold_bond, string tokens, string gold, string type, string item_id, string item_count, string state)
    {
        m_shop_id = shop_id;
        m_tag_id = tag_id;
        m_name = name;
        m_gold_bond = gold_bond;
        m_tokens = tokens;
        m_gold = gold;
        m_item_id = item_id;
        m_item_count = item_count;
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    /// <param name="isLeague">同盟商店(价格为军贡,商城为元宝)</param>
    public void updateUiInfo(bool isLeague)
    {
        //图标精灵名即道具id(点击图标时按它取道具配置)
        UISprite icon = ObjectHelp.GetChildComponent<UISprite>(gameObject, "spr_icon");
        if (icon != null)
        {
            icon.spriteName = m_item_id;
        }
        PropConfigItem cfg = ConfigManager.GetConfig<PropConfigItem>(int.Parse(m_item_id));
        if (cfg != null)
        {
            Spr_frame.spriteName = "frame" + cfg.Grade;
        }
        Lab_name.text = m_name;
        Lab_count.text = m_item_count;
        Lab_cost.text = isLeague ? m_gold : m_gold_bond;
    }
}
