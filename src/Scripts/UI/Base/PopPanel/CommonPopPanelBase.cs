using UnityEngine;

/// <summary>
/// 通用弹出框: 确定/取消/关闭按钮; 点确定或取消时关闭弹出框, 把结果以消息发给绑定的对象
/// </summary>
public class CommonPopPanelBase : SUIMaskPanel
{
    public GameObject BtnConfirm;
    public GameObject BtnCancel;
    public GameObject BtnClose;
    public UIGrid BtnGrid;

    /// <summary>
    /// 确定时收消息的对象与方法
    /// </summary>
    protected MonoBehaviour Yestar;
    protected string Yesfunc;

    /// <summary>
    /// 取消时收消息的对象与方法
    /// </summary>
    protected MonoBehaviour Notar;
    protected string Nofunc;

    /// <summary>
    /// 把确定(true)或取消(false)发给绑定的对象
    /// </summary>
    protected virtual void MsgSend(bool yesOrNo)
    {
        if (yesOrNo)
        {
            if (Yestar != null)
                Yestar.SendMessage(Yesfunc);
        }
        else
        {
            if (Notar != null)
                Notar.SendMessage(Nofunc);
        }
    }

    internal void OnConfirmBtnClick(GameObject sender)
    {
        Close();
        MsgSend(true);
    }

    internal void OnCancelBtnClick(GameObject sender)
    {
        Close();
        MsgSend(false);
    }
}
