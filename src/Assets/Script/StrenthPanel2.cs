/// <summary>
/// 强化界面(主界面按钮StrenthUI): 关闭时回到主界面
/// </summary>
public class StrenthPanel2 : PopUIPanel
{
    protected override void OnClose()
    {
        ShowMainUI();
        base.OnClose();
    }
}
