/*
 * Runs the quantity dialog for buying an item, either from the shop paid in Ingot or from the
 * league paid in the member's contribute. The mode depends only on whether Shop_panel is set. Show
 * reads the unit price, computes the largest affordable quantity capped at 99 and colours the cost
 * green or red. OnPress and OnClickMax keep the quantity between 1 and that maximum and recompute
 * the cost. yijianTure packs the shown text into a dictionary, passes it with the quantity to the
 * owning panel and hides the dialog.
 */
using System.Collections.Generic;
using UnityEngine;

public class YijianViewPanel : MonoBehaviour
{

    /// <summary>
    /// Minus, plus and max buttons; Show greys them out and disables their colliders unless batch
    /// buying is on and more than one unit is affordable.
    /// </summary>
    public UISprite[] Spr_Minus_Add_Max;
    public ShopPanel Shop_panel;
    public LeaguePanel League_panel;
    public UISprite Spr;
    public UISprite Spr_icon;
    public UILabel Lab_name;
    public UILabel Lab_cost;
    public UILabel Lab_num;


    private int m_gold;
    private int m_minNum = 1;
    /// <summary>
    /// Upper bound for the quantity, recomputed on every Show.
    /// </summary>
    private int m_maxNum = 99;

    public void Show(ShopControl sc, bool piliang = true)
    {
        if (Shop_panel != null)
        {

            // Shop mode reads m_gold_bond as the unit price and league mode reads m_gold;
            // int.Parse throws on a non-numeric string.
            m_gold = int.Parse(sc.m_gold_bond);
            // Example: 250 Ingot at a price of 30 gives floor(8.33) = 8, and 5000 Ingot gives 166,
            // capped to 99. With less Ingot than the price the maximum is 0, which also disables
            // the quantity buttons.
            m_maxNum = Mathf.FloorToInt((float)PlayerData.Ingot / m_gold) > 99 ? 99 : Mathf.FloorToInt((float)PlayerData.Ingot / m_gold);

            if (m_gold <= PlayerData.Ingot)
            {
                Lab_cost.text = m_gold.ToString();
                Lab_cost.color = Color.green;
            }
            else
            {
                Lab_cost.text = m_gold.ToString();
                Lab_cost.color = Color.red;
            }

        }
        else
        {
            m_gold = int.Parse(sc.m_gold);
            if (League_panel.My_Member != null)
            {
                // Applies the same 99 cap to contribute; without member data the maximum falls to
                // m_minNum, which is 1.
                m_maxNum = Mathf.FloorToInt(League_panel.My_Member.contribute / m_gold) > 99 ? 99 : Mathf.FloorToInt(League_panel.My_Member.contribute / m_gold);
            }
            else
            {
                m_maxNum = m_minNum;
            }


            // Without member data the cost is always shown in red.
            if (League_panel.My_Member != null && m_gold <= League_panel.My_Member.contribute)
            {
                Lab_cost.text = m_gold.ToString();
                Lab_cost.color = Color.green;
            }
            else
            {
                Lab_cost.text = m_gold.ToString();
                Lab_cost.color = Color.red;
            }

        }
        var propCfg = ConfigManager.GetConfig<PropConfigItem>(int.Parse(sc.m_item_id));
        this.Lab_name.text = sc.m_name;
        // The quantity restarts at 1 on each Show, and the cost label shows the price of one unit.
        this.Lab_num.text = "1";
        this.Spr.spriteName = "frame" + propCfg.Grade;
        this.Spr_icon.spriteName = propCfg.Icon;

        var len = Spr_Minus_Add_Max.Length;
        if (piliang && m_maxNum > 1)
        {
            for (int i = 0; i < len; i++)
            {
                Spr_Minus_Add_Max[i].color = new Color(1, 1, 1, 1);
                Spr_Minus_Add_Max[i].GetComponent<BoxCollider>().enabled = true;
            }
        }
        else
        {
            for (int i = 0; i < len; i++)
            {
                Spr_Minus_Add_Max[i].color = new Color(0.4f, 0.4f, 0.4f, 1);
                Spr_Minus_Add_Max[i].GetComponent<BoxCollider>().enabled = false;
            }
        }

    }

    //确定购买
    public void yijianTure()
    {
        // The dictionary carries the displayed name with X and the quantity, the cost, the icon
        // sprite, and a tag of shop or league that says which panel handles it.
        Dictionary<string, string> ds = new Dictionary<string, string>();
        ds.Add("Lab_name_num", Lab_name.text + "X" + Lab_num.text);
        ds.Add("Lab_cost", Lab_cost.text);
        ds.Add("Spr_icon", Spr_icon.spriteName);

        if (Shop_panel != null)
        {
            ds.Add("tag", "shop");
            // The quantity is read back from Lab_num, so that label is the only record of the
            // chosen count.
            Shop_panel.YjTure(ds, int.Parse(Lab_num.text));
        }
        else
        {
            ds.Add("tag", "league");
            League_panel.yjTure(ds, int.Parse(Lab_num.text));
        }
        this.gameObject.SetActive(false);

    }

    //取消购买
    public void yijianFalse()
    {
        this.gameObject.SetActive(false);
    }

    //加减
    public void OnPress(int num)
    {
        if (num > 0)
        {
            // Adding clamps at m_maxNum and subtracting clamps at m_minNum; e.g. 98 plus 5 with a
            // maximum of 99 gives 99, and 2 minus 5 gives 1.
            Lab_num.text = int.Parse(Lab_num.text) + num > m_maxNum ? m_maxNum.ToString() : (int.Parse(Lab_num.text) + num).ToString();
        }
        else
        {
            Lab_num.text = int.Parse(Lab_num.text) + num < m_minNum ? m_minNum.ToString() : (int.Parse(Lab_num.text) + num).ToString();
        }

        // Total cost is the unit price times the quantity, e.g. 30 × 4 = 120, compared with Ingot
        // or contribute to pick the colour.
        int c = m_gold * int.Parse(Lab_num.text);
        if (Shop_panel != null)
        {

            if (c <= PlayerData.Ingot)
            {
                Lab_cost.text = c.ToString();
                Lab_cost.color = Color.green;
            }
            else
            {
                Lab_cost.text = c.ToString();
                Lab_cost.color = Color.red;
            }
        }
        else
        {

            if (c <= League_panel.My_Member.contribute)
            {
                Lab_cost.text = c.ToString();
                Lab_cost.color = Color.green;
            }
            else
            {
                Lab_cost.text = c.ToString();
                Lab_cost.color = Color.red;
            }

        }

    }

    //最大数量
    public void OnClickMax()
    {
        // Jumps straight to the affordable maximum and recomputes the cost the same way OnPress
        // does.
        Lab_num.text = m_maxNum.ToString();
        int c = m_gold * int.Parse(Lab_num.text);

        if (Shop_panel != null)
        {

            if (c <= PlayerData.Ingot)
            {
                Lab_cost.text = c.ToString();
                Lab_cost.color = Color.green;
            }
            else
            {
                Lab_cost.text = c.ToString();
                Lab_cost.color = Color.red;
            }
        }
        else
        {

            if (c <= League_panel.My_Member.contribute)
            {
                Lab_cost.text = c.ToString();
                Lab_cost.color = Color.green;
            }
            else
            {
                Lab_cost.text = c.ToString();
                Lab_cost.color = Color.red;
            }

        }

    }
}
