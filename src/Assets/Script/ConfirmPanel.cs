using System;

/// <summary>
/// 确认框: 显示一条消息; 确定、取消回调的按钮(GameUIManager.ShowConfirm)
/// </summary>
public class ConfirmPanel : ConfirmPanelBase
{
    public UILabel LbMsg;

    public void Show(string msg, Action onYes = null, Action onNo = null)
    {
        LbMsg.text = msg;
        BindBtns(onYes, onNo);
    }
}
