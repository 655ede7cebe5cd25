/// <summary>
/// 创建军团的输入框: 确定时把输入的军团名字交给LeaguePanel.ConfirmBuy
/// </summary>
public class ConfirmLeaguePanel : InputPanelBase
{
    /// <summary>
    /// 军团名字输入框
    /// </summary>
    public UIInput InputName;

    public override string Reslut
    {
        get { return InputName.text; }
    }
}
