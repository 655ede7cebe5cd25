using System;
using UnityEngine;

/// <summary>
/// 确认框基类: 绑定确定/取消的回调; 没有回调的按钮隐藏, 两个都没有时只显示关闭按钮
/// </summary>
public class ConfirmPanelBase : CommonPopPanelBase
{
    private Action yesAction;
    private Action noAction;

    protected void BindBtns(Action onYes, Action onNo)
    {
        yesAction = onYes;
        noAction = onNo;
        Yestar = onYes != null ? onYes.Target as MonoBehaviour : null;
        Yesfunc = onYes != null ? onYes.Method.Name : null;
        BtnConfirm.SetActive(onYes != null);

        Notar = onNo != null ? onNo.Target as MonoBehaviour : null;
        Nofunc = onNo != null ? onNo.Method.Name : null;
        BtnCancel.SetActive(onNo != null);

        BtnGrid.Reposition();
        BtnClose.SetActive(onYes == null && onNo == null);
    }

    // 回调不在组件上(lambda, 静态方法)时直接调用
    protected override void MsgSend(bool yesOrNo)
    {
        if (yesOrNo && Yestar == null && yesAction != null)
            yesAction();
        else if (!yesOrNo && Notar == null && noAction != null)
            noAction();
        else
            base.MsgSend(yesOrNo);
    }
}
