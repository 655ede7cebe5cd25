using System;
using UnityEngine;

/// <summary>
/// 确认框基类: 绑定确定/取消的回调; 没有回调的按钮隐藏, 两个都没有时只显示关闭按钮
/// </summary>
public class ConfirmPanelBase : CommonPopPanelBase
{
    protected void BindBtns(Action onYes, Action onNo)
    {
        Yestar = onYes != null ? onYes.Target as MonoBehaviour : null;
        Yesfunc = onYes != null ? onYes.Method.Name : null;
        BtnConfirm.SetActive(onYes != null);

        Notar = onNo != null ? onNo.Target as MonoBehaviour : null;
        Nofunc = onNo != null ? onNo.Method.Name : null;
        BtnCancel.SetActive(onNo != null);

        BtnGrid.Reposition();
        BtnClose.SetActive(onYes == null && onNo == null);
    }
}
