/// <summary>
/// 带背景遮罩的界面: 显示时遮罩挡在它后面, 下层界面与场景不能点击; 界面关闭后遮罩随之去掉
/// </summary>
public class SUIMaskPanel : SUIPanel
{
    public override void OnUIShow(params object[] args)
    {
        UIManager.ShowBgMask();
        base.OnUIShow(args);
    }
}
