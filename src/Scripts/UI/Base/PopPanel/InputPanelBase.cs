/*
 * Base for input pop-ups. BindBtns stores the yes and no callbacks and hides the button for any
 * callback that is missing. MsgSend later sends the typed Reslut text to the chosen callback.
 */
using System;
using UnityEngine;

public abstract class InputPanelBase : CommonPopPanelBase
{
    public abstract string Reslut { get;}
    private Action<string> yesAction;
    private Action noAction;
    protected void BindBtns(Action<string> onYes, Action onNo)
    {
        yesAction = onYes;
        noAction = onNo;
        if (onYes != null)
        {
            // Keeps the target and method name so that MsgSend can deliver through Unity
            // SendMessage when the target is a MonoBehaviour; otherwise MsgSend invokes the stored
            // delegate directly.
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
        // The close button is shown only when neither callback was given, so the panel still has a
        // way out.
        BtnClose.SetActive(onYes == null && onNo == null);
    }

    protected override void MsgSend(bool yesOrNo)
    {
        if (yesOrNo)
        {
            if (Yestar != null)
                Yestar.SendMessage(Yesfunc, Reslut);
            else
                yesAction(Reslut);
        }
        else
        {
            if (Notar != null)
                Notar.SendMessage(Nofunc);
            else
                noAction();
        }
    }

    public void Bind(Action<string> onYes, Action onNo)
    {
        BindBtns(onYes, onNo);
    }
}
