/// <summary>
/// 消息框基类: 显示标题与内容, 点关闭按钮关闭
/// </summary>
public abstract class MsgPanelCommon : SUIMaskPanel
{
    public abstract void ShowMsg(string title, string str);
}
