using UnityEngine;

/// <summary>
/// 战斗预览面板:过关斩将未开启的宝箱可得的奖励
/// </summary>
public class BattleYulan : PopUIPanel
{
    public UILabel Lab_gold;
    public UILabel Lab_food;
    public UISprite[] Spr_items;

    /// <summary>
    /// 显示宝箱奖励
    /// </summary>
    /// <param name="name">宝箱名(关卡序号)</param>
    public void Show(string name)
    {
        RewardConfigItem item = ConfigManager.GetConfig<RewardConfigItem>(name);
        if (item == null)
        {
            return;
        }
        Lab_gold.text = (item.Gold * PlayerData.Lv).ToString();
        Lab_food.text = item.Food.ToString();
        string[] ids = { item.ItemID1, item.ItemID2, item.ItemID3 };
        for (int i = 0; i < Spr_items.Length; i++)
        {
            string id = i < ids.Length ? ids[i] : null;
            PropConfigItem cfg = string.IsNullOrEmpty(id) ? null : ConfigManager.GetConfig<PropConfigItem>(id);
            Spr_items[i].gameObject.SetActive(cfg != null);
            if (cfg != null)
            {
                Spr_items[i].spriteName = PropGridHelp.GetIconName(cfg);
            }
        }
    }
}
