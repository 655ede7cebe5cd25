using System.Collections.Generic;
using GameData;
using UnityEngine;

/// <summary>
/// 静态背包:items/item1~16/spicon 十六个道具格子,不翻页
/// </summary>
public class StaticBagControl : MonoBehaviour
{
    private const int c_gridCount = 16;

    /// <summary>
    /// 已选作祭品的道具(数据库索引)
    /// </summary>
    public List<int> b_indexList = new List<int>();

    /// <summary>
    /// 把道具依次放入格子,已选的道具变暗,多余的格子清空
    /// </summary>
    public void UpdateProps(List<BagPropData> props)
    {
        for (int i = 0; i < c_gridCount; i++)
        {
            PropUIData grid = ObjectHelp.GetChildComponent<PropUIData>(transform, "items/item" + (i + 1).ToString() + "/spicon");
            if (i < props.Count)
            {
                PropGridHelp.ShowIcon(grid, props[i]);
                if (b_indexList.Contains(props[i].Index))
                {
                    grid.GetComponent<UISprite>().color = new Color(0.2f, 0.2f, 0.2f, 1f);
                }
            }
            else
            {
                HideIcon(grid);
            }
        }
    }

    private void HideIcon(PropUIData grid)
    {
        grid.Prop = null;
        grid.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
        var frame = ObjectHelp.GetChildComponent<UISprite>(grid.transform.parent, "spframe");
        if (frame != null)
        {
            frame.spriteName = "frame1";
        }
        var label = grid.transform.parent.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = string.Empty;
        }
    }
}
