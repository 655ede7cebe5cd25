using System;
using System.Collections.Generic;

/// <summary>
/// 一键购买确认框:显示"道具名X数量"、价格与图标
/// </summary>
public class ConfirmOneClickBuy : ConfirmPanelBase
{
    public UILabel Lab_name_num;
    public UILabel Lab_cost;
    public UISprite Spr_icon;

    /// <param name="dic">Lab_name_num、Lab_cost、Spr_icon 的内容(YijianViewPanel.yijianTure)</param>
    public void Show(Dictionary<string, string> dic, Action onYes = null, Action onNo = null)
    {
        BindBtns(onYes, onNo);
        Lab_name_num.text = dic["Lab_name_num"];
        Lab_cost.text = dic["Lab_cost"];
        Spr_icon.spriteName = dic["Spr_icon"];
    }
}
