using System;
using UnityEngine;

public abstract class InputPanelBase : CommonPopPanelBase
{
    public abstract string Reslut { get;}
    protected void BindBtns(Action<string> onYes, Action onNo)
    {
        if (onYes != null)
        {
            Yestar = onYes.Target as MonoBehaviour;
            Yesfunc = onYes.Method.Name;
        }
        else
        {
            BtnConfirm.SetActive(false);
            BtnGrid.Reposition();
        }

        if (onNo != null)
        {
            Notar = onNo.Target as MonoBehaviour;
            Nofunc = onNo.Method.Name;
        }
        else
        {
            BtnCancel.SetActive(false);
            BtnGrid.Reposition();
        }
        BtnClose.SetActive(onYes == null && onNo == null);
    }

    protected override void MsgSend(bool yesOrNo)
    {
        if (yesOrNo)
            Yestar.SendMessage(Yesfunc, Reslut);
        else
            Notar.SendMessage(Nofunc);
    }

    public void Bind(Action<string> onYes, Action onNo)
    {
        BindBtns(onYes, onNo);
    }
}
