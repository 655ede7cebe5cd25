/*
 * A quantity picker for using or selling an item, clamped from 1 to the count owned, that passes
 * the chosen number to whichever of PropView or EquipView is set. The Lab_tip text also selects
 * the mode. With the default description it shows the quantity to use. With any other text it
 * shows the quantity times the item's SellGold.
 */
using GameData;
using UnityEngine;

public class OneClickUse : MonoBehaviour
{
    public PropViewPanel PropView;
    public EquipViewPanel EquipView;
    public UISprite Spr_icon;
    public UISprite Spr_gold;
    public UISprite Spr_frame;
    public UILabel Lab_name;
    public UILabel Lab_useDes;
    public UILabel Lab_num;
    public UILabel Lab_tip;
    public UILabel Lab_usenum;
    public UILabel Lab_sellnum;
    private int m_gold;
    private int m_minNum = 1;
    private int m_maxNum = 0x63;

    public void Show(string itemId, int bindex, string des = "批量使用")
    {
        PropConfigItem config = ConfigManager.GetConfig<PropConfigItem>(itemId);
        m_gold = config.SellGold;
        Lab_name.text = config.Name;
        Lab_num.text = "1";
        Lab_tip.text = des;
        SetLabDes();
        Spr_icon.spriteName = config.Icon;
        Spr_frame.spriteName = "frame" + config.Grade;
        // The maximum is set after SetLabDes, so it only limits later presses.
        m_maxNum = PlayerData.GetCountByBindex(bindex);
    }

    /// <summary>
    /// Positive steps are capped at m_maxNum, and negative ones are floored at 1. Example: 98 + 5
    /// with a maximum of 99 gives 99.
    /// </summary>
    public void OnPress(int num)
    {
        if (num > 0)
        {
            Lab_num.text = ((int.Parse(Lab_num.text) + num) > m_maxNum) ? m_maxNum.ToString() : (int.Parse(Lab_num.text) + num).ToString();
        }
        else
        {
            Lab_num.text = ((int.Parse(Lab_num.text) + num) < 1) ? "1" : (int.Parse(Lab_num.text) + num).ToString();
        }
        SetLabDes();
    }

    public void YijianTure()
    {
        if (PropView != null)
        {
            PropView.YjTrue(int.Parse(Lab_num.text));
        }
        else
        {
            EquipView.YjTrue(int.Parse(Lab_num.text));
        }
    }

    public void YijianFalse()
    {
        if (PropView != null)
        {
            PropView.Close();
        }
        else
        {
            EquipView.Close();
        }
    }

    public void OnClickMax()
    {
        Lab_num.text = m_maxNum.ToString();
        SetLabDes();
    }

    private void SetLabDes()
    {
        if (Lab_tip.text == "批量使用")
        {
            Spr_gold.enabled = false;
            Lab_sellnum.enabled = false;
            Lab_usenum.enabled = true;
            Lab_usenum.text = Lab_num.text;
            Lab_useDes.text = Lab_tip.text + "       [-] 个";
        }
        else
        {
            Spr_gold.enabled = true;
            Lab_sellnum.enabled = true;
            Lab_usenum.enabled = false;
            // Example: 3 items at SellGold 50 show 150.
            Lab_sellnum.text = (int.Parse(Lab_num.text) * m_gold).ToString() + "[-]";
            Lab_useDes.text = "获得金钱        ";
        }
    }
}
